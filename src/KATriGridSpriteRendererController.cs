/*
 * Enables the sibling TriGridSpriteRenderer only while KAGameStateManager counts its configured
 * state as active.
 */
using UnityEngine;

public class KATriGridSpriteRendererController : KAComponentController<TriGridSpriteRenderer> {}
