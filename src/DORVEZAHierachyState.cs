/*
 * Lists every component in the loaded scene as text. It walks outward from the root objects
 * breadth-first and gives each component's object name, type and, for behaviours and renderers,
 * whether it is enabled. The listing is wrapped in [Begin] and [End] markers and can be written to
 * a file under the project's data path.
 */
using UnityEngine;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Collections;
using DORVEZA.UI;
using DORVEZA.Extensions.GameObject_;

public static class DORVEZAHierachyState {
	
	public static IEnumerable<GameObject> SceneRoots () {
		// Object.FindObjectsOfType returns only active objects, so inactive roots and everything
		// beneath them are not visited.
		foreach (GameObject go in Object.FindObjectsOfType<GameObject>()) {
			if (go.transform.parent == null) {
				yield return go;
			}
		}
	}
	
	/// <summary>
	/// Yields all roots first, then dequeues each transform and yields and queues its direct
	/// children, since enumerating a Transform visits its children. Objects therefore come out
	/// level by level, produced lazily as the caller iterates, and inactive children of active
	/// roots are still included.
	/// </summary>
	public static IEnumerable<Transform> AllSceneObjects () {
		Queue<Transform> queue = new Queue<Transform>();
		foreach (GameObject root in SceneRoots()) {
			Transform tf = root.transform;
			yield return tf;
			queue.Enqueue(tf);
		}
		while (queue.Count > 0) {
			foreach (Transform child in queue.Dequeue()) {
				yield return child;
				queue.Enqueue(child);
			}
		}
	}
	
	public static string GetAllComponents () {
		StringBuilder builder = new StringBuilder("[Begin]\n\n");
		
		List<Component> components = new List<Component>();
		foreach (Transform t in AllSceneObjects()) {
			// The list is reused and cleared before each GetAddedComponents call so each object
			// lists only its own components.
			components.Clear();
			t.gameObject.GetAddedComponents(ref components);
			foreach (Component o in components) {
				string objectName = o.name;
				string typeName = o.GetType().ToString();
				// Renderer does not derive from Behaviour, so its enabled flag needs its own
				// branch; other components print only name and type.
				if (o is Behaviour) {
					builder.AppendFormat("{0}<{1}>.enabled = {2}\n", objectName, typeName, (o as Behaviour).enabled);
				} else if (o is Renderer) {
					builder.AppendFormat("{0}<{1}>.enabled = {2}\n", objectName, typeName, (o as Renderer).enabled);
				} else {
					builder.AppendFormat("{0}<{1}>\n", objectName, typeName);
				}
			}
		}
		
		builder.Append("\n[End]");
		return builder.ToString();
	}
	
	public static void WriteAllComponentsToFile (string filepath) {
		string content = GetAllComponents();
		// The given path is combined under Application.dataPath, and File.CreateText overwrites
		// any existing file.
		string absoluteFilepath = Path.Combine(Application.dataPath, filepath);
		using (StreamWriter sw = File.CreateText(absoluteFilepath)) {
			sw.WriteLine(content);
		}
		Debug.Log("Write complete to " + absoluteFilepath);
	}
}
