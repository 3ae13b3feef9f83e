// Stand-in for NGUI's EventDelegate: a stored call (a plain callback, or a method named on a target
// MonoBehaviour with optional parameters) kept in List<EventDelegate> fields and run by Execute.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	/// <summary>One argument of a named-method delegate: a fixed value, an object, or a field of an object.</summary>
	[Serializable]
	public class Parameter
	{
		public UnityEngine.Object obj;
		public string field;
		public Type expectedType = typeof(void);

		private object mValue;

		public Parameter() { }
		public Parameter(UnityEngine.Object obj, string field) { this.obj = obj; this.field = field; }
		public Parameter(object val) { mValue = val; }

		public object value
		{
			get
			{
				if (mValue != null) return mValue;
				if (obj == null) return null;
				if (string.IsNullOrEmpty(this.field)) return obj;
				const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
				for (Type t = obj.GetType(); t != null; t = t.BaseType)
				{
					FieldInfo fi = t.GetField(this.field, flags | BindingFlags.DeclaredOnly);
					if (fi != null) return fi.GetValue(obj);
					PropertyInfo pi = t.GetProperty(this.field, flags | BindingFlags.DeclaredOnly);
					if (pi != null && pi.CanRead) return pi.GetValue(obj, null);
				}
				return null;
			}
			set { mValue = value; }
		}

		public Type type
		{
			get
			{
				if (mValue != null) return mValue.GetType();
				if (obj == null) return typeof(void);
				return obj.GetType();
			}
		}
	}

	public bool oneShot;

	private MonoBehaviour mTarget;
	private string mMethodName;
	private Parameter[] mParameters;
	private Callback mCallback;
	private MethodInfo mMethod;
	private bool mResolved;

	public EventDelegate() { }
	public EventDelegate(Callback call) { Set(call); }
	public EventDelegate(MonoBehaviour target, string methodName) { Set(target, methodName); }

	public MonoBehaviour target
	{
		get { return mTarget; }
		set { Set(value, mMethodName); }
	}

	public string methodName
	{
		get { return mMethodName; }
		set { Set(mTarget, value); }
	}

	/// <summary>The method's parameters, one slot a parameter, made when the method is first looked up.</summary>
	public Parameter[] parameters
	{
		get
		{
			Resolve();
			return mParameters;
		}
	}

	public bool isEnabled
	{
		get
		{
			if (mCallback != null) return true;
			if (mTarget == null) return false;
			return mTarget.enabled;
		}
	}

	/// <summary>
	/// The callback is stored as it is, so target and methodName stay null even when it is a method
	/// of a MonoBehaviour, whereas NGUI records that component and method name.
	/// </summary>
	public void Set(Callback call)
	{
		Clear();
		mCallback = call;
	}

	public void Set(MonoBehaviour target, string methodName)
	{
		Clear();
		mTarget = target;
		mMethodName = methodName;
	}

	public void Clear()
	{
		mTarget = null;
		mMethodName = null;
		mCallback = null;
		mMethod = null;
		mParameters = null;
		mResolved = false;
	}

	private void Resolve()
	{
		if (mResolved && mMethod != null) return;
		if (mCallback != null || mTarget == null || string.IsNullOrEmpty(mMethodName))
		{
			if (mParameters == null) mParameters = new Parameter[0];
			return;
		}
		mResolved = true;
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		for (Type t = mTarget.GetType(); t != null && mMethod == null; t = t.BaseType)
		{
			foreach (MethodInfo mi in t.GetMethods(flags))
			{
				if (mi.Name == mMethodName) { mMethod = mi; break; }
			}
		}
		if (mMethod == null)
		{
			if (mParameters == null) mParameters = new Parameter[0];
			return;
		}
		ParameterInfo[] infos = mMethod.GetParameters();
		Parameter[] old = mParameters;
		mParameters = new Parameter[infos.Length];
		for (int i = 0; i < infos.Length; i++)
		{
			mParameters[i] = (old != null && i < old.Length && old[i] != null) ? old[i] : new Parameter();
			if (mParameters[i].expectedType == typeof(void)) mParameters[i].expectedType = infos[i].ParameterType;
		}
	}

	/// <summary>Runs the call. False if there was nothing to call.</summary>
	public bool Execute()
	{
		if (mCallback != null)
		{
			mCallback();
			return true;
		}
		if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return false;
		Resolve();
		if (mMethod == null)
		{
			UnityEngine.Debug.Log("EventDelegate: no method " + mMethodName + " on " + mTarget.GetType().Name);
			return false;
		}
		ParameterInfo[] infos = mMethod.GetParameters();
		object[] args = new object[infos.Length];
		for (int i = 0; i < infos.Length; i++)
		{
			Type pt = infos[i].ParameterType;
			object v = (mParameters != null && i < mParameters.Length && mParameters[i] != null) ? mParameters[i].value : null;
			if (v != null && !pt.IsInstanceOfType(v))
			{
				// A GameObject given for a component parameter (or the reverse) is converted as NGUI's inspector does.
				if (v is GameObject go && typeof(Component).IsAssignableFrom(pt)) v = NGUITools.FindOn(go, pt);
				else if (v is Component c && pt == typeof(GameObject)) v = c.gameObject;
				else
				{
					try { v = Convert.ChangeType(v, pt); }
					catch (Exception) { v = null; }
				}
			}
			if (v == null)
			{
				if (infos[i].HasDefaultValue) v = infos[i].DefaultValue;
				else if (pt.IsValueType) v = Activator.CreateInstance(pt);
			}
			args[i] = v;
		}
		try
		{
			mMethod.Invoke(mTarget, args);
		}
		catch (TargetInvocationException e)
		{
			ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw();
		}
		return true;
	}

	public override string ToString()
	{
		if (mCallback != null) return "[delegate]";
		if (mTarget != null) return mTarget.GetType().Name + "/" + mMethodName;
		return "[none]";
	}

	// ---- list helpers ----

	/// <summary>Runs every delegate in the list; one-shot delegates leave the list after running.</summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; )
		{
			EventDelegate del = list[i];
			if (del != null) del.Execute();
			if (i >= list.Count) break;
			if (list[i] != del) continue;
			if (del != null && del.oneShot) { list.RemoveAt(i); continue; }
			i++;
		}
	}

	public static EventDelegate Set(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return null;
		EventDelegate del = new EventDelegate(callback);
		list.Clear();
		list.Add(del);
		return del;
	}

	public static void Set(List<EventDelegate> list, EventDelegate del)
	{
		if (list == null) return;
		list.Clear();
		list.Add(del);
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback) { return Add(list, callback, false); }

	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		if (list == null) return null;
		foreach (EventDelegate d in list)
			if (d != null && d.mCallback != null && d.mCallback.Equals(callback)) return d;
		EventDelegate del = new EventDelegate(callback);
		del.oneShot = oneShot;
		list.Add(del);
		return del;
	}

	public static void Add(List<EventDelegate> list, EventDelegate ev) { Add(list, ev, ev != null && ev.oneShot); }

	public static void Add(List<EventDelegate> list, EventDelegate ev, bool oneShot)
	{
		if (list == null || ev == null) return;
		foreach (EventDelegate d in list) if (Same(d, ev)) return;
		if (ev.mCallback != null)
		{
			EventDelegate copy = new EventDelegate(ev.mCallback);
			copy.oneShot = oneShot;
			list.Add(copy);
			return;
		}
		ev.oneShot = oneShot;
		list.Add(ev);
	}

	public static bool Remove(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return false;
		for (int i = 0; i < list.Count; i++)
		{
			EventDelegate d = list[i];
			if (d != null && d.mCallback != null && d.mCallback.Equals(callback)) { list.RemoveAt(i); return true; }
		}
		return false;
	}

	public static bool Remove(List<EventDelegate> list, EventDelegate ev)
	{
		if (list == null) return false;
		for (int i = 0; i < list.Count; i++)
		{
			if (Same(list[i], ev)) { list.RemoveAt(i); return true; }
		}
		return false;
	}

	private static bool Same(EventDelegate a, EventDelegate b)
	{
		if (ReferenceEquals(a, b)) return true;
		if (a == null || b == null) return false;
		if (a.mCallback != null || b.mCallback != null) return a.mCallback != null && a.mCallback.Equals(b.mCallback);
		return ReferenceEquals(a.mTarget, b.mTarget) && a.mMethodName == b.mMethodName;
	}
}
