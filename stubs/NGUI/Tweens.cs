// Stand-in for NGUI 3's tweens (UITweener, TweenPosition, TweenScale, TweenRotation, TweenAlpha, TweenColor, TweenVolume) and SpringPanel: they move over scaled game time.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Runs while enabled: the factor goes from 0 to 1 over <see cref="duration"/> seconds of Time.deltaTime, shaped by
/// <see cref="method"/> then <see cref="animationCurve"/>. Once: at 1 it disables itself, then runs onFinished. Loop: 0 to 1
/// again and again. PingPong: 0 to 1 and back. A Once tween that has finished stays at its end until ResetToBeginning.</summary>
public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut }
	public enum Style { Once, Loop, PingPong }

	public Method method = Method.Linear;
	public Style style = Style.Once;
	/// <summary>Null or without keys: the factor is used as it is.</summary>
	public AnimationCurve animationCurve;
	public float duration = 1f;
	public int tweenGroup;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float mFactor;
	float mDirection = 1f;

	/// <summary>Adds a finish handler, unless the same one is already there.</summary>
	public void AddOnFinished(EventDelegate del) { EventDelegate.Add(onFinished, del); }

	/// <summary>Back to the start: factor 0, going forward, the start value applied.</summary>
	public void ResetToBeginning()
	{
		mFactor = 0f;
		mDirection = 1f;
		Sample(0f);
	}

	protected void Update()
	{
		float step = duration > 0f ? Time.deltaTime / duration : 1f;
		mFactor += step * mDirection;
		if (style == Style.Once)
		{
			if (mFactor >= 1f) { Finish(); return; }
		}
		else if (style == Style.Loop)
		{
			if (mFactor >= 1f) mFactor -= Mathf.Floor(mFactor);
		}
		else
		{
			while (mFactor > 1f || mFactor < 0f)
			{
				if (mFactor > 1f) { mFactor = 2f - mFactor; mDirection = -1f; }
				else { mFactor = -mFactor; mDirection = 1f; }
			}
		}
		Sample(mFactor);
	}

	/// <summary>Ends at once: the end value applied, disabled, then onFinished.</summary>
	void Finish()
	{
		mFactor = 1f;
		Sample(1f);
		enabled = false;
		EventDelegate.Execute(onFinished);
	}

	void Sample(float factor)
	{
		float v = factor;
		if (method == Method.EaseIn) v = v * v;
		else if (method == Method.EaseOut) v = 1f - (1f - v) * (1f - v);
		else if (method == Method.EaseInOut) v = v * v * (3f - 2f * v);
		if (animationCurve != null && animationCurve.length > 0) v = animationCurve.Evaluate(v);
		OnUpdate(v);
	}

	/// <summary>Applies the shaped factor (0: from, 1: to).</summary>
	protected abstract void OnUpdate(float v);

	/// <summary>The object's tween of type T (added if missing), restarted from factor 0 over <paramref name="duration"/>,
	/// style Once, method Linear, no curve, enabled; onFinished is kept.</summary>
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.duration = duration;
		comp.mFactor = 0f;
		comp.mDirection = 1f;
		comp.style = Style.Once;
		comp.method = Method.Linear;
		comp.animationCurve = null;
		comp.enabled = true;
		return comp;
	}

	/// <summary>For the typed Begin: a tween of no duration ends at once.</summary>
	protected static T Started<T>(T comp, float duration) where T : UITweener
	{
		if (duration <= 0f) comp.Finish();
		return comp;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	public Vector3 value { get { return transform.localPosition; } set { transform.localPosition = value; } }
	protected override void OnUpdate(float v) { value = Vector3.LerpUnclamped(from, to, v); }

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition c = UITweener.Begin<TweenPosition>(go, duration);
		c.from = c.value;
		c.to = pos;
		return Started(c, duration);
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;
	public Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }
	protected override void OnUpdate(float v) { value = Vector3.LerpUnclamped(from, to, v); }

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale c = UITweener.Begin<TweenScale>(go, duration);
		c.from = c.value;
		c.to = scale;
		return Started(c, duration);
	}
}

/// <summary>from and to are Euler angles; the angles are interpolated.</summary>
public class TweenRotation : UITweener
{
	public Vector3 from, to;
	public Quaternion value { get { return transform.localRotation; } set { transform.localRotation = value; } }
	protected override void OnUpdate(float v) { value = Quaternion.Euler(Vector3.LerpUnclamped(from, to, v)); }
}

/// <summary>The alpha of the object's widget, else of its panel.</summary>
public class TweenAlpha : UITweener
{
	public float from = 1f, to = 1f;
	float mAlpha = 1f;

	public float value
	{
		get
		{
			UIWidget w = GetComponent<UIWidget>();
			if (w != null) return w.alpha;
			UIPanel p = GetComponent<UIPanel>();
			return p != null ? p.alpha : mAlpha;
		}
		set
		{
			mAlpha = value;
			UIWidget w = GetComponent<UIWidget>();
			if (w != null) { w.alpha = value; return; }
			UIPanel p = GetComponent<UIPanel>();
			if (p != null) p.alpha = value;
		}
	}
	protected override void OnUpdate(float v) { value = Mathf.LerpUnclamped(from, to, v); }

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha c = UITweener.Begin<TweenAlpha>(go, duration);
		c.from = c.value;
		c.to = alpha;
		return Started(c, duration);
	}
}

/// <summary>The colour of the object's widget.</summary>
public class TweenColor : UITweener
{
	public Color from = Color.white, to = Color.white;
	Color mColor = Color.white;

	public Color value
	{
		get { UIWidget w = GetComponent<UIWidget>(); return w != null ? w.color : mColor; }
		set { mColor = value; UIWidget w = GetComponent<UIWidget>(); if (w != null) w.color = value; }
	}
	protected override void OnUpdate(float v) { value = Color.LerpUnclamped(from, to, v); }

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor c = UITweener.Begin<TweenColor>(go, duration);
		c.from = c.value;
		c.to = color;
		return Started(c, duration);
	}
}

/// <summary>The volume of the object's AudioSource.</summary>
public class TweenVolume : UITweener
{
	public float from = 1f, to = 1f;
	float mVolume = 1f;

	public float value
	{
		get { AudioSource a = GetComponent<AudioSource>(); return a != null ? a.volume : mVolume; }
		set { mVolume = value; AudioSource a = GetComponent<AudioSource>(); if (a != null) a.volume = value; }
	}
	protected override void OnUpdate(float v) { value = Mathf.LerpUnclamped(from, to, v); }

	public static TweenVolume Begin(GameObject go, float duration, float targetVolume)
	{
		TweenVolume c = UITweener.Begin<TweenVolume>(go, duration);
		c.from = c.value;
		c.to = targetVolume;
		return Started(c, duration);
	}
}

/// <summary>Pulls the object's localPosition toward a target: each frame it covers 1 - e^(-strength * dt) of the way left,
/// then lands exactly on the target and disables itself.</summary>
public class SpringPanel : MonoBehaviour
{
	Vector3 mTarget;
	float mStrength = 10f;

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.mTarget = pos;
		sp.mStrength = strength;
		sp.enabled = true;
		return sp;
	}

	void Update()
	{
		Vector3 p = Vector3.LerpUnclamped(transform.localPosition, mTarget, 1f - Mathf.Exp(-mStrength * Time.deltaTime));
		if ((p - mTarget).magnitude < 0.01f) { p = mTarget; enabled = false; }
		transform.localPosition = p;
	}
}
