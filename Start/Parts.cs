/*
 * What the editor would have put into each scene: a GameObject holding a component, with the
 * serialized fields that the code reads filled with blank parts. A component field gets a child
 * object holding that component (a prefab asset where the field names a prefab), an asset field a
 * blank placeholder (the game's art is not here), a curve a straight 0-to-1 curve, an array or
 * list an empty one and a serializable class a fresh instance, as Unity deserializes them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;
using UnityEngine.UI;

public static class Parts {
	const int Depth = 3;
	static readonly List<Component> shared = new List<Component>();

	/// Makes component the one that every later field of its type in this scene points at (the
	/// scene's one platform, ball or manager); Forget ends that when the scene is built.
	public static T Share<T>(T component) where T : Component {
		shared.Add(component);
		return component;
	}

	public static void Forget() {
		shared.Clear();
	}

	static readonly List<(Type type, Action<Component> set)> defaults = new List<(Type, Action<Component>)>();

	/// What every object holding a T gets wherever the scenes make one (the prefab's own settings).
	public static void Default<T>(Action<T> set) where T : Component {
		defaults.Add((typeof(T), component => set((T)component)));
	}

	/// A new object named name under parent (a root when parent is null) holding T, filled; preset
	/// sets the fields that the scene fills otherwise before the blanks go in.
	public static T Add<T>(string name, Transform parent = null, Action<T> preset = null) where T : Component {
		return (T)Add(typeof(T), name, parent, Depth, component => preset?.Invoke((T)component));
	}

	/// A new root holding T whose object and component fields all name prefabs (a pool keeper).
	public static T AddPrefabKeeper<T>(string name) where T : Component {
		T keeper = Node(name).AddComponent<T>();
		Fill(keeper, Depth, true);
		return keeper;
	}

	/// A new empty object under parent.
	public static GameObject Node(string name, Transform parent = null) {
		GameObject go = new GameObject(name);
		if (parent != null) {
			go.transform.SetParent(parent, false);
		}
		return go;
	}

	static Component Add(Type type, string name, Transform parent, int depth, Action<Component> preset = null) {
		GameObject go = Node(name, parent);
		Component component = go.AddComponent(type);
		foreach (Component required in go.GetComponents<Component>()) {
			foreach ((Type type, Action<Component> set) entry in defaults) {
				if (entry.type.IsInstanceOfType(required)) {
					entry.set(required);
				}
			}
		}
		preset?.Invoke(component);
		foreach (Component part in go.GetComponents<Component>()) {
			if (part.GetType().Assembly != typeof(GameObject).Assembly) {
				Fill(part, depth);
			}
		}
		return component;
	}

	/// Fills the empty serialized fields of component (and of the components it gets) with blank parts.
	public static void Fill(Component component, int depth = Depth, bool prefabs = false) {
		Fill(component, component, depth, prefabs);
	}

	static void Fill(object target, Component owner, int depth, bool prefabs) {
		for (Type t = target.GetType(); t != null && t.Assembly != typeof(GameObject).Assembly && t != typeof(object); t = t.BaseType) {
			foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
				if (field.IsInitOnly || field.IsNotSerialized || !field.IsPublic && field.GetCustomAttribute<SerializeField>() == null) {
					continue;
				}
				object value = field.GetValue(target);
				if (value != null && !(value is UnityEngine.Object o && o == null)) {
					continue;
				}
				object part = Part(field, owner, depth, prefabs);
				if (part != null) {
					field.SetValue(target, part);
				}
			}
		}
	}

	static object Part(FieldInfo field, Component owner, int depth, bool prefabs) {
		Type type = field.FieldType;
		string name = field.Name;
		bool prefab = prefabs || IsPrefab(name);
		if (type == typeof(GameObject)) {
			return prefab ? Engine.Prefab(Node(name)) : Node(name, owner.transform);
		}
		if (typeof(Transform).IsAssignableFrom(type)) {
			GameObject go = type == typeof(RectTransform) ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
			go.transform.SetParent(owner.transform, false);
			return go.transform;
		}
		if (Concrete.TryGetValue(type, out Type concrete)) {
			type = concrete;
		}
		if (typeof(Component).IsAssignableFrom(type)) {
			Component known = shared.Find(c => c != null && type.IsInstanceOfType(c));
			if (known != null) {
				return known;
			}
			if (type.IsAbstract || depth <= 0 || typeof(DORVEZAScreen).IsAssignableFrom(type) || type.IsAssignableFrom(owner.GetType())) {
				return null;
			}
			Component part = Add(type, name, prefab ? null : owner.transform, depth - 1);
			return prefab ? Engine.Prefab(part) : part;
		}
		if (typeof(UnityEngine.Object).IsAssignableFrom(type)) {
			return type.IsAbstract ? null : Resources.Load(name, type);
		}
		if (type == typeof(AnimationCurve)) {
			return new AnimationCurve(new Keyframe(0f, 0f, 1f, 1f), new Keyframe(1f, 1f, 1f, 1f));
		}
		if (type.IsArray) {
			return Array.CreateInstance(type.GetElementType(), 0);
		}
		if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
			return Activator.CreateInstance(type);
		}
		if (type.IsClass && type != typeof(string) && type.IsDefined(typeof(SerializableAttribute), false) && type.GetConstructor(Type.EmptyTypes) != null) {
			object instance = Activator.CreateInstance(type);
			Fill(instance, owner, depth - 1, prefabs);
			return instance;
		}
		return null;
	}

	// The component or asset the editor would have dropped into a field of an abstract engine type.
	static readonly Dictionary<Type, Type> Concrete = new Dictionary<Type, Type> {
		{ typeof(Renderer), typeof(MeshRenderer) },
		{ typeof(Collider), typeof(BoxCollider) },
		{ typeof(Collider2D), typeof(BoxCollider2D) },
		{ typeof(UnityEngine.UI.Graphic), typeof(UnityEngine.UI.Image) },
		{ typeof(Texture), typeof(Texture2D) }
	};

	/// The buttons the editor wired to the component's handlers (OnXPressed, OnXClicked, OnPressX):
	/// each a push button named XButton, the object of that name already there or a new one among
	/// the screen's contents, whose onClick calls the handler with its default arguments.
	public static void Buttons(MonoBehaviour owner) {
		foreach (MethodInfo method in owner.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)) {
			string name = ButtonName(method.Name);
			if (name == null || method.ReturnType != typeof(void) || method.GetParameters().Any(p => !p.IsOptional)) {
				continue;
			}
			GameObject contents = (owner as DORVEZAScreen)?.contents;
			Transform parent = contents != null ? contents.transform : owner.transform;
			Transform found = owner.GetComponentsInChildren<Transform>(true).FirstOrDefault(t => string.Equals(t.name, name, StringComparison.OrdinalIgnoreCase));
			GameObject go = found != null ? found.gameObject : Node(name, parent);
			Button button = PushButton(go);
			object[] defaults = method.GetParameters().Select(p => p.DefaultValue).ToArray();
			button.onClick.AddListener(() => {
				try {
					method.Invoke(owner, defaults);
				} catch (TargetInvocationException e) {
					ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				}
			});
		}
	}

	/// The game's push button on an object (it sinks while pressed and plays the button sound), and
	/// the Button it needs.
	public static Button PushButton(GameObject go) {
		if (go.GetComponent<KAButton>() == null) {
			go.AddComponent<KAPushButton>();
		}
		return go.GetComponent<Button>();
	}

	static string ButtonName(string method) {
		string x = null;
		foreach (string suffix in new[] { "Pressed", "Clicked" }) {
			if (method.StartsWith("On") && method.EndsWith(suffix) && method.Length > 2 + suffix.Length) {
				x = method.Substring(2, method.Length - 2 - suffix.Length);
			}
		}
		if (method.StartsWith("OnPress") && method.Length > "OnPress".Length && x == null) {
			x = method.Substring("OnPress".Length);
		}
		return x == null ? null : x.EndsWith("Button") ? x : x + "Button";
	}

	/// A clip of the editor's animator controller, length seconds long, that sends each method at
	/// its time in the clip.
	public static AnimationClip Clip(float length, bool looping, params (float time, string method)[] moments) {
		return new AnimationClip {
			length = length,
			isLooping = looping,
			events = moments.Select(moment => new AnimationEvent { time = moment.time, functionName = moment.method }).ToArray()
		};
	}

	/// Gives an object a body: a cube mesh, a renderer and a box collider.
	public static void Solid(GameObject go) {
		Shown(go, PrimitiveType.Cube);
		if (go.GetComponent<Collider>() == null) {
			go.AddComponent<BoxCollider>();
		}
	}

	/// Gives an object the mesh of a primitive shape and a renderer.
	public static void Shown(GameObject go, PrimitiveType shape) {
		GameObject primitive = GameObject.CreatePrimitive(shape);
		Shown(go, primitive.GetComponent<MeshFilter>().sharedMesh);
		UnityEngine.Object.DestroyImmediate(primitive);
	}

	/// Gives an object a mesh and a renderer (those it already has, or new ones).
	public static void Shown(GameObject go, Mesh mesh) {
		(go.GetComponent<MeshFilter>() ?? go.AddComponent<MeshFilter>()).sharedMesh = mesh;
		if (go.GetComponent<MeshRenderer>() == null) {
			go.AddComponent<MeshRenderer>();
		}
	}

	/// A flat square grid on XZ over -0.5..0.5 with cells + 1 vertices a side, row by row (the
	/// surface the liquids ripple).
	public static Mesh GridMesh(int cells) {
		int side = cells + 1;
		Vector3[] vertices = new Vector3[side * side];
		for (int i = 0; i < vertices.Length; i++) {
			vertices[i] = new Vector3((float)(i % side) / cells - 0.5f, 0f, (float)(i / side) / cells - 0.5f);
		}
		int[] triangles = new int[cells * cells * 6];
		for (int cell = 0, t = 0; cell < cells * cells; cell++, t += 6) {
			int corner = cell / cells * side + cell % cells;
			triangles[t] = corner;
			triangles[t + 1] = corner + side;
			triangles[t + 2] = corner + 1;
			triangles[t + 3] = corner + 1;
			triangles[t + 4] = corner + side;
			triangles[t + 5] = corner + side + 1;
		}
		return new Mesh { vertices = vertices, triangles = triangles };
	}

	/// A quad over -0.5..0.5 whose vertices run bottom left, top left, bottom right, top right: the
	/// order in which the game's backgrounds colour their gradient (bottom, top, bottom, top).
	public static Mesh GradientQuad() {
		return new Mesh {
			vertices = new[] { new Vector3(-0.5f, -0.5f, 0f), new Vector3(-0.5f, 0.5f, 0f), new Vector3(0.5f, -0.5f, 0f), new Vector3(0.5f, 0.5f, 0f) },
			triangles = new[] { 0, 1, 2, 2, 1, 3 }
		};
	}

	static bool IsPrefab(string fieldName) {
		return fieldName.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0;
	}
}
