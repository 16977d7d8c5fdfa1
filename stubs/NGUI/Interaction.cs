// Stand-in for NGUI 3's input and events (UICamera, UIButtonMessage, UIToggle, UISlider, EventDelegate, NGUITools).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public enum ControlScheme { Touch, Controller }

	/// <summary>This is a touch device.</summary>
	public static ControlScheme currentScheme = ControlScheme.Touch;

	/// <summary>A finger leaves nothing highlighted once it is lifted.</summary>
	public static bool IsHighlighted(GameObject go) { return false; }

	/// <summary>For the host: a tap on <paramref name="go"/>, as the event system delivers it (OnPress(true), OnPress(false),
	/// OnClick). An inactive object, or one whose collider is disabled, cannot be hit and gets nothing.</summary>
	public static void Click(GameObject go)
	{
		if (go == null || !go.activeInHierarchy) return;
		foreach (Collider c in go.GetComponents<Collider>()) if (!c.enabled) return;
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}
}

/// <summary>On click, sends <see cref="functionName"/> to <see cref="target"/> (or this object) with this GameObject as argument.</summary>
public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void OnClick()
	{
		if (!enabled || string.IsNullOrEmpty(functionName)) return;
		GameObject to = target != null ? target : gameObject;
		to.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

/// <summary>A checkbox. Its state becomes <see cref="startsChecked"/> at Start; each change (and that first one) runs onChange.</summary>
public class UIToggle : MonoBehaviour
{
	public static UIToggle current;
	public bool startsChecked;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	bool mChecked;

	public bool value { get { return mChecked; } set { if (value != mChecked) Set(value); } }

	void Start() { Set(startsChecked); }

	void OnClick() { if (enabled) value = !value; }

	void Set(bool state)
	{
		mChecked = state;
		UIToggle prev = current;
		current = this;
		try { EventDelegate.Execute(onChange); }
		finally { current = prev; }
	}
}

/// <summary>A slider from 0 to 1; each change runs onChange with <see cref="current"/> set to it.</summary>
public class UISlider : MonoBehaviour
{
	public static UISlider current;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (v == mValue) return;
			mValue = v;
			UISlider prev = current;
			current = this;
			try { EventDelegate.Execute(onChange); }
			finally { current = prev; }
		}
	}
}

/// <summary>A call to make later: a delegate, or a method (any access) of a behaviour by name, its arguments bound as the inspector binds them.</summary>
public class EventDelegate
{
	public delegate void Callback();

	/// <summary>An argument of the method: the value of the field or property <see cref="field"/> of <see cref="obj"/> when the call runs.</summary>
	public class Parameter
	{
		public UnityEngine.Object obj;
		public string field;

		public object value
		{
			get
			{
				if (obj == null || string.IsNullOrEmpty(field)) return null;
				PropertyInfo p = obj.GetType().GetProperty(field);
				return p != null ? p.GetValue(obj, null) : obj.GetType().GetField(field).GetValue(obj);
			}
		}
	}

	readonly Callback mCallback;
	readonly MonoBehaviour mTarget;
	readonly string mMethodName;
	Parameter[] mParameters;

	/// <summary>One argument for each parameter of the method.</summary>
	public Parameter[] parameters
	{
		get
		{
			if (mParameters == null)
			{
				MethodInfo m = Method(-1);
				mParameters = new Parameter[m == null ? 0 : m.GetParameters().Length];
				for (int i = 0; i < mParameters.Length; i++) mParameters[i] = new Parameter();
			}
			return mParameters;
		}
	}

	public EventDelegate(Callback call) { mCallback = call; }
	public EventDelegate(MonoBehaviour target, string methodName) { mTarget = target; mMethodName = methodName; }

	/// <summary>Calls it, unless its target has been destroyed.</summary>
	public void Execute()
	{
		if (mCallback != null)
		{
			if (mCallback.Target is UnityEngine.Object o && o == null) return;
			mCallback();
			return;
		}
		if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return;
		int count = mParameters == null ? 0 : mParameters.Length;
		MethodInfo m = Method(count);
		if (m != null) { m.Invoke(mTarget, count == 0 ? null : Array.ConvertAll(mParameters, p => p.value)); return; }
		Debug.LogWarning("EventDelegate: " + mTarget.GetType().Name + " has no method " + mMethodName + " with " + count + " parameters");
	}

	/// <summary>The target's method of that name with that many parameters (any number if negative).</summary>
	MethodInfo Method(int count)
	{
		if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return null;
		for (Type t = mTarget.GetType(); t != null; t = t.BaseType)
			foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (m.Name == mMethodName && (count < 0 || m.GetParameters().Length == count)) return m;
		return null;
	}

	bool Same(EventDelegate d)
	{
		return mCallback != null ? mCallback.Equals(d.mCallback) : (d.mCallback == null && ReferenceEquals(mTarget, d.mTarget) && mMethodName == d.mMethodName);
	}

	/// <summary>Adds a call to the list, unless the same call is already in it.</summary>
	public static void Add(List<EventDelegate> list, Callback callback) { Add(list, new EventDelegate(callback)); }

	internal static void Add(List<EventDelegate> list, EventDelegate del)
	{
		if (list != null && !list.Exists(d => d != null && d.Same(del))) list.Add(del);
	}

	/// <summary>Runs each call of the list, as the list stands when it starts.</summary>
	internal static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate d in list.ToArray()) if (d != null) d.Execute();
	}
}

public static class NGUITools
{
	/// <summary>A copy of <paramref name="prefab"/> made a child of <paramref name="parent"/>, at its origin, unrotated, scale 1.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab);
		if (parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
		}
		return go;
	}
}
