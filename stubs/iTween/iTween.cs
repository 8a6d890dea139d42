// Stand-in for the iTween plug-in: Hashtable-driven move/rotate tweens run by a component on the target.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	Hashtable args = new Hashtable();
	string kind;
	bool by, isLocal, running, reverse;
	float time = 1f, delay, waited, elapsed;
	string easeType = "easeOutExpo", loopType = "none";
	Vector3 from, to;
	Quaternion startRot;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "move", false); }
	public static void MoveBy(GameObject target, Hashtable args) { Launch(target, args, "move", true); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, "rotate", false); }
	public static void RotateBy(GameObject target, Hashtable args) { Launch(target, args, "rotate", true); }

	// a zero move that finishes at once, as the plug-in warms itself up
	public static void Init(GameObject target) { MoveBy(target, Hash("time", 0)); }

	public static void Stop(GameObject target)
	{
		foreach (iTween t in target.GetComponents<iTween>()) t.Dispose();
	}

	static void Launch(GameObject target, Hashtable args, string kind, bool by)
	{
		iTween t = target.AddComponent<iTween>();
		t.kind = kind;
		t.by = by;
		foreach (DictionaryEntry e in args) t.args[((string)e.Key).ToLowerInvariant()] = e.Value;
		// A speed key is ignored, while the plug-in can take speed in place of time.
		if (t.args.ContainsKey("time")) t.time = Convert.ToSingle(t.args["time"]);
		if (t.args.ContainsKey("delay")) t.delay = Convert.ToSingle(t.args["delay"]);
		if (t.args.ContainsKey("islocal")) t.isLocal = (bool)t.args["islocal"];
		if (t.args.ContainsKey("easetype")) t.easeType = t.args["easetype"].ToString();
		if (t.args.ContainsKey("looptype")) t.loopType = t.args["looptype"].ToString();
	}

	void Dispose()
	{
		enabled = false;
		Destroy(this);
	}

	// x, y, z keys override the parts of v
	Vector3 Axes(Vector3 v)
	{
		if (args.ContainsKey("x")) v.x = Convert.ToSingle(args["x"]);
		if (args.ContainsKey("y")) v.y = Convert.ToSingle(args["y"]);
		if (args.ContainsKey("z")) v.z = Convert.ToSingle(args["z"]);
		return v;
	}

	Vector3 Target(string key, bool euler)
	{
		object v = args[key];
		if (v is Transform) return euler ? ((Transform)v).eulerAngles : ((Transform)v).position;
		return v is Vector3 ? (Vector3)v : Vector3.zero;
	}

	// the tween starts once its delay is over: it takes its start values then, and replaces older tweens of its kind
	void Begin()
	{
		running = true;
		foreach (iTween other in GetComponents<iTween>())
			if (other != this && other.running && other.kind == kind) other.Dispose();
		if (kind == "move")
		{
			if (by)
			{
				from = transform.position;
				to = from + transform.rotation * Axes(Vector3.zero);
				isLocal = false;
			}
			else
			{
				from = isLocal ? transform.localPosition : transform.position;
				to = Axes(args.ContainsKey("position") ? Target("position", false) : from);
			}
		}
		else if (by)
		{
			startRot = transform.localRotation;
			to = Axes(Vector3.zero) * 360f;
		}
		else
		{
			from = isLocal ? transform.localEulerAngles : transform.eulerAngles;
			to = Axes(args.ContainsKey("rotation") ? Target("rotation", true) : from);
			to = new Vector3(from.x + DeltaAngle(from.x, to.x), from.y + DeltaAngle(from.y, to.y), from.z + DeltaAngle(from.z, to.z));
		}
	}

	static float DeltaAngle(float a, float b) { return Mathf.Repeat(b - a + 180f, 360f) - 180f; }

	void Update()
	{
		if (!running)
		{
			waited += Time.deltaTime;
			if (waited < delay) return;
			Begin();
		}
		elapsed += Time.deltaTime;
		float p = time <= 0 ? 1f : Mathf.Clamp01(elapsed / time);
		Apply(Ease(easeType, reverse ? 1f - p : p));
		// Only onupdate and oncomplete are sent; the plug-in also sends onstart when a tween
		// begins.
		Callback("onupdate");
		if (p < 1f) return;
		if (loopType == "none") Dispose();
		else
		{
			elapsed = 0;
			if (loopType == "pingPong") reverse = !reverse;
		}
		Callback("oncomplete");
	}

	void Apply(float e)
	{
		if (kind == "rotate" && by) transform.localRotation = startRot * Quaternion.Euler(to * e);
		else if (kind == "rotate")
		{
			Quaternion q = Quaternion.Euler(from + (to - from) * e);
			if (isLocal) transform.localRotation = q;
			else transform.rotation = q;
		}
		else
		{
			Vector3 v = from + (to - from) * e;
			if (isLocal) transform.localPosition = v;
			else transform.position = v;
		}
	}

	// sends the named method to the given target, or to this object
	void Callback(string key)
	{
		string method = args[key] as string;
		if (method == null) return;
		GameObject target = args[key + "target"] as GameObject ?? gameObject;
		target.SendMessage(method, args[key + "params"], SendMessageOptions.DontRequireReceiver);
	}

	static float Ease(string name, float p)
	{
		if (p <= 0f) return 0f;
		if (p >= 1f) return 1f;
		const float s = 1.70158f;
		switch (name)
		{
			case "linear": return p;
			case "easeInQuart": return p * p * p * p;
			case "easeOutQuint": p -= 1f; return p * p * p * p * p + 1f;
			case "easeInOutExpo":
				p *= 2f;
				if (p < 1f) return 0.5f * Mathf.Pow(2f, 10f * (p - 1f));
				return 0.5f * (2f - Mathf.Pow(2f, -10f * (p - 1f)));
			case "easeOutBack": p -= 1f; return p * p * ((s + 1f) * p + s) + 1f;
			case "easeInOutBack":
				float s2 = s * 1.525f;
				p *= 2f;
				if (p < 1f) return 0.5f * (p * p * ((s2 + 1f) * p - s2));
				p -= 2f;
				return 0.5f * (p * p * ((s2 + 1f) * p + s2) + 2f);
			case "easeOutBounce":
				if (p < 1f / 2.75f) return 7.5625f * p * p;
				if (p < 2f / 2.75f) { p -= 1.5f / 2.75f; return 7.5625f * p * p + 0.75f; }
				if (p < 2.5f / 2.75f) { p -= 2.25f / 2.75f; return 7.5625f * p * p + 0.9375f; }
				p -= 2.625f / 2.75f;
				return 7.5625f * p * p + 0.984375f;
			// Any ease name not matched above falls back to this curve, while the plug-in computes
			// each of its named curves, such as easeInQuad or spring.
			default: return 1f - Mathf.Pow(2f, -10f * p); // easeOutExpo, the plug-in's default
		}
	}
}
