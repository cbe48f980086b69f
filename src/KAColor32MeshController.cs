/*
 * Enables the sibling Color32Mesh only while KAGameStateManager counts its configured state as
 * active.
 */
using UnityEngine;

public class KAColor32MeshController : KAComponentController<Color32Mesh> {}
