/*
 * Enables the sibling Camera only while KAGameStateManager counts its configured state as active.
 */
using UnityEngine;

public class KACameraController : KAComponentController<Camera> {}
