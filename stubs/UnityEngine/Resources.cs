/* Stand-in for the Unity engine: Resources. The game's art and sound are not here, so every
 * load answers a blank placeholder of the asked type named after its path (the same one for the
 * same path and type); a GameObject or component is a prefab asset holding nothing else. */
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public static class Resources {
		static readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();

		static Resources() {
			Engine.Resetting += loaded.Clear;
		}

		public static Object Load(string path) {
			return Load(path, typeof(GameObject));
		}

		public static T Load<T>(string path) where T : Object {
			return (T)Load(path, typeof(T));
		}

		public static Object Load(string path, Type systemTypeInstance) {
			if (loaded.TryGetValue((path, systemTypeInstance), out Object asset) && asset != null) {
				return asset;
			}
			asset = Placeholder(path, systemTypeInstance);
			loaded[(path, systemTypeInstance)] = asset;
			return asset;
		}

		static Object Placeholder(string path, Type type) {
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)) {
				Object prefab = null;
				Engine.Build(() => {
					GameObject go = new GameObject(path);
					prefab = type == typeof(GameObject) ? go : go.AddComponent(type);
					Engine.Prefab(prefab);
				});
				return prefab;
			}
			Object placeholder = (Object)Activator.CreateInstance(type == typeof(Object) ? typeof(Object) : type, true);
			placeholder.name = path;
			return placeholder;
		}

		public static ResourceRequest LoadAsync<T>(string path) where T : Object {
			return LoadAsync(path, typeof(T));
		}

		public static ResourceRequest LoadAsync(string path, Type type) {
			return new ResourceRequest(Load(path, type));
		}
	}
}
