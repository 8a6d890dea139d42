// Stand-in for the Unity player's frame loop: object registry, lifecycle calls, deferred destroy
// and scene loading through the host's table of scene builders.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		public const float FrameTime = 1f / 60f;

		// scene name -> builder that creates the scene's objects (filled by the host)
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		// set by Application.Quit: the frame that called it ends, then the player stops
		public static bool quitting;
		// engine parts that work once a frame before the scripts' Update (collision, input...)
		internal static readonly List<Action> beforeUpdate = new List<Action>();
		// engine parts that work once a frame after LateUpdate (animation, tweens...)
		internal static readonly List<Action> afterUpdate = new List<Action>();

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Component> behaviours = new List<Component>();
		static readonly List<Component> pendingAwake = new List<Component>();
		static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static int loading;
		static string pendingLevel;

		internal static void Register(GameObject go) { objects.Add(go); }
		internal static void RegisterComponent(Component c) { behaviours.Add(c); }

		internal static IEnumerable<GameObject> SceneObjects()
		{
			foreach (GameObject go in objects.ToArray()) if (!go.destroyed && !go.isPrefab) yield return go;
		}

		// marks an object built by the host as a prefab: kept out of the scene, copied by Instantiate and pools
		public static void MakePrefab(GameObject go)
		{
			go.isPrefab = true;
		}

		// objects built while loading wake up together once the load ends
		public static void BeginLoad() { loading++; }
		public static void EndLoad()
		{
			if (--loading > 0) return;
			while (pendingAwake.Count > 0)
			{
				Component[] batch = pendingAwake.ToArray();
				pendingAwake.Clear();
				foreach (Component c in batch)
					if (!c.destroyed && c.gameObject.activeInHierarchy) Wake(c);
			}
		}

		internal static void Added(Component c)
		{
			if (loading > 0) pendingAwake.Add(c);
			else if (c.gameObject.activeInHierarchy) Wake(c);
		}

		static void Wake(Component c)
		{
			if (!c.awoken)
			{
				c.awoken = true;
				Messages.Lifecycle(c, "Awake");
			}
			Enable(c);
		}

		static void Enable(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b == null || c.destroyed || !b.enabledFlag || b.enableCalled || !c.gameObject.activeInHierarchy) return;
			b.enableCalled = true;
			Messages.Lifecycle(c, "OnEnable");
		}

		static void Disable(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b == null || !b.enableCalled) return;
			b.enableCalled = false;
			Messages.Lifecycle(c, "OnDisable");
		}

		internal static void Activated(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (loading > 0 && !c.awoken) { if (!pendingAwake.Contains(c)) pendingAwake.Add(c); }
				else Wake(c);
			}
		}

		internal static void Deactivated(GameObject go)
		{
			foreach (Component c in go.components.ToArray()) Disable(c);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (!b.awoken) return;
			if (b.enabledFlag) Enable(b);
			else Disable(b);
		}

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray()) DestroyComponent(c);
				Transform p = go.transform.parent;
				if (p != null) p.children.Remove(go.transform);
				go.destroyed = true;
				objects.Remove(go);
				return;
			}
			Component comp = obj as Component;
			if (comp != null)
			{
				if (comp is Transform) return;
				DestroyComponent(comp);
				comp.gameObject.components.Remove(comp);
				return;
			}
			obj.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c.destroyed) return;
			Disable(c);
			if (c.awoken) Messages.Lifecycle(c, "OnDestroy");
			c.destroyed = true;
			behaviours.Remove(c);
		}

		// runs one frame of 1/60 s of game time, or one as long as a slower machine's frame
		public static void Step(float seconds = FrameTime)
		{
			Time.frame = seconds;
			// behaviours made by a Start (a pool spawning in its Start) start too before the first Update
			for (bool any = true; any; )
			{
				any = false;
				foreach (Component c in ActiveBehaviours())
				{
					if (c.started || !((Behaviour)c).enabledFlag) continue;
					c.started = any = true;
					Messages.Lifecycle(c, "Start");
				}
			}
			foreach (Action a in beforeUpdate.ToArray()) a();
			Call("Update");
			Call("LateUpdate");
			foreach (Action a in afterUpdate.ToArray()) a();
			Call("OnGUI");
			EndOfFrame();
			Time.Advance();
			Time.frame = FrameTime;
		}

		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds / FrameTime);
			for (int i = 0; i < frames && !quitting; i++) Step();
		}

		static void Call(string method)
		{
			foreach (Component c in ActiveBehaviours())
				if (c.started && ((Behaviour)c).enabledFlag && !c.destroyed && c.gameObject.activeInHierarchy)
					Messages.Lifecycle(c, method);
		}

		static List<Component> ActiveBehaviours()
		{
			List<Component> list = new List<Component>();
			foreach (Component c in behaviours)
				if (c is MonoBehaviour && c.awoken && !c.destroyed && c.gameObject.activeInHierarchy) list.Add(c);
			return list;
		}

		// sends a message to every active object, as the player does with OnApplicationPause
		public static void SendToAll(string method, object value)
		{
			foreach (GameObject go in SceneObjects())
				if (go.activeInHierarchy) Messages.Send(go, method, value);
		}

		static void EndOfFrame()
		{
			foreach (KeyValuePair<Object, float> entry in destroyQueue.ToArray())
			{
				if (entry.Value > Time.time) continue;
				destroyQueue.Remove(entry);
				DestroyNow(entry.Key);
			}
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				LoadNow(level);
			}
		}

		internal static void RequestLoad(string name) { pendingLevel = name; }

		// destroys everything not kept on load, then builds the named scene
		public static void LoadNow(string name)
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
			Application.loadedLevel = name;
			Action builder;
			if (!scenes.TryGetValue(name, out builder))
			{
				Debug.Log("Scene '" + name + "' is not in the host's scene table yet");
				return;
			}
			BeginLoad();
			try { builder(); }
			finally { EndLoad(); }
		}

		// forgets every object and the clock: a fresh player, for tests
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) if (!go.destroyed && go.transform.parent == null) DestroyNow(go);
			objects.Clear();
			behaviours.Clear();
			pendingAwake.Clear();
			destroyQueue.Clear();
			pendingLevel = null;
			loading = 0;
			quitting = false;
			Time.Reset();
			PlayerPrefs.Reload();
			WiiUCore.homeMenuEnabled = true;
		}
	}
}
