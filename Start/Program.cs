/*
 * The start: does the host's part for the game. It registers the build's scenes and the game's
 * test scenes, loads scene 0 (or the scene named by its one optional argument) and runs frames,
 * driven by lines on standard input:
 *   frames N      run N frames
 *   click NAME    press and release the named object, or the one at a path (pointer down, up,
 *                 click, Button.onClick)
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
 * Each input command runs one frame after it. At the end of input it runs until the game quits or
 * a frame limit is reached.
 */
using System;
using System.Globalization;
using NativeDevice;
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
			Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), argument, true));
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

	// Presses the named active object as a finger on the screen would through the event system.
	public static void Click(string name) {
		GameObject target = GameObject.Find(name);
		if (target == null) {
			Console.WriteLine("no active object named " + name);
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

	// The event system logs an exception in a handler and goes on, as Unity's does.
	static void Send(Action handle) {
		try {
			handle();
		} catch (Exception e) {
			Debug.LogException(e);
		}
	}
}
