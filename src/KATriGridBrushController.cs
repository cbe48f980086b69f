/*
 * Enables the sibling TriGridBrush only while KAGameStateManager counts its configured state as
 * active.
 */
using UnityEngine;

public class KATriGridBrushController : KAComponentController<TriGridBrush> {}
