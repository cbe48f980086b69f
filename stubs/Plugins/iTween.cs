/* Stand-in for iTween: the tween calls the game makes (MoveTo, ScaleTo, ShakePosition, PunchRotation,
 * Stop, Hash). Each tween is an iTween component added to its target; the player loop calls its Update,
 * which moves the target over `time` seconds with the named easing (scaled time, or unscaled time with
 * ignoretimescale), then sends oncomplete by name and removes itself. A new tween of the same kind on
 * the same object replaces the running one. */
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {

	public enum EaseType {
		linear,
		easeOutCubic,
		easeInBack,
		easeOutExpo
	}

	enum Kind { Move, Scale, Shake, Punch }

	const float defaultTime = 1f;
	const EaseType defaultEase = EaseType.easeOutExpo;

	Kind kind;
	Hashtable args;
	float duration = defaultTime;
	bool local;
	bool unscaled;
	EaseType ease = defaultEase;
	bool begun;
	bool finished;
	float elapsed;
	Vector3 from;
	Vector3 to;
	Quaternion startRotation;

	// --- Arguments -------------------------------------------------------------------------------

	/// Builds the argument table from name/value pairs; names are matched without regard to case.
	public static Hashtable Hash(params object[] args) {
		Hashtable table = new Hashtable(StringComparer.OrdinalIgnoreCase);
		if (args.Length % 2 != 0) {
			Debug.LogError("iTween.Hash: odd number of arguments");
			return table;
		}
		for (int i = 0; i < args.Length; i += 2) {
			table[args[i].ToString()] = args[i + 1];
		}
		return table;
	}

	static Hashtable Normalise(Hashtable args) {
		Hashtable table = new Hashtable(StringComparer.OrdinalIgnoreCase);
		if (args != null) {
			foreach (DictionaryEntry entry in args) {
				table[entry.Key.ToString()] = entry.Value;
			}
		}
		return table;
	}

	static float GetFloat(Hashtable args, string key, float fallback) {
		return args.Contains(key) ? Convert.ToSingle(args[key]) : fallback;
	}

	static bool GetBool(Hashtable args, string key) {
		return args.Contains(key) && Convert.ToBoolean(args[key]);
	}

	static EaseType GetEase(Hashtable args) {
		if (!args.Contains("easetype")) {
			return defaultEase;
		}
		object value = args["easetype"];
		if (value is EaseType) {
			return (EaseType)value;
		}
		EaseType parsed;
		if (Enum.TryParse(value.ToString(), true, out parsed)) {
			return parsed;
		}
		Debug.LogWarning("iTween: unknown easetype '" + value + "', using " + defaultEase);
		return defaultEase;
	}

	/// A Vector3 from `key`, else `current` with any x, y, z given replacing its parts.
	static Vector3 GetVector(Hashtable args, string key, Vector3 current) {
		if (args.Contains(key)) {
			return (Vector3)args[key];
		}
		if (args.Contains("x")) {
			current.x = GetFloat(args, "x", 0f);
		}
		if (args.Contains("y")) {
			current.y = GetFloat(args, "y", 0f);
		}
		if (args.Contains("z")) {
			current.z = GetFloat(args, "z", 0f);
		}
		return current;
	}

	// --- Tween calls ---------------------------------------------------------------------------

	public static void MoveTo(GameObject target, Hashtable args) {
		Launch(target, Kind.Move, args);
	}

	public static void ScaleTo(GameObject target, Hashtable args) {
		Launch(target, Kind.Scale, args);
	}

	public static void ShakePosition(GameObject target, Vector3 amount, float time) {
		ShakePosition(target, Hash("amount", amount, "time", time));
	}

	public static void ShakePosition(GameObject target, Hashtable args) {
		Launch(target, Kind.Shake, args);
	}

	public static void PunchRotation(GameObject target, Hashtable args) {
		Launch(target, Kind.Punch, args);
	}

	/// Stops every tween on the target where it stands, without sending oncomplete.
	public static void Stop(GameObject target) {
		if (target == null) {
			return;
		}
		foreach (iTween tween in target.GetComponents<iTween>()) {
			tween.Remove();
		}
	}

	static void Launch(GameObject target, Kind kind, Hashtable args) {
		if (target == null) {
			Debug.LogError("iTween: target is null");
			return;
		}
		foreach (iTween running in target.GetComponents<iTween>()) {
			if (!running.finished && running.kind == kind) {
				running.Replace();
			}
		}
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = Normalise(args);
		tween.duration = GetFloat(tween.args, "time", defaultTime);
		tween.local = GetBool(tween.args, "islocal");
		tween.unscaled = GetBool(tween.args, "ignoretimescale");
		tween.ease = kind == Kind.Move || kind == Kind.Scale ? GetEase(tween.args) : EaseType.linear;
	}

	// --- Running -------------------------------------------------------------------------------

	Vector3 Position {
		get { return local ? transform.localPosition : transform.position; }
		set {
			if (local) {
				transform.localPosition = value;
			} else {
				transform.position = value;
			}
		}
	}

	void Begin() {
		begun = true;
		switch (kind) {
		case Kind.Move:
			from = Position;
			to = GetVector(args, "position", from);
			break;
		case Kind.Scale:
			from = transform.localScale;
			to = GetVector(args, "scale", from);
			break;
		case Kind.Shake:
			from = Position;
			to = GetVector(args, "amount", Vector3.zero);
			break;
		case Kind.Punch:
			startRotation = transform.localRotation;
			to = GetVector(args, "amount", Vector3.zero);
			break;
		}
	}

	void Update() {
		if (finished) {
			return;
		}
		float step = unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
		if (!begun) {
			Begin();
		}
		elapsed += step;
		float t = duration <= 0f ? 1f : Mathf.Clamp01(elapsed / duration);
		Apply(t);
		if (t >= 1f) {
			Complete();
		}
	}

	void Apply(float t) {
		switch (kind) {
		case Kind.Move:
			Position = Vector3.LerpUnclamped(from, to, Ease(ease, t));
			break;
		case Kind.Scale:
			transform.localScale = Vector3.LerpUnclamped(from, to, Ease(ease, t));
			break;
		case Kind.Shake:
			if (t >= 1f) {
				Position = from;
			} else {
				float decay = 1f - t;
				Position = from + new Vector3(
					UnityEngine.Random.Range(-to.x, to.x) * decay,
					UnityEngine.Random.Range(-to.y, to.y) * decay,
					UnityEngine.Random.Range(-to.z, to.z) * decay);
			}
			break;
		case Kind.Punch:
			transform.localRotation = startRotation * Quaternion.Euler(to * Punch(t));
			break;
		}
	}

	void Complete() {
		Remove();
		if (!args.Contains("oncomplete")) {
			return;
		}
		GameObject receiver = args.Contains("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
		if (receiver == null) {
			return;
		}
		receiver.SendMessage(args["oncomplete"].ToString(), SendMessageOptions.DontRequireReceiver);
	}

	/// Replaced by a new tween of the same kind: a shake or punch first puts its target back.
	void Replace() {
		if (begun && kind == Kind.Shake) {
			Position = from;
		} else if (begun && kind == Kind.Punch) {
			transform.localRotation = startRotation;
		}
		Remove();
	}

	void Remove() {
		if (finished) {
			return;
		}
		finished = true;
		Destroy(this);
	}

	// --- Easing --------------------------------------------------------------------------------

	/// Eased progress for t in [0, 1]: 0 at the start and 1 at the end (back first dips below 0).
	public static float Ease(EaseType type, float t) {
		switch (type) {
		case EaseType.easeOutCubic: {
			float u = 1f - t;
			return 1f - u * u * u;
		}
		case EaseType.easeInBack: {
			const float s = 1.70158f;
			return t * t * ((s + 1f) * t - s);
		}
		case EaseType.easeOutExpo:
			return t >= 1f ? 1f : 1f - MathF.Pow(2f, -10f * t);
		default:
			return t;
		}
	}

	/// The punch curve: out to full amount quickly, then a fading swing back to 0 at t = 1.
	static float Punch(float t) {
		const float rise = 0.15f;
		if (t >= 1f) {
			return 0f;
		}
		if (t < rise) {
			return Mathf.Sin(t / rise * Mathf.PI * 0.5f);
		}
		float u = (t - rise) / (1f - rise);
		return Mathf.Cos(u * Mathf.PI * 5f) * (1f - u) * (1f - u);
	}
}
