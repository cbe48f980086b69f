/*
 * Enables the sibling FloatyMovement only while KAGameStateManager counts its configured state as
 * active.
 */
using UnityEngine;

public class KAFloatyMovementStateController : KAComponentController<FloatyMovement> {}
