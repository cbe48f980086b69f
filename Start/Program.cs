/*
 * The start: does the host's part for the game. It registers the build's scenes and the game's
 * test scenes, loads scene 0 (or the scene named by its one optional argument) and runs frames,
 * driven by lines on standard input:
 *   frames N      run N frames
 *   click NAME    press and release the named object, or the one at a path, or the button with
 *                 that label (pointer down, up, click, Button.onClick); not when the object's
 *                 screen is hidden or its canvas's raycaster is off (it is blocked)
 *   look          print each visible screen and modal, its active buttons and labels
 *   gui LABEL     press the GUI button with that label on the next OnGUI (OBJECT/LABEL: the
 *                 one drawn by a script on the object so named); says so if none answered
 *   touch X Y     put a finger down at a screen point (a second one while one is down)
 *   drag X Y      move the finger
 *   release       lift the fingers
 *   key NAME      press a key (a KeyCode name)
 *   hierarchy FILE  write every object's components to FILE (the game's hierarchy dump)
 *   notification  the player opens the last notification scheduled on the device
 *   quit          stop reading and quit
 *   # ...         a comment
 * Each input command but frames and look runs one frame after it. At the end of input it runs until the game quits or
 * a frame limit is reached.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using NativeDevice;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program {
	const int FrameLimitAfterInput = 600;

	public static int Main(string[] args) {
		Scenes.Register();
		TestScenes.Register();
		Engine.LoadScene(args.Length > 0 ? args[0] : (object)Scenes.Entry);
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null) {
			if (!Run(line.Trim())) {
				break;
			}
		}
		for (int i = 0; i < FrameLimitAfterInput && !Engine.QuitRequested; i++) {
			Engine.Frame();
		}
		Engine.SendToAll("OnApplicationQuit");
		return 0;
	}

	// Runs one command; false to stop reading.
	static bool Run(string line) {
		if (line.Length == 0 || line.StartsWith("#")) {
			return true;
		}
		string[] words = line.Split(new[] { ' ' }, 2);
		string argument = words.Length > 1 ? words[1].Trim() : "";
		Console.WriteLine("> " + line);
		switch (words[0]) {
		case "frames":
			Engine.RunFrames(int.Parse(argument, CultureInfo.InvariantCulture));
			return true;
		case "click":
			Click(argument);
			break;
		case "look":
			Look();
			return true;
		case "gui":
			Engine.PressGuiButton(argument);
			Engine.Frame();
			if (Engine.UnansweredGuiPresses.Contains(argument)) {
				Console.WriteLine("no GUI button labelled " + argument);
			}
			return true;
		case "touch":
			Engine.Touch(Coordinate(argument, 0), Coordinate(argument, 1));
			break;
		case "drag":
			Engine.Drag(Coordinate(argument, 0), Coordinate(argument, 1));
			break;
		case "release":
			Engine.Release();
			break;
		case "key":
			if (!Enum.TryParse(argument, true, out KeyCode key)) {
				Console.WriteLine("no key the game reads is named " + argument);
				return true;
			}
			Engine.PressKey(key);
			break;
		case "hierarchy":
			DORVEZAHierachyState.WriteAllComponentsToFile(argument);
			break;
		case "notification":
			if (LocalNotifications.Scheduled.Count == 0) {
				Console.WriteLine("no notification scheduled");
				return true;
			}
			LocalNotifications.Open(LocalNotifications.Scheduled[LocalNotifications.Scheduled.Count - 1]);
			break;
		case "quit":
			Application.Quit();
			return false;
		default:
			Console.WriteLine("unknown command: " + line);
			return true;
		}
		Engine.Frame();
		return true;
	}

	static float Coordinate(string argument, int index) {
		return float.Parse(argument.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)[index], CultureInfo.InvariantCulture);
	}

	// Presses the named active object (or the button with that label) as a finger on the screen
	// would through the event system, which passes over hidden screens and switched-off raycasters.
	public static void Click(string name) {
		GameObject target = (name.Contains("/") ? GameObject.Find(name) : Named(name)) ?? Labelled(name);
		if (target == null) {
			Console.WriteLine("no active object named " + name);
			return;
		}
		if (Blocked(target)) {
			Console.WriteLine(name + " is blocked: its screen is hidden or does not answer");
			return;
		}
		PointerEventData pointer = new PointerEventData(null);
		foreach (IPointerDownHandler handler in target.GetComponents<IPointerDownHandler>()) {
			Send(() => handler.OnPointerDown(pointer));
		}
		foreach (IPointerUpHandler handler in target.GetComponents<IPointerUpHandler>()) {
			Send(() => handler.OnPointerUp(pointer));
		}
		foreach (IPointerClickHandler handler in target.GetComponents<IPointerClickHandler>()) {
			Send(() => handler.OnPointerClick(pointer));
		}
	}

	// Whether the event system passes the object by: its screen is hidden or its screen's (else its
	// canvas's) raycaster is off.
	static bool Blocked(GameObject target) {
		DORVEZAScreen screen = target.GetComponentInParent<DORVEZAScreen>();
		if (screen != null && !screen.IsVisible) {
			return true;
		}
		Canvas canvas = screen != null ? screen.canvas : target.GetComponentInParent<Canvas>();
		GraphicRaycaster raycaster = canvas != null ? canvas.GetComponent<GraphicRaycaster>() : null;
		return raycaster != null && !raycaster.enabled;
	}

	// The active object of that name, one that answers first.
	static GameObject Named(string name) {
		return Answering(UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.name == name).Select(t => t.gameObject));
	}

	// The active button with that label, one that answers first.
	static GameObject Labelled(string label) {
		return Answering(UnityEngine.Object.FindObjectsOfType<Button>().Where(b => b.isActiveAndEnabled && Label(b.gameObject) == label).Select(b => b.gameObject));
	}

	static GameObject Answering(IEnumerable<GameObject> found) {
		GameObject[] objects = found.ToArray();
		return objects.FirstOrDefault(go => !Blocked(go)) ?? objects.FirstOrDefault();
	}

	// What a player reads on a button: its labels' text, or else the name of the picture it shows.
	static string Label(GameObject button) {
		string text = string.Join(" ", button.GetComponentsInChildren<Text>().Where(t => t.isActiveAndEnabled && t.text.Length > 0).Select(t => t.text));
		Image picture = button.GetComponentsInChildren<Image>().FirstOrDefault(i => i.isActiveAndEnabled && i.sprite != null);
		return text.Length > 0 || picture == null ? text : picture.sprite.name.Substring(picture.sprite.name.LastIndexOf('/') + 1);
	}

	// Prints what a player sees: each visible screen and modal by name (blocked while it does not
	// answer), then its active buttons with their labels and the text of its other active labels
	// (one faded out to nothing is not seen).
	static void Look() {
		foreach (DORVEZAScreen screen in UnityEngine.Object.FindObjectsOfType<DORVEZAScreen>().Where(s => s.IsVisible)) {
			Console.WriteLine((screen is DORVEZAModal ? "modal " : "screen ") + screen.name + (Blocked(screen.gameObject) ? " (blocked)" : ""));
			foreach (Button button in screen.GetComponentsInChildren<Button>().Where(b => b.isActiveAndEnabled)) {
				string label = Label(button.gameObject);
				Console.WriteLine("  button " + button.name + (label.Length > 0 ? ": " + label : ""));
			}
			foreach (Text text in screen.GetComponentsInChildren<Text>().Where(t => t.isActiveAndEnabled && t.color.a > 0f && t.text.Length > 0 && t.GetComponentInParent<Button>() == null)) {
				Console.WriteLine("  label " + text.name + ": " + text.text);
			}
		}
	}

	// The event system logs an exception in a handler and goes on, as Unity's does.
	static void Send(Action handle) {
		try {
			handle();
		} catch (Exception e) {
			Debug.LogException(e);
		}
	}
}
