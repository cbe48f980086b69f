/* Stand-in for the Unity engine: the headless player loop and the host's handle on it. The host
 * registers the build's scenes, loads one and runs frames; each frame advances time by a fixed
 * step and sends Start, FixedUpdate, Update, LateUpdate and OnGUI, runs coroutines and Invoke,
 * moves the animators' clips on after Update, then destroys what Destroy marked and loads a scene
 * that was asked for. */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public static class Engine {
		internal enum Phase { Update, EndOfFrame }

		class Scene {
			public int index;
			public string name;
			public Action build;
		}

		class PendingDestroy {
			public Object target;
			public float dueTime;
		}

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Component> pendingWake = new List<Component>();
		static readonly List<PendingDestroy> pendingDestroys = new List<PendingDestroy>();
		static readonly List<AsyncOperation> operations = new List<AsyncOperation>();
		static readonly List<Scene> scenes = new List<Scene>();
		static readonly HashSet<string> guiPresses = new HashSet<string>();
		static int buildDepth;
		static Scene pendingLoad;
		static MonoBehaviour receiver;

		/// Game time that one frame advances (unscaled), in seconds.
		public static float FrameStep { get; set; } = 1f / 60f;

		/// True once the game called Application.Quit.
		public static bool QuitRequested { get; internal set; }

		/// Each line the game logs, with its level.
		public static event Action<LogType, string> LogReceived;

		/// Called after each fixed step's FixedUpdate messages (the physics stand-in's step).
		internal static event Action FixedStep;

		/// Called by Reset, for the parts of the stand-in that keep state of their own.
		internal static event Action Resetting;

		internal static int LoadedLevel { get; private set; } = -1;
		internal static string LoadedLevelName { get; private set; } = "";

		internal static void RaiseLog(LogType type, string text) {
			LogReceived?.Invoke(type, text);
		}

		/// Registers a scene of the build: its index, its name and what builds its objects.
		public static void RegisterScene(int index, string name, Action build) {
			scenes.RemoveAll(s => s.index == index);
			scenes.Add(new Scene { index = index, name = name, build = build });
		}

		public static int SceneCount {
			get { return scenes.Count; }
		}

		/// Creates objects as a scene would: Awake and OnEnable come once the whole build is done,
		/// after the fields that the build sets.
		public static void Build(Action build) {
			buildDepth++;
			try {
				build();
			} finally {
				buildDepth--;
				if (buildDepth == 0) {
					Component[] waking = pendingWake.ToArray();
					pendingWake.Clear();
					foreach (Component component in waking) {
						Wake(component);
					}
				}
			}
		}

		/// Makes a hierarchy built inside Build a prefab asset: it is not in the scene, gets no
		/// messages and is only a source for Instantiate.
		public static T Prefab<T>(T root) where T : Object {
			GameObject go = root as GameObject ?? (root as Component).gameObject;
			foreach (Transform t in Subtree(go.transform)) {
				t.gameObject.isAsset = true;
				objects.Remove(t.gameObject);
				foreach (Component c in t.gameObject.components) {
					pendingWake.Remove(c);
					if (c is MonoBehaviour mb) {
						behaviours.Remove(mb);
					}
				}
			}
			return root;
		}

		/// Loads a scene at once, by index or name, as Application.LoadLevel does at the frame's end.
		public static void LoadScene(object scene, bool additive = false) {
			Scene found = FindScene(scene);
			if (found != null) {
				LoadNow(found, additive);
			}
		}

		/// Puts a finger down at a screen point (a second finger while one is down).
		public static void Touch(float x, float y) {
			Input.SetTouch(new Vector2(x, y), TouchPhase.Began);
		}

		/// Moves the first finger to a screen point.
		public static void Drag(float x, float y) {
			Input.SetTouch(new Vector2(x, y), TouchPhase.Moved);
		}

		/// Lifts the fingers.
		public static void Release() {
			Input.Release();
		}

		/// Presses a key for one frame.
		public static void PressKey(KeyCode key) {
			Input.PressKey(key);
		}

		/// Presses the GUI button with that label: its next GUI.Button call answers true. A label
		/// written as OBJECT/LABEL is pressed only in the OnGUI of a script on the object so named.
		public static void PressGuiButton(string label) {
			guiPresses.Add(label);
		}

		/// The labels pressed for the last frame's OnGUI that no button answered.
		public static readonly HashSet<string> UnansweredGuiPresses = new HashSet<string>();

		internal static bool TakeGuiPress(string label) {
			return label != null && (guiPresses.Remove(label) || receiver != null && guiPresses.Remove(receiver.name + "/" + label));
		}

		/// Runs count frames of the player loop.
		public static void RunFrames(int count) {
			for (int i = 0; i < count; i++) {
				Frame();
			}
		}

		/// Sends a message to every live script that has it (OnApplicationPause, OnApplicationQuit...).
		public static void SendToAll(string message, params object[] arguments) {
			foreach (MonoBehaviour mb in behaviours.ToArray()) {
				if (!Object.IsNull(mb) && mb.awakened) {
					Messages.Send(mb, message, arguments);
				}
			}
		}

		/// Destroys every object (OnDisable and OnDestroy as at a scene's end), then clears every
		/// scene, time and input state (between tests).
		public static void Reset() {
			foreach (GameObject go in objects.Where(g => g.transform.parent == null).ToArray()) {
				DestroyNow(go);
			}
			foreach (GameObject go in objects) {
				go.destroyed = true;
				foreach (Component component in go.components) {
					component.destroyed = true;
				}
			}
			objects.Clear();
			behaviours.Clear();
			pendingWake.Clear();
			pendingDestroys.Clear();
			operations.Clear();
			scenes.Clear();
			guiPresses.Clear();
			UnansweredGuiPresses.Clear();
			buildDepth = 0;
			pendingLoad = null;
			QuitRequested = false;
			LoadedLevel = -1;
			LoadedLevelName = "";
			Time.Reset();
			Input.Reset();
			Random.InitState(0);
			Resetting?.Invoke();
		}

		/// One frame of the player loop.
		public static void Frame() {
			Time.BeginFrame(FrameStep);
			foreach (MonoBehaviour mb in behaviours.ToArray()) {
				if (!mb.started && mb.awakened && mb.isActiveAndEnabled && !Object.IsNull(mb)) {
					mb.started = true;
					Messages.Send(mb, "Start");
				}
			}
			while (Time.NextFixedStep()) {
				SendToEnabled("FixedUpdate");
				FixedStep?.Invoke();
			}
			Time.EndFixedSteps();
			SendToEnabled("Update");
			foreach (MonoBehaviour mb in behaviours.ToArray()) {
				if (mb.invocations.Count > 0 && mb.isActiveAndEnabled && !Object.IsNull(mb)) {
					mb.RunInvocations();
				}
			}
			RunCoroutines(Phase.Update);
			foreach (GameObject go in LiveObjects()) {
				foreach (Animator animator in go.components.OfType<Animator>().ToArray()) {
					if (animator.isActiveAndEnabled && !Object.IsNull(animator)) {
						animator.Advance();
					}
				}
			}
			SendToEnabled("LateUpdate");
			foreach (AsyncOperation operation in operations.ToArray()) {
				if (operation.Advance()) {
					operations.Remove(operation);
				}
			}
			SendToEnabled("OnGUI");
			UnansweredGuiPresses.Clear();
			UnansweredGuiPresses.UnionWith(guiPresses);
			guiPresses.Clear();
			RunCoroutines(Phase.EndOfFrame);
			foreach (PendingDestroy pending in pendingDestroys.ToArray()) {
				if (pending.dueTime <= Time.time) {
					pendingDestroys.Remove(pending);
					DestroyNow(pending.target);
				}
			}
			if (pendingLoad != null) {
				Scene load = pendingLoad;
				pendingLoad = null;
				LoadNow(load, false);
			}
			Input.EndFrame();
		}

		static void SendToEnabled(string message) {
			foreach (MonoBehaviour mb in behaviours.ToArray()) {
				if (mb.started && mb.isActiveAndEnabled && !Object.IsNull(mb)) {
					receiver = mb;
					Messages.Send(mb, message);
				}
			}
			receiver = null;
		}

		static void RunCoroutines(Phase phase) {
			foreach (MonoBehaviour mb in behaviours.ToArray()) {
				if (mb.coroutines.Count == 0 || Object.IsNull(mb)) {
					continue;
				}
				foreach (Coroutine coroutine in mb.coroutines.ToArray()) {
					if (coroutine.Ready(phase)) {
						coroutine.Step();
					}
				}
			}
		}

		internal static IEnumerable<GameObject> LiveObjects() {
			return objects.Where(go => !go.destroyed).ToArray();
		}

		internal static List<Transform> Subtree(Transform root) {
			List<Transform> list = new List<Transform> { root };
			for (int i = 0; i < list.Count; i++) {
				list.AddRange(list[i].children);
			}
			return list;
		}

		internal static List<GameObject> ActiveSubtree(GameObject go) {
			return Subtree(go.transform).Select(t => t.gameObject).Where(g => g.activeInHierarchy).ToList();
		}

		internal static void Register(GameObject go) {
			objects.Add(go);
		}

		internal static void Track(AsyncOperation operation) {
			operations.Add(operation);
		}

		internal static void ComponentAdded(Component component) {
			if (component is MonoBehaviour mb && !component.gameObject.isAsset) {
				behaviours.Add(mb);
			}
			if (buildDepth > 0 || component.gameObject.isAsset) {
				pendingWake.Add(component);
			} else {
				Wake(component);
			}
		}

		static void Wake(Component component) {
			if (component.awakened || Object.IsNull(component) || component.gameObject.isAsset || !component.gameObject.activeInHierarchy) {
				return;
			}
			component.awakened = true;
			if (component is Animator animator && animator.enabled) {
				animator.Restart();
			}
			if (component is MonoBehaviour mb) {
				Messages.Send(mb, "Awake");
				if (mb.enabled && mb.gameObject.activeInHierarchy && !Object.IsNull(mb)) {
					Messages.Send(mb, "OnEnable");
				}
			}
		}

		// After a GameObject's active state or parent changed: OnEnable/Awake for what became
		// active, OnDisable (and coroutines stopped) for what became inactive.
		internal static void ActivationChanged(GameObject go, List<GameObject> before) {
			foreach (Transform t in Subtree(go.transform)) {
				GameObject g = t.gameObject;
				bool was = before.Contains(g), now = g.activeInHierarchy;
				if (was == now || g.isAsset) {
					continue;
				}
				foreach (Component component in g.components.ToArray()) {
					if (!(component is MonoBehaviour mb) || Object.IsNull(mb)) {
						if (now && buildDepth == 0) {
							component.awakened = true;
							if (component is Animator animator && animator.enabled) {
								animator.Restart();
							}
						}
						continue;
					}
					if (now) {
						if (!mb.awakened) {
							if (buildDepth == 0) {
								Wake(mb);
							}
						} else if (mb.enabled) {
							Messages.Send(mb, "OnEnable");
						}
					} else {
						mb.StopAllCoroutines();
						if (mb.awakened && mb.enabled) {
							Messages.Send(mb, "OnDisable");
						}
					}
				}
			}
		}

		internal static void EnabledChanged(Behaviour behaviour) {
			if (behaviour is Animator animator && animator.isActiveAndEnabled) {
				animator.Restart();
			}
			if (!(behaviour is MonoBehaviour mb) || !mb.awakened || mb.gameObject == null || !mb.gameObject.activeInHierarchy) {
				return;
			}
			Messages.Send(mb, mb.enabled ? "OnEnable" : "OnDisable");
		}

		internal static void ScheduleDestroy(Object target, float delay) {
			if (pendingDestroys.Any(p => ReferenceEquals(p.target, target))) {
				return;
			}
			pendingDestroys.Add(new PendingDestroy { target = target, dueTime = Time.time + delay });
		}

		internal static void DestroyNow(Object target) {
			if (Object.IsNull(target)) {
				return;
			}
			if (target is GameObject go) {
				// As in the engine, the hierarchy's components are all still there while they hear
				// OnDisable and OnDestroy; then they are all gone.
				List<Transform> subtree = Subtree(go.transform);
				List<Component> components = subtree.SelectMany(t => t.gameObject.components.ToArray()).ToList();
				foreach (Component component in components) {
					DestroyComponent(component);
				}
				foreach (Component component in components) {
					component.destroyed = true;
				}
				foreach (Transform t in subtree) {
					t.gameObject.destroyed = true;
					t.destroyed = true;
					objects.Remove(t.gameObject);
				}
				if (go.transform.parent != null) {
					go.transform.parent.children.Remove(go.transform);
				}
				return;
			}
			if (target is Transform transform) {
				DestroyNow(transform.gameObject);
				return;
			}
			if (target is Component c) {
				DestroyComponent(c);
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				return;
			}
			target.destroyed = true;
		}

		static void DestroyComponent(Component component) {
			if (component is Transform || Object.IsNull(component)) {
				return;
			}
			if (component is MonoBehaviour mb) {
				mb.StopAllCoroutines();
				mb.CancelInvoke();
				if (mb.awakened && mb.enabled && mb.gameObject.activeInHierarchy) {
					Messages.Send(mb, "OnDisable");
				}
				if (mb.awakened) {
					Messages.Send(mb, "OnDestroy");
				}
				behaviours.Remove(mb);
			}
		}

		static Scene FindScene(object scene) {
			Scene found = scene is int index ? scenes.FirstOrDefault(s => s.index == index) : scenes.FirstOrDefault(s => s.name == (string)scene);
			if (found == null) {
				Debug.LogError("No scene '" + scene + "' in the scene list; nothing loads.");
			}
			return found;
		}

		internal static void RequestLoad(object scene) {
			Scene found = FindScene(scene);
			if (found != null) {
				pendingLoad = found;
			}
		}

		internal static AsyncOperation RequestLoadAsync(object scene, bool additive) {
			Scene found = FindScene(scene);
			return new AsyncOperation(3, () => {
				if (found != null) {
					LoadNow(found, additive);
				}
			});
		}

		static void LoadNow(Scene scene, bool additive) {
			if (!additive) {
				foreach (GameObject go in objects.Where(g => g.transform.parent == null && !g.keptOnLoad).ToArray()) {
					DestroyNow(go);
				}
				pendingDestroys.RemoveAll(p => Object.IsNull(p.target));
				LoadedLevel = scene.index;
				LoadedLevelName = scene.name;
				Time.LevelLoaded();
			}
			Build(scene.build);
			if (!additive) {
				SendToAll("OnLevelWasLoaded", scene.index);
			}
		}
	}
}
