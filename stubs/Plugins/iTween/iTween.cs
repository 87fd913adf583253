// Stand-in for iTween: position, scale, rotation, value, shake, punch and volume tweens run as components over frames, with callbacks sent by name.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = System.Random;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeInQuad,
		easeOutQuad,
		easeInOutQuad,
		easeInCubic,
		easeOutCubic,
		easeInOutCubic,
		easeInQuart,
		easeOutQuart,
		easeInOutQuart,
		easeInQuint,
		easeOutQuint,
		easeInOutQuint,
		easeInSine,
		easeOutSine,
		easeInOutSine,
		easeInExpo,
		easeOutExpo,
		easeInOutExpo,
		easeInCirc,
		easeOutCirc,
		easeInOutCirc,
		linear,
		spring,
		easeInBounce,
		easeOutBounce,
		easeInOutBounce,
		easeInBack,
		easeOutBack,
		easeInOutBack,
		easeInElastic,
		easeOutElastic,
		easeInOutElastic,
		punch,
		// Capitalised names the game also writes, for the same curves.
		Linear = linear,
		EaseInCubic = easeInCubic,
		EaseOutCubic = easeOutCubic
	}

	public enum LoopType
	{
		none,
		loop,
		pingPong
	}

	// The arguments of every running tween, with its "target" and (when given) "name".
	public static List<Hashtable> tweens = new List<Hashtable>();

	static readonly Random s_random = new Random();

	Hashtable mArgs;
	string mType;
	float mTime;
	float mDelayLeft;
	float mElapsed;
	EaseType mEase;
	LoopType mLoop;
	bool mLocal;
	bool mBegun;
	bool mReverse;
	bool mDone;
	Vector3 mFrom;
	Vector3 mTo;
	Vector3[] mPath;
	float mFromValue;
	float mToValue;
	float mValue;
	bool mIntValue;
	AudioSource mAudio;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable(args.Length / 2);
		// An odd trailing argument is dropped silently; iTween's Hash logs an error and returns
		// null instead.
		for (int i = 0; i + 1 < args.Length; i += 2) {
			h[args[i]] = args[i + 1];
		}
		return h;
	}

	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, "value"); }
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "move"); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, "scale"); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, "rotate"); }
	public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, args, "shakeposition"); }
	public static void ShakeRotation(GameObject target, Hashtable args) { Launch(target, args, "shakerotation"); }
	public static void AudioTo(GameObject target, Hashtable args) { Launch(target, args, "audio"); }

	public static void ScaleTo(GameObject target, Vector3 scale, float time)
	{
		Launch(target, Hash("scale", scale, "time", time), "scale");
	}

	public static void RotateTo(GameObject target, Vector3 rotation, float time)
	{
		Launch(target, Hash("rotation", rotation, "time", time), "rotate");
	}

	public static void PunchScale(GameObject target, Vector3 amount, float time)
	{
		Launch(target, Hash("amount", amount, "time", time), "punchscale");
	}

	// Sets the scale to the given one at once and tweens back to the present scale.
	public static void ScaleFrom(GameObject target, Vector3 scale, float time)
	{
		Vector3 present = target.transform.localScale;
		target.transform.localScale = scale;
		Launch(target, Hash("scale", present, "time", time), "scale");
	}

	public static void Stop(GameObject target)
	{
		foreach (iTween tw in target.GetComponents<iTween>()) {
			tw.Dispose();
		}
	}

	public static void StopByName(string name)
	{
		foreach (Hashtable h in tweens.ToArray()) {
			GameObject target = h["target"] as GameObject;
			if ((string)h["name"] != name || target == null) {
				continue;
			}
			foreach (iTween tw in target.GetComponents<iTween>()) {
				if (tw.mArgs == h) {
					tw.Dispose();
				}
			}
		}
	}

	public static void Pause(GameObject target)
	{
		foreach (iTween tw in target.GetComponents<iTween>()) {
			tw.enabled = false;
		}
	}

	public static void Resume(GameObject target)
	{
		foreach (iTween tw in target.GetComponents<iTween>()) {
			tw.enabled = true;
		}
	}

	// Forgets the tweens whose object is gone.
	public static void RemoveNullReferenceObject()
	{
		tweens.RemoveAll(h => (h["target"] as GameObject) == null);
	}

	// Keys are matched without regard to case ("isLocal", "easeType", "OnComplete" occur).
	internal static iTween Launch(GameObject target, Hashtable args, string type)
	{
		Hashtable h = new Hashtable();
		foreach (DictionaryEntry e in args) {
			h[e.Key.ToString().ToLowerInvariant()] = e.Value;
		}
		h["target"] = target;
		tweens.Add(h);

		// A running tween of the same type keeps going beside this one; iTween's conflict check
		// makes a new non-value tween replace it.
		iTween tw = target.AddComponent<iTween>();
		tw.mArgs = h;
		tw.mType = type;
		tw.mTime = h.Contains("time") ? Convert.ToSingle(h["time"]) : 1f;
		tw.mDelayLeft = h.Contains("delay") ? Convert.ToSingle(h["delay"]) : 0f;
		tw.mEase = ToEase(h["easetype"]);
		tw.mLoop = h["looptype"] is LoopType ? (LoopType)h["looptype"] : LoopType.none;
		tw.mLocal = h["islocal"] is bool && (bool)h["islocal"];
		return tw;
	}

	static EaseType ToEase(object value)
	{
		if (value is EaseType) {
			return (EaseType)value;
		}
		EaseType ease;
		if (value is string && Enum.TryParse((string)value, true, out ease)) {
			return ease;
		}
		// A missing or unknown ease falls back to linear here, whereas iTween's default ease is
		// easeOutExpo.
		return EaseType.linear;
	}

	void Update()
	{
		if (mDone) {
			return;
		}
		float dt = Time.deltaTime;
		if (mDelayLeft > 0f) {
			mDelayLeft -= dt;
			if (mDelayLeft > 0f) {
				return;
			}
			dt = -mDelayLeft;
		}
		if (!mBegun) {
			mBegun = true;
			Begin();
		}
		mElapsed += dt;
		float t = mTime > 0f ? Math.Min(mElapsed / mTime, 1f) : 1f;
		Apply(mReverse ? 1f - t : t);
		Callback("onupdate");
		if (t < 1f || mDone) {
			return;
		}
		// Looping tweens never send oncomplete in this stub; iTween sends it each time a loop or
		// ping-pong pass ends.
		if (mLoop == LoopType.none) {
			Dispose();
			Callback("oncomplete");
			return;
		}
		mElapsed = 0f;
		if (mLoop == LoopType.pingPong) {
			mReverse = !mReverse;
		}
	}

	// Takes the start values when the tween starts, after its delay.
	void Begin()
	{
		Transform t = transform;
		switch (mType) {
		case "value":
			// Only numeric from and to work here; iTween's ValueTo also tweens Vector2, Vector3,
			// Color and Rect values.
			mFromValue = Convert.ToSingle(mArgs["from"]);
			mToValue = Convert.ToSingle(mArgs["to"]);
			mIntValue = mArgs["from"] is int && mArgs["to"] is int;
			break;
		case "move":
			mFrom = mLocal ? t.localPosition : t.position;
			mTo = VectorArg("position", mFrom);
			if (mArgs["path"] is Vector3[]) {
				Vector3[] path = (Vector3[])mArgs["path"];
				bool toPath = mArgs["movetopath"] is bool ? (bool)mArgs["movetopath"] : true;
				List<Vector3> points = new List<Vector3>();
				if (toPath) {
					points.Add(mFrom);
				}
				points.AddRange(path);
				mPath = points.ToArray();
			}
			break;
		case "scale":
			mFrom = t.localScale;
			mTo = VectorArg("scale", mFrom);
			break;
		case "rotate":
			mFrom = mLocal ? t.localEulerAngles : t.eulerAngles;
			mTo = VectorArg("rotation", mFrom);
			break;
		case "shakeposition":
			mFrom = mLocal ? t.localPosition : t.position;
			mTo = VectorArg("amount", Vector3.zero);
			break;
		case "shakerotation":
			mFrom = t.localEulerAngles;
			mTo = VectorArg("amount", Vector3.zero);
			break;
		case "punchscale":
			mFrom = t.localScale;
			mTo = VectorArg("amount", Vector3.zero);
			break;
		case "audio":
			mAudio = mArgs["audiosource"] as AudioSource;
			mFromValue = mAudio != null ? mAudio.volume : 0f;
			// Only the volume is tweened, and the source must come as audiosource; iTween's
			// AudioTo also tweens pitch and falls back to the object's own AudioSource.
			mToValue = Convert.ToSingle(mArgs["volume"]);
			break;
		}
	}

	// A vector argument: the whole vector under key, then single "x", "y", "z" over it.
	Vector3 VectorArg(string key, Vector3 start)
	{
		// A Transform passed as the vector is ignored here, whereas iTween takes that Transform's
		// position, scale or rotation.
		Vector3 v = mArgs[key] is Vector3 ? (Vector3)mArgs[key] : start;
		if (mArgs.Contains("x")) {
			v.x = Convert.ToSingle(mArgs["x"]);
		}
		if (mArgs.Contains("y")) {
			v.y = Convert.ToSingle(mArgs["y"]);
		}
		if (mArgs.Contains("z")) {
			v.z = Convert.ToSingle(mArgs["z"]);
		}
		return v;
	}

	void Apply(float t)
	{
		float e = Ease(mEase, t);
		Transform tr = transform;
		switch (mType) {
		case "value":
			mValue = mFromValue + (mToValue - mFromValue) * e;
			break;
		case "move":
			// A path is followed along straight segments; iTween's MoveTo runs a Catmull-Rom curve
			// through the points.
			Vector3 pos = mPath != null ? PathPoint(mPath, e) : mFrom + (mTo - mFrom) * e;
			if (mLocal) {
				tr.localPosition = pos;
			}
			else {
				tr.position = pos;
			}
			break;
		case "scale":
			tr.localScale = mFrom + (mTo - mFrom) * e;
			break;
		case "rotate":
			// Euler angles are interpolated straight, so going from 350 to 10 turns back 340
			// degrees; iTween's RotateTo takes the shorter arc on each axis.
			if (mLocal) {
				tr.localEulerAngles = mFrom + (mTo - mFrom) * e;
			}
			else {
				tr.eulerAngles = mFrom + (mTo - mFrom) * e;
			}
			break;
		case "shakeposition":
			Vector3 shake = t < 1f ? Shake(mTo * (1f - t)) : Vector3.zero;
			if (mLocal) {
				tr.localPosition = mFrom + shake;
			}
			else {
				tr.position = mFrom + shake;
			}
			break;
		case "shakerotation":
			tr.localEulerAngles = mFrom + (t < 1f ? Shake(mTo * (1f - t)) : Vector3.zero);
			break;
		case "punchscale":
			// The wave sin(4πt)·(1−t) is not iTween's punch function, so the overshoot's size and
			// timing differ.
			float wave = (float)(Math.Sin(t * Math.PI * 4) * (1f - t));
			tr.localScale = mFrom + mTo * wave;
			break;
		case "audio":
			if (mAudio != null) {
				mAudio.volume = mFromValue + (mToValue - mFromValue) * e;
			}
			break;
		}
	}

	static Vector3 Shake(Vector3 amount)
	{
		return new Vector3(
			amount.x * (float)(s_random.NextDouble() * 2 - 1),
			amount.y * (float)(s_random.NextDouble() * 2 - 1),
			amount.z * (float)(s_random.NextDouble() * 2 - 1));
	}

	// The point at fraction t along the path's segments (segments weighted by length).
	static Vector3 PathPoint(Vector3[] path, float t)
	{
		if (path.Length == 1) {
			return path[0];
		}
		float total = 0f;
		for (int i = 1; i < path.Length; i++) {
			total += Vector3.Distance(path[i], path[i - 1]);
		}
		float left = total * Math.Clamp(t, 0f, 1f);
		for (int i = 1; i < path.Length; i++) {
			float len = Vector3.Distance(path[i], path[i - 1]);
			if (left <= len && len > 0f) {
				return path[i - 1] + (path[i] - path[i - 1]) * (left / len);
			}
			left -= len;
		}
		return path[path.Length - 1];
	}

	// Calls name's method on its target with its params; onupdate of a value tween passes the value.
	void Callback(string name)
	{
		string method = mArgs[name] as string;
		if (string.IsNullOrEmpty(method)) {
			return;
		}
		GameObject target = mArgs[name + "target"] as GameObject;
		if (target == null) {
			target = gameObject;
		}
		object arg = mArgs[name + "params"];
		if (name == "onupdate" && mType == "value") {
			arg = mIntValue ? (object)(int)Math.Round(mValue) : mValue;
		}
		target.SendMessage(method, arg, SendMessageOptions.DontRequireReceiver);
	}

	internal void Dispose()
	{
		if (mDone) {
			return;
		}
		mDone = true;
		tweens.Remove(mArgs);
		Destroy(this);
	}

	// Penner's easing curves, t in 0..1.
	static float Ease(EaseType type, float t)
	{
		double x = t;
		const double c1 = 1.70158, c2 = c1 * 1.525, c3 = c1 + 1;
		switch (type) {
		case EaseType.easeInQuad: return (float)(x * x);
		case EaseType.easeOutQuad: return (float)(1 - (1 - x) * (1 - x));
		case EaseType.easeInOutQuad: return (float)(x < 0.5 ? 2 * x * x : 1 - Math.Pow(-2 * x + 2, 2) / 2);
		case EaseType.easeInCubic: return (float)(x * x * x);
		case EaseType.easeOutCubic: return (float)(1 - Math.Pow(1 - x, 3));
		case EaseType.easeInOutCubic: return (float)(x < 0.5 ? 4 * x * x * x : 1 - Math.Pow(-2 * x + 2, 3) / 2);
		case EaseType.easeInQuart: return (float)Math.Pow(x, 4);
		case EaseType.easeOutQuart: return (float)(1 - Math.Pow(1 - x, 4));
		case EaseType.easeInOutQuart: return (float)(x < 0.5 ? 8 * Math.Pow(x, 4) : 1 - Math.Pow(-2 * x + 2, 4) / 2);
		case EaseType.easeInQuint: return (float)Math.Pow(x, 5);
		case EaseType.easeOutQuint: return (float)(1 - Math.Pow(1 - x, 5));
		case EaseType.easeInOutQuint: return (float)(x < 0.5 ? 16 * Math.Pow(x, 5) : 1 - Math.Pow(-2 * x + 2, 5) / 2);
		case EaseType.easeInSine: return (float)(1 - Math.Cos(x * Math.PI / 2));
		case EaseType.easeOutSine: return (float)Math.Sin(x * Math.PI / 2);
		case EaseType.easeInOutSine: return (float)(-(Math.Cos(Math.PI * x) - 1) / 2);
		case EaseType.easeInExpo: return (float)(x == 0 ? 0 : Math.Pow(2, 10 * x - 10));
		case EaseType.easeOutExpo: return (float)(x == 1 ? 1 : 1 - Math.Pow(2, -10 * x));
		case EaseType.easeInOutExpo: return (float)(x == 0 ? 0 : x == 1 ? 1 : x < 0.5 ? Math.Pow(2, 20 * x - 10) / 2 : (2 - Math.Pow(2, -20 * x + 10)) / 2);
		case EaseType.easeInCirc: return (float)(1 - Math.Sqrt(1 - x * x));
		case EaseType.easeOutCirc: return (float)Math.Sqrt(1 - (x - 1) * (x - 1));
		case EaseType.easeInOutCirc: return (float)(x < 0.5 ? (1 - Math.Sqrt(1 - 4 * x * x)) / 2 : (Math.Sqrt(1 - Math.Pow(-2 * x + 2, 2)) + 1) / 2);
		case EaseType.spring: return (float)(1 - Math.Cos(x * Math.PI * 2.5) * Math.Exp(-6 * x));
		case EaseType.easeInBounce: return 1f - Bounce(1 - x);
		case EaseType.easeOutBounce: return Bounce(x);
		case EaseType.easeInOutBounce: return (float)(x < 0.5 ? (1 - Bounce(1 - 2 * x)) / 2 : (1 + Bounce(2 * x - 1)) / 2);
		case EaseType.easeInBack: return (float)(c3 * x * x * x - c1 * x * x);
		case EaseType.easeOutBack: return (float)(1 + c3 * Math.Pow(x - 1, 3) + c1 * Math.Pow(x - 1, 2));
		case EaseType.easeInOutBack: return (float)(x < 0.5 ? Math.Pow(2 * x, 2) * ((c2 + 1) * 2 * x - c2) / 2 : (Math.Pow(2 * x - 2, 2) * ((c2 + 1) * (x * 2 - 2) + c2) + 2) / 2);
		case EaseType.easeInElastic: return (float)(x == 0 ? 0 : x == 1 ? 1 : -Math.Pow(2, 10 * x - 10) * Math.Sin((x * 10 - 10.75) * (2 * Math.PI / 3)));
		case EaseType.easeOutElastic: return (float)(x == 0 ? 0 : x == 1 ? 1 : Math.Pow(2, -10 * x) * Math.Sin((x * 10 - 0.75) * (2 * Math.PI / 3)) + 1);
		case EaseType.easeInOutElastic: return (float)(x == 0 ? 0 : x == 1 ? 1 : x < 0.5 ? -(Math.Pow(2, 20 * x - 10) * Math.Sin((20 * x - 11.125) * (2 * Math.PI / 4.5))) / 2 : Math.Pow(2, -20 * x + 10) * Math.Sin((20 * x - 11.125) * (2 * Math.PI / 4.5)) / 2 + 1);
		case EaseType.punch: return (float)(x == 0 || x == 1 ? 0 : Math.Sin(x * Math.PI * 4) * (1 - x));
		default: return t;
		}
	}

	static float Bounce(double x)
	{
		const double n1 = 7.5625, d1 = 2.75;
		if (x < 1 / d1) {
			return (float)(n1 * x * x);
		}
		if (x < 2 / d1) {
			x -= 1.5 / d1;
			return (float)(n1 * x * x + 0.75);
		}
		if (x < 2.5 / d1) {
			x -= 2.25 / d1;
			return (float)(n1 * x * x + 0.9375);
		}
		x -= 2.625 / d1;
		return (float)(n1 * x * x + 0.984375);
	}
}
