// Stand-in for NGUI's UITweener and its TweenPosition, TweenScale, TweenColor: a value eased from `from` to `to` on real time.
using System;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut }
	public enum Style { Once, Loop, PingPong }

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public float delay;
	public float duration = 1f;
	public GameObject eventReceiver;
	public string callWhenFinished = "";

	float factor, direction = 1f, startTime, lastTime;
	bool running;

	protected abstract void Apply(float t);

	public void Play(bool forward)
	{
		direction = forward ? 1f : -1f;
		enabled = true;
	}

	// back to the start of the current direction, delay included
	public void Reset()
	{
		running = false;
		factor = direction < 0f ? 1f : 0f;
		Apply(Ease(factor));
	}

	// real time, so tweens run while Time.timeScale is 0
	void OnEnable() { lastTime = Time.realtimeSinceStartup; }

	void Update()
	{
		float now = Time.realtimeSinceStartup;
		if (!running) { running = true; startTime = now + delay; lastTime = now; }
		if (now < startTime) return;
		float delta = now - Math.Max(lastTime, startTime);
		lastTime = now;
		factor += direction * (duration > 0f ? delta / duration : 1f);
		if (style == Style.Loop && (factor > 1f || factor < 0f)) factor -= (float)Math.Floor(factor);
		else if (style == Style.PingPong && (factor > 1f || factor < 0f))
		{
			factor = factor > 1f ? 2f - factor : -factor;
			direction = -direction;
		}
		if (style != Style.Once || (direction > 0f ? factor < 1f : factor > 0f)) { Apply(Ease(factor)); return; }
		factor = Mathf.Clamp01(factor);
		Apply(Ease(factor));
		enabled = false;
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// These curves are polynomials (t², t(2 − t) and smoothstep). NGUI's own Ease curves are
	/// sine-based, so in-between values differ from NGUI's, though both start at 0 and end at 1.
	/// </summary>
	float Ease(float t)
	{
		if (method == Method.EaseIn) return t * t;
		if (method == Method.EaseOut) return t * (2f - t);
		if (method == Method.EaseInOut) return t * t * (3f - 2f * t);
		return t;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	protected override void Apply(float t) { transform.localPosition = from + (to - from) * t; }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;
	protected override void Apply(float t) { transform.localScale = from + (to - from) * t; }
}

// tints the UITexture on its object, else the renderer's material
public class TweenColor : UITweener
{
	public Color from = Color.white, to = Color.white;
	protected override void Apply(float t)
	{
		Color c = from + (to - from) * t;
		UITexture tex = GetComponent<UITexture>();
		if (tex != null) tex.color = c;
		else if (renderer != null) renderer.material.color = c;
	}
}
