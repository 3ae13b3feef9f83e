// Stand-in for iTween (the tweening library): ValueTo/MoveTo/ScaleTo/RotateTo add an iTween component to
// the object that moves a value or the transform over "time" seconds (after "delay") with the given ease,
// calls "onupdate" with the value and "oncomplete" by name (SendMessage on the target object, by default
// the tweened one), and removes itself when done. Hash(...) builds the argument table; Stop ends tweens.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	/// <summary>
	/// Only these eases exist here; iTween also has the spring, bounce, back, elastic and punch
	/// eases, so setting one of those by name does not parse in this stub and the default
	/// easeOutExpo stays.
	/// </summary>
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
	}

	public enum LoopType
	{
		none,
		loop,
		pingPong,
	}

	// Every running tween, for Stop(type).
	private static readonly List<iTween> s_Tweens = new List<iTween>();

	public string type;
	public float time = 1f;
	public float delay = 0f;
	public EaseType easeType = EaseType.easeOutExpo;
	public LoopType loopType = LoopType.none;
	public bool isRunning;
	public bool isPaused;

	private Dictionary<string, object> mArgs;
	private bool mIsLocal;
	private bool mIgnoreTimeScale;
	private float mElapsed;
	private float mDelayLeft;
	private bool mStarted;
	private bool mReverse;
	private bool mStopped;

	// Values being tweened: the start and end as float vectors of 1 to 4 parts.
	private float[] mFrom;
	private float[] mTo;
	private Type mValueType;

	// ---- public API ----

	/// <summary>Builds the argument table from name/value pairs.</summary>
	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable(args.Length / 2);
		if (args.Length % 2 != 0)
		{
			UnityEngine.Debug.LogError("Tween Error: Hash requires an even number of arguments!");
			return null;
		}
		for (int i = 0; i < args.Length - 1; i += 2)
		{
			table[args[i]] = args[i + 1];
		}
		return table;
	}

	/// <summary>Tweens a value from "from" to "to" (float, int, Vector2, Vector3, Color or Rect), handing each step to "onupdate".</summary>
	public static void ValueTo(GameObject target, Hashtable args)
	{
		if (target == null || args == null) return;
		Launch(target, args, "value");
	}

	/// <summary>Moves the object to "position" (a Vector3 or Transform) or to the given "x"/"y"/"z", in world or ("islocal") local space.</summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		if (target == null || args == null) return;
		Launch(target, args, "move");
	}

	/// <summary>Scales the object to "scale" (a Vector3 or Transform) or to the given "x"/"y"/"z".</summary>
	public static void ScaleTo(GameObject target, Hashtable args)
	{
		if (target == null || args == null) return;
		Launch(target, args, "scale");
	}

	/// <summary>Rotates the object to the Euler angles "rotation" (a Vector3 or Transform) or the given "x"/"y"/"z", by the shortest way.</summary>
	public static void RotateTo(GameObject target, Hashtable args)
	{
		if (target == null || args == null) return;
		Launch(target, args, "rotate");
	}

	/// <summary>Stops every tween on the object.</summary>
	public static void Stop(GameObject target)
	{
		if (target == null) return;
		foreach (iTween t in target.GetComponents<iTween>()) t.Dispose();
	}

	/// <summary>Stops every running tween of the type ("value", "move", "scale", "rotate").</summary>
	public static void Stop(string type)
	{
		foreach (iTween t in s_Tweens.ToArray())
		{
			if (t != null && string.Equals(t.type, type, StringComparison.OrdinalIgnoreCase)) t.Dispose();
		}
	}

	// ---- set-up ----

	private static void Launch(GameObject target, Hashtable args, string type)
	{
		Dictionary<string, object> clean = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
		foreach (DictionaryEntry e in args)
		{
			if (e.Key != null) clean[e.Key.ToString()] = e.Value;
		}
		iTween tween = target.AddComponent<iTween>();
		tween.Setup(type, clean);
	}

	private void Setup(string type, Dictionary<string, object> args)
	{
		this.type = type;
		mArgs = args;
		// Only "time" sets the length here; iTween's MoveTo, ScaleTo and RotateTo also take a
		// "speed" argument in place of "time", which this stub ignores.
		time = GetFloat("time", 1f);
		delay = GetFloat("delay", 0f);
		mDelayLeft = delay;
		mIsLocal = GetBool("islocal", false);
		mIgnoreTimeScale = GetBool("ignoretimescale", false);

		object ease;
		if (args.TryGetValue("easetype", out ease) && ease != null)
		{
			if (ease is EaseType et) easeType = et;
			else
			{
				EaseType parsed;
				if (Enum.TryParse(ease.ToString(), true, out parsed)) easeType = parsed;
			}
		}
		object loop;
		if (args.TryGetValue("looptype", out loop) && loop != null)
		{
			if (loop is LoopType lt) loopType = lt;
			else
			{
				LoopType parsed;
				if (Enum.TryParse(loop.ToString(), true, out parsed)) loopType = parsed;
			}
		}
		isRunning = true;
		s_Tweens.Add(this);
	}

	private object Arg(string key)
	{
		object v;
		return mArgs != null && mArgs.TryGetValue(key, out v) ? v : null;
	}

	private string GetString(string key)
	{
		object v = Arg(key);
		return v != null ? v.ToString() : null;
	}

	private float GetFloat(string key, float def)
	{
		object v = Arg(key);
		if (v == null) return def;
		try { return Convert.ToSingle(v); }
		catch (Exception) { return def; }
	}

	private bool GetBool(string key, bool def)
	{
		object v = Arg(key);
		if (v == null) return def;
		if (v is bool b) return b;
		bool parsed;
		return bool.TryParse(v.ToString(), out parsed) ? parsed : def;
	}

	// Reads the start and end once the delay is over (the object may have moved meanwhile).
	private bool Begin()
	{
		switch (type)
		{
			case "value":
			{
				object from = Arg("from");
				object to = Arg("to");
				if (from == null || to == null)
				{
					UnityEngine.Debug.LogError("iTween Error: ValueTo() requires 'from' and 'to' values.");
					return false;
				}
				// Whole numbers stay whole only when both ends are whole; 0 to 1.0f tweens a float.
				mValueType = from.GetType();
				if (IsWhole(mValueType) && !IsWhole(to.GetType())) mValueType = to.GetType();
				mFrom = ToParts(from);
				mTo = ToParts(to);
				if (mFrom == null || mTo == null || mFrom.Length != mTo.Length)
				{
					UnityEngine.Debug.LogError("iTween Error: ValueTo() 'from' and 'to' must be the same supported type.");
					return false;
				}
				return true;
			}
			// Only "position", "x", "y" and "z" are read for a move; iTween's MoveTo also follows
			// a "path" and can turn the object with "orienttopath" or "looktarget", and this stub
			// does neither.
			case "move":
			{
				Vector3 cur = mIsLocal ? transform.localPosition : transform.position;
				Vector3 end = TargetVector("position", cur, t => mIsLocal ? t.localPosition : t.position);
				mFrom = new float[] { cur.x, cur.y, cur.z };
				mTo = new float[] { end.x, end.y, end.z };
				return true;
			}
			case "scale":
			{
				Vector3 cur = transform.localScale;
				Vector3 end = TargetVector("scale", cur, t => t.localScale);
				mFrom = new float[] { cur.x, cur.y, cur.z };
				mTo = new float[] { end.x, end.y, end.z };
				return true;
			}
			case "rotate":
			{
				Vector3 cur = mIsLocal ? transform.localRotation.eulerAngles : transform.rotation.eulerAngles;
				Vector3 end = TargetVector("rotation", cur, t => mIsLocal ? t.localRotation.eulerAngles : t.rotation.eulerAngles);
				mFrom = new float[] { cur.x, cur.y, cur.z };
				// The shortest way round for each angle.
				mTo = new float[] { cur.x + DeltaAngle(cur.x, end.x), cur.y + DeltaAngle(cur.y, end.y), cur.z + DeltaAngle(cur.z, end.z) };
				return true;
			}
		}
		return false;
	}

	private Vector3 TargetVector(string key, Vector3 current, Func<Transform, Vector3> fromTransform)
	{
		Vector3 end = current;
		object v = Arg(key);
		if (v is Vector3 v3) end = v3;
		else if (v is Vector2 v2) end = new Vector3(v2.x, v2.y, current.z);
		else if (v is Transform tr) end = fromTransform(tr);
		else if (v is GameObject go) end = fromTransform(go.transform);
		if (Arg("x") != null) end.x = GetFloat("x", end.x);
		if (Arg("y") != null) end.y = GetFloat("y", end.y);
		if (Arg("z") != null) end.z = GetFloat("z", end.z);
		return end;
	}

	private static float DeltaAngle(float from, float to)
	{
		float d = (to - from) % 360f;
		if (d > 180f) d -= 360f;
		if (d < -180f) d += 360f;
		return d;
	}

	private static bool IsWhole(Type t)
	{
		return t == typeof(int) || t == typeof(long) || t == typeof(short) || t == typeof(byte);
	}

	private static float[] ToParts(object v)
	{
		if (v is float f) return new float[] { f };
		if (v is int i) return new float[] { i };
		if (v is double d) return new float[] { (float)d };
		if (v is long l) return new float[] { l };
		if (v is Vector2 v2) return new float[] { v2.x, v2.y };
		if (v is Vector3 v3) return new float[] { v3.x, v3.y, v3.z };
		if (v is Color c) return new float[] { c.r, c.g, c.b, c.a };
		if (v is Rect r) return new float[] { r.x, r.y, r.width, r.height };
		return null;
	}

	private object FromParts(float[] p)
	{
		if (mValueType == typeof(int)) return Mathf.RoundToInt(p[0]);
		if (mValueType == typeof(long)) return (long)Math.Round(p[0]);
		if (mValueType == typeof(double)) return (double)p[0];
		if (mValueType == typeof(Vector2)) return new Vector2(p[0], p[1]);
		if (mValueType == typeof(Vector3)) return new Vector3(p[0], p[1], p[2]);
		if (mValueType == typeof(Color)) return new Color(p[0], p[1], p[2], p[3]);
		if (mValueType == typeof(Rect)) return new Rect(p[0], p[1], p[2], p[3]);
		return p[0];
	}

	// ---- running ----

	protected virtual void Update()
	{
		if (mStopped || isPaused || mArgs == null) return;
		float dt = mIgnoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;

		if (!mStarted)
		{
			if (mDelayLeft > 0f)
			{
				mDelayLeft -= dt;
				if (mDelayLeft > 0f) return;
				dt = -mDelayLeft;
			}
			mStarted = true;
			if (!Begin())
			{
				Dispose();
				return;
			}
			ResolveConflicts();
			CallBack("onstart", "onstarttarget", "onstartparams");
		}

		mElapsed += dt;
		float percent = time > 0f ? Mathf.Clamp01(mElapsed / time) : 1f;
		Apply(mReverse ? 1f - percent : percent);

		if (percent >= 1f)
		{
			if (loopType == LoopType.none)
			{
				Dispose();
				CallBack("oncomplete", "oncompletetarget", "oncompleteparams");
			}
			else
			{
				CallBack("oncomplete", "oncompletetarget", "oncompleteparams");
				mElapsed = 0f;
				if (loopType == LoopType.pingPong) mReverse = !mReverse;
			}
		}
	}

	// A new move/scale/rotate tween on the object replaces the started ones of the same kind.
	private void ResolveConflicts()
	{
		if (type == "value") return;
		foreach (iTween other in GetComponents<iTween>())
		{
			if (other != this && !other.mStopped && other.mStarted && other.type == type) other.Dispose();
		}
	}

	private void Apply(float percent)
	{
		float eased = Ease(easeType, percent);
		float[] cur = new float[mFrom.Length];
		for (int i = 0; i < cur.Length; i++) cur[i] = mFrom[i] + (mTo[i] - mFrom[i]) * eased;

		switch (type)
		{
			case "value":
				CallUpdate(FromParts(cur));
				break;
			case "move":
			{
				Vector3 v = new Vector3(cur[0], cur[1], cur[2]);
				if (mIsLocal) transform.localPosition = v;
				else transform.position = v;
				CallUpdate(null);
				break;
			}
			case "scale":
				transform.localScale = new Vector3(cur[0], cur[1], cur[2]);
				CallUpdate(null);
				break;
			case "rotate":
			{
				Quaternion q = Quaternion.Euler(cur[0], cur[1], cur[2]);
				if (mIsLocal) transform.localRotation = q;
				else transform.rotation = q;
				CallUpdate(null);
				break;
			}
		}
	}

	private void CallUpdate(object value)
	{
		string method = GetString("onupdate");
		if (string.IsNullOrEmpty(method)) return;
		GameObject target = Arg("onupdatetarget") as GameObject;
		if (target == null) target = gameObject;
		object param = value ?? Arg("onupdateparams");
		if (param != null) target.SendMessage(method, param, SendMessageOptions.DontRequireReceiver);
		else target.SendMessage(method, SendMessageOptions.DontRequireReceiver);
	}

	private void CallBack(string nameKey, string targetKey, string paramsKey)
	{
		string method = GetString(nameKey);
		if (string.IsNullOrEmpty(method)) return;
		GameObject target = Arg(targetKey) as GameObject;
		if (target == null) target = gameObject;
		if (target == null) return;
		object param = Arg(paramsKey);
		if (param != null) target.SendMessage(method, param, SendMessageOptions.DontRequireReceiver);
		else target.SendMessage(method, SendMessageOptions.DontRequireReceiver);
	}

	private void Dispose()
	{
		if (mStopped) return;
		mStopped = true;
		isRunning = false;
		s_Tweens.Remove(this);
		Destroy(this);
	}

	protected virtual void OnDestroy()
	{
		mStopped = true;
		s_Tweens.Remove(this);
	}

	// ---- easing (t from 0 to 1) ----

	private static float Ease(EaseType ease, float t)
	{
		const float halfPi = Mathf.PI * 0.5f;
		switch (ease)
		{
			case EaseType.linear: return t;
			case EaseType.easeInQuad: return t * t;
			case EaseType.easeOutQuad: return 1f - (1f - t) * (1f - t);
			case EaseType.easeInOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
			case EaseType.easeInCubic: return t * t * t;
			case EaseType.easeOutCubic: { float u = 1f - t; return 1f - u * u * u; }
			case EaseType.easeInOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - 4f * (1f - t) * (1f - t) * (1f - t);
			case EaseType.easeInQuart: return t * t * t * t;
			case EaseType.easeOutQuart: { float u = 1f - t; return 1f - u * u * u * u; }
			case EaseType.easeInOutQuart: { float u = 1f - t; return t < 0.5f ? 8f * t * t * t * t : 1f - 8f * u * u * u * u; }
			case EaseType.easeInQuint: return t * t * t * t * t;
			case EaseType.easeOutQuint: { float u = 1f - t; return 1f - u * u * u * u * u; }
			case EaseType.easeInOutQuint: { float u = 1f - t; return t < 0.5f ? 16f * t * t * t * t * t : 1f - 16f * u * u * u * u * u; }
			case EaseType.easeInSine: return 1f - Mathf.Cos(t * halfPi);
			case EaseType.easeOutSine: return Mathf.Sin(t * halfPi);
			case EaseType.easeInOutSine: return 0.5f * (1f - Mathf.Cos(Mathf.PI * t));
			case EaseType.easeInExpo: return t <= 0f ? 0f : Mathf.Pow(2f, 10f * (t - 1f));
			case EaseType.easeOutExpo: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
			case EaseType.easeInOutExpo:
				if (t <= 0f) return 0f;
				if (t >= 1f) return 1f;
				return t < 0.5f ? 0.5f * Mathf.Pow(2f, 20f * t - 10f) : 1f - 0.5f * Mathf.Pow(2f, -20f * t + 10f);
			case EaseType.easeInCirc: return 1f - Mathf.Sqrt(1f - t * t);
			case EaseType.easeOutCirc: return Mathf.Sqrt(1f - (1f - t) * (1f - t));
			case EaseType.easeInOutCirc:
				return t < 0.5f ? 0.5f * (1f - Mathf.Sqrt(1f - 4f * t * t)) : 0.5f * (Mathf.Sqrt(1f - (2f * t - 2f) * (2f * t - 2f)) + 1f);
		}
		return t;
	}
}
