/*
 * Enables the sibling TriGrid32 only while KAGameStateManager counts its configured state as
 * active.
 */
using UnityEngine;

public class KATriGrid32Controller : KAComponentController<TriGrid32> {}
