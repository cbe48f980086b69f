/*
 * Enables the sibling AudioSource only while KAGameStateManager counts its configured state as
 * active.
 */
using UnityEngine;

public class KAAudioSourceController : KAComponentController<AudioSource> {}
