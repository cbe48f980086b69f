/*
 * Runs a scene change: Create builds an orthographic camera with a quad parented to it, attaches a
 * SegueInstance, gives it the scene index and calls Begin, which loads the scene. The instance
 * survives the load through DontDestroyOnLoad. When the new level reports loaded, it runs
 * SegueExit, whose Cleanup destroys its own object and its camera's object. SegueEnter, SegueExit
 * and Cleanup are virtual hooks.
 */
using UnityEngine;

namespace DORVEZA
{
	public static class Segue
	{
		public static void Create(int sceneToLoad, SegueStyle style = SegueStyle.Default)
		{
			// Get a segue to use
			GameObject segueObject = GetSegueObject();
			
			// Get our instance
			SegueInstance instance = segueObject.GetComponent<SegueInstance>();
			instance.SetSceneToLoad(sceneToLoad);
			
			// Go!
			instance.Begin();
		}
		
		private static GameObject GetSegueObject()
		{
			// Create the camera
			GameObject cameraObject = new GameObject("_SegueCamera");
			Camera camera = cameraObject.AddComponent<Camera>();
			
			// Setup the defaults for the camera
			int segueLayerIndex = LayerMask.NameToLayer("Segue");
			// Depth 100 makes this camera draw after lower-depth cameras, on top of the scene.
			camera.depth = 100;
			// Orthographic cameras accept a negative near plane, so objects at or slightly behind
			// the camera still render.
			camera.nearClipPlane = -10;
			camera.farClipPlane = 10;
			camera.orthographic = true;
			camera.clearFlags = CameraClearFlags.SolidColor;
			camera.cullingMask = 1 << segueLayerIndex;
			
			// Create the quad
			GameObject segueObject = GameObject.CreatePrimitive(PrimitiveType.Quad);
			segueObject.name = "_SegueInstance";
			SegueInstance instance = segueObject.AddComponent<SegueInstance>();
			instance.transform.parent = camera.transform;
			instance.SetCamera(camera);
			
			return segueObject;
		}
	}
	
	public class SegueInstance : MonoBehaviour
	{
		protected Camera camera;
		
		protected int sceneToLoad = -1;
		protected float sceneEnterDuration = 1f;
		protected float sceneExitDuration = 1f;
		
		void Awake()
		{
			Object.DontDestroyOnLoad(gameObject);
		}
		
		public void SetSceneToLoad(int sceneToLoad)
		{
			this.sceneToLoad = sceneToLoad;
		}
		
		public void Begin()
		{
			SegueEnter();
		}
		
		/// <summary>
		/// Unity calls this after a level loads; because the object persists, this is where the
		/// transition ends.
		/// </summary>
		void OnLevelWasLoaded(int levelIndex)
		{
			SegueExit();
		}
		
		protected virtual void SegueEnter()
		{
			Debug.Log("SegueEnter");
			Application.LoadLevel(sceneToLoad);
		}
		
		protected virtual void SegueExit()
		{
			Debug.Log("SegueExit");
			Cleanup();
		}
		
		protected virtual void Cleanup()
		{
			Destroy(gameObject);
			Destroy(camera.gameObject);
		}
		
		public void SetCamera(Camera camera)
		{
			this.camera = camera;
			
			MeshFilter meshFilter = gameObject.GetComponent<MeshFilter>();
			Mesh mesh = meshFilter.mesh;
			// Mesh.vertices returns a copy, so the array is edited whole and assigned back.
			Vector3[] verticies = (Vector3[])mesh.vertices.Clone();
			
			for(int i=0, l=verticies.Length; i<l; i++)
			{
				var vertex = verticies[i];
				// The built-in quad spans -0.5 to 0.5, so adding 0.5 maps its corners onto
				// viewport 0..1; for example, corner (-0.5,-0.5) becomes viewport (0,0), which is
				// then converted back to local space so the quad fills the view.
				vertex = camera.ViewportToWorldPoint(vertex + new Vector3(0.5f, 0.5f));
				vertex = transform.InverseTransformPoint(vertex);
				verticies[i] = vertex;
			}
			
			mesh.vertices = verticies;
		}
	}
}
