/*
 * Enables the sibling CHBounceShape only while KAGameStateManager counts its configured state as
 * active.
 */
using UnityEngine;

public class KABounceShapeController : KAComponentController<CHBounceShape> {}
