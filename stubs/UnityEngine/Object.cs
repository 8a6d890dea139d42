// Stand-in for UnityEngine.Object: names, "destroyed is null" equality, Instantiate (deep copy), Destroy, DontDestroyOnLoad.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName = "";
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value ?? ""; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return ReferenceEquals(this, o) || (o == null && destroyed); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static Object Instantiate(Object original)
		{
			if (original is GameObject) return Cloner.Clone((GameObject)original, null);
			if (original is Component)
			{
				Component c = (Component)original;
				return Cloner.Clone(c.gameObject, c);
			}
			// Only GameObjects and components can be cloned here, and any other object throws.
			// Unity's Instantiate also copies assets such as materials or ScriptableObjects.
			throw new ArgumentException("Instantiate: cannot clone " + original);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object copy = Instantiate(original);
			Transform t = copy is GameObject ? ((GameObject)copy).transform : ((Component)copy).transform;
			t.position = position;
			t.rotation = rotation;
			return copy;
		}

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			PlayerLoop.ScheduleDestroy(obj, t);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			// Here the object's hierarchy root is kept, whatever object was passed. Unity applies
			// DontDestroyOnLoad only to root GameObjects or components on them, and warns for
			// others.
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in PlayerLoop.SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) return go;
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			}
			return null;
		}

		public static T FindObjectOfType<T>() where T : Object { return FindObjectOfType(typeof(T)) as T; }

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in PlayerLoop.SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				// Only components are collected, so asking for GameObject gives an empty array.
				// Unity's FindObjectsOfType also returns GameObjects.
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c) && !c.destroyed) found.Add(c);
			}
			return found.ToArray();
		}
	}

	// Deep copy of a GameObject hierarchy, as Instantiate does it: serialized fields are copied,
	// references into the copied hierarchy are pointed at the copy, then the copy wakes up.
	static class Cloner
	{
		public static Object Clone(GameObject original, Component wanted)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			PlayerLoop.BeginLoad();
			GameObject copy;
			try
			{
				copy = CopyObjects(original, null, map);
				copy.name = original.name + "(Clone)";
				copy.transform.localPosition = original.transform.position;
				copy.transform.localRotation = original.transform.rotation;
				copy.transform.localScale = original.transform.localScale;
				foreach (KeyValuePair<Object, Object> pair in new List<KeyValuePair<Object, Object>>(map))
				{
					Component from = pair.Key as Component;
					if (from == null || from is Transform) continue;
					CopyFields(from, (Component)pair.Value, map);
					PlayerLoop.Added((Component)pair.Value);
				}
			}
			finally { PlayerLoop.EndLoad(); }
			return wanted != null ? map[wanted] : copy;
		}

		static GameObject CopyObjects(GameObject original, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(original.name);
			go.activeSelfFlag = original.activeSelfFlag;
			go.tag = original.tag;
			go.layer = original.layer;
			map[original] = go;
			map[original.transform] = go.transform;
			if (parent != null)
			{
				go.transform.parentTransform = parent;
				parent.children.Add(go.transform);
				go.transform.localPosition = original.transform.localPosition;
				go.transform.localRotation = original.transform.localRotation;
				go.transform.localScale = original.transform.localScale;
			}
			foreach (Component c in original.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component nc = go.AddComponentUnset(c.GetType());
				map[c] = nc;
			}
			foreach (Transform child in original.transform.children)
				CopyObjects(child.gameObject, go.transform, map);
			return go;
		}

		static bool IsEngineType(Type t) { return t.Assembly == typeof(Object).Assembly; }

		internal static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			Behaviour bf = from as Behaviour;
			if (bf != null) ((Behaviour)to).enabledFlag = bf.enabledFlag;
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				bool engine = IsEngineType(t);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!engine && !IsSerialized(f)) continue;
					f.SetValue(to, CopyValue(f.GetValue(from), map, engine));
				}
			}
			to.OnCopied(from);
		}

		static bool IsSerialized(FieldInfo f)
		{
			if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
			if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) return false;
			return IsSerializableType(f.FieldType);
		}

		static bool IsSerializableType(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return IsSerializableType(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0]);
			if (t.IsValueType) return IsEngineType(t) || t.IsSerializable;
			return t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t) && !typeof(IEnumerable).IsAssignableFrom(t);
		}

		static object CopyValue(object value, Dictionary<Object, Object> map, bool engine)
		{
			if (value == null) return null;
			Object o = value as Object;
			if (!ReferenceEquals(o, null))
			{
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			Type t = value.GetType();
			if (t.IsArray)
			{
				Array src = (Array)value;
				Array dst = Array.CreateInstance(t.GetElementType(), src.Length);
				for (int i = 0; i < src.Length; i++) dst.SetValue(CopyValue(src.GetValue(i), map, engine), i);
				return dst;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList src = (IList)value;
				IList dst = (IList)Activator.CreateInstance(t);
				foreach (object e in src) dst.Add(CopyValue(e, map, engine));
				return dst;
			}
			if (!engine && t.IsClass && t != typeof(string) && t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t))
			{
				object dst = Activator.CreateInstance(t, true);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					f.SetValue(dst, CopyValue(f.GetValue(value), map, engine));
				return dst;
			}
			return value;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }
}
