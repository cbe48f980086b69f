/*
 * Enables the sibling Light only while KAGameStateManager counts its configured state as active.
 */
using UnityEngine;

public class KALightController : KAComponentController<Light> {}
