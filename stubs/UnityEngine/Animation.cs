// Stand-in for Unity's legacy Animation, AnimationClip, AnimationState and AnimationEvent: no pose, only clip time, layers and events.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, ClampForever = 8 }

	public class AnimationEvent
	{
		public string functionName = "";
		public float time;
	}

	public class AnimationClip : Object
	{
		public float length;
		public WrapMode wrapMode;
		internal readonly List<AnimationEvent> events = new List<AnimationEvent>();
		public void AddEvent(AnimationEvent evt) { events.Add(evt); }
	}

	public class AnimationState
	{
		internal string name;
		internal AnimationClip clip;
		internal bool playing;
		public float time;
		public float speed = 1f;
		public int layer;
		public WrapMode wrapMode;
		public float length { get { return clip.length; } }
	}

	public class Animation : Behaviour, IEnumerable
	{
		static readonly List<Animation> all = new List<Animation>();
		static Animation() { PlayerLoop.afterUpdate.Add(StepAll); }

		List<AnimationState> states = new List<AnimationState>();

		public Animation() { all.Add(this); }

		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationState s = this[newName];
			if (s == null)
			{
				s = new AnimationState();
				s.name = newName;
				states.Add(s);
			}
			s.clip = clip;
			s.wrapMode = clip.wrapMode;
		}

		public AnimationState this[string name]
		{
			get
			{
				foreach (AnimationState s in states) if (s.name == name) return s;
				return null;
			}
		}

		public IEnumerator GetEnumerator() { return states.ToArray().GetEnumerator(); }

		public bool isPlaying { get { foreach (AnimationState s in states) if (s.playing) return true; return false; } }
		public bool IsPlaying(string name)
		{
			AnimationState s = this[name];
			return s != null && s.playing;
		}

		// stops the other clips of the same layer; a clip already playing goes on
		public bool Play(string name)
		{
			AnimationState s = this[name];
			if (s == null)
			{
				Debug.LogWarning("The animation state " + name + " could not be played because it couldn't be found!");
				return false;
			}
			foreach (AnimationState other in states)
				if (other != s && other.layer == s.layer) { other.playing = false; other.time = 0; }
			if (!s.playing) { s.time = 0; s.playing = true; }
			return true;
		}

		// no blending here: the new clip takes over at once
		public void CrossFade(string name, float fadeLength) { Play(name); }

		public void Stop()
		{
			foreach (AnimationState s in states) { s.playing = false; s.time = 0; }
		}

		internal override void OnCopied(Component original)
		{
			List<AnimationState> own = new List<AnimationState>();
			foreach (AnimationState s in ((Animation)original).states)
			{
				AnimationState c = new AnimationState();
				c.name = s.name; c.clip = s.clip; c.playing = s.playing; c.time = s.time;
				c.speed = s.speed; c.layer = s.layer; c.wrapMode = s.wrapMode;
				own.Add(c);
			}
			states = own;
		}

		static void StepAll()
		{
			foreach (Animation a in all.ToArray())
			{
				if (a.destroyed) all.Remove(a);
				else if (a.enabledFlag && a.gameObject.activeInHierarchy) a.Step(Time.deltaTime);
			}
		}

		// advances the playing clips, then sends the events their time passed
		void Step(float dt)
		{
			foreach (AnimationState s in states.ToArray())
			{
				// A state with zero or negative speed never advances here. Unity plays a clip
				// backwards when its speed is negative.
				if (!s.playing || dt * s.speed <= 0) continue;
				float from = s.time, to = from + dt * s.speed, len = s.clip.length;
				List<AnimationEvent> passed = new List<AnimationEvent>();
				if (s.wrapMode == WrapMode.Loop && len > 0)
				{
					for (; to >= len; to -= len, from = 0) Passed(s, from, len, true, passed);
					Passed(s, from, to, false, passed);
					s.time = to;
				}
				else if (to >= len)
				{
					if (from < len) Passed(s, from, len, true, passed);
					if (s.wrapMode == WrapMode.ClampForever) s.time = len;
					else { s.playing = false; s.time = 0; }
				}
				else
				{
					Passed(s, from, to, false, passed);
					s.time = to;
				}
				// Events are sent with a null argument because this AnimationEvent has no
				// parameter fields. Unity's events can pass their float, int, string or object
				// parameter to the receiving function.
				foreach (AnimationEvent e in passed)
					gameObject.SendMessage(e.functionName, null, SendMessageOptions.DontRequireReceiver);
			}
		}

		static void Passed(AnimationState s, float from, float to, bool toIncluded, List<AnimationEvent> passed)
		{
			foreach (AnimationEvent e in s.clip.events)
				if (e.time >= from && (e.time < to || (toIncluded && e.time <= to))) passed.Add(e);
		}
	}
}
