/*
 * Enables the sibling KAGodRocks only while KAGameStateManager counts its configured state as
 * active.
 */
using UnityEngine;

public class KAGodRockController : KAComponentController<KAGodRocks> {}
