// Stand-in for the Unity engine (part: Object - identity, fake null, Instantiate, Destroy, Find).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {

	public class Object {
		static int lastId;
		[NonSerialized] internal int id = ++lastId;
		[NonSerialized] internal bool destroyed;
		string m_Name = "";

		public string name {
			get { Component c = this as Component; return c != null ? c.gameObject.name : m_Name; }
			set { Component c = this as Component; if (c != null) c.gameObject.name = value; else m_Name = value; }
		}
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static bool operator ==(Object a, Object b) {
			bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, position, rotation); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Clone(original, position, rotation); }

		public static void Destroy(Object obj) { if (obj != null) Engine.destroyQueue.Add(obj); }
		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object obj) {
			GameObject go = obj as GameObject ?? (obj is Component ? ((Component)obj).gameObject : null);
			if (go == null) return;
			while (go.transform.m_Parent != null) go = go.transform.m_Parent.gameObject;
			// The topmost ancestor gets marked here, while Unity accepts only a root object and
			// warns when given a child.
			go.dontDestroy = true;
		}

		public static T FindObjectOfType<T>() where T : Object { Object[] all = FindObjectsOfType(typeof(T)); return all.Length > 0 ? (T)all[0] : null; }
		public static T[] FindObjectsOfType<T>() where T : Object {
			Object[] all = FindObjectsOfType(typeof(T));
			T[] result = new T[all.Length];
			for (int i = 0; i < all.Length; i++) result[i] = (T)all[i];
			return result;
		}
		static Object[] FindObjectsOfType(Type type) {
			List<Object> found = new List<Object>();
			// Only components are searched, so asking for GameObject finds nothing here, while
			// Unity's FindObjectsOfType also returns GameObjects.
			foreach (Component c in Engine.components) if (!c.destroyed && type.IsInstanceOfType(c) && c.gameObject.InScene && c.gameObject.activeInHierarchy) found.Add(c);
			return found.ToArray();
		}

		// Instantiate: clones the whole hierarchy, fields copied by reflection, references into it remapped.
		static Object Clone(Object original, Vector3? position, Quaternion? rotation) {
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			if (source == null) {
				Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
				map[original] = copy;
				CopyFields(original, copy, map);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			List<GameObject> sources = new List<GameObject>();
			Collect(source, sources);
			List<Component> created = new List<Component>();
			foreach (GameObject go in sources) {
				GameObject clone = new GameObject(true);
				map[go] = clone;
				foreach (Component c in go.m_Components) {
					if (c.destroyed) continue;
					Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
					map[c] = cc;
					created.Add(cc);
				}
			}
			foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map)) CopyFields(pair.Key, pair.Value, map);
			foreach (GameObject go in sources) {
				GameObject clone = (GameObject)map[go];
				clone.m_Components.RemoveAll(c => c == null);
				clone.transform.m_Children.RemoveAll(c => c == null);
				Engine.objects.Add(clone);
			}
			created.ForEach(Engine.Register);
			GameObject root = (GameObject)map[source];
			root.transform.m_Parent = null;
			root.transform.m_LocalPosition = position ?? source.transform.position;
			root.transform.m_LocalRotation = rotation ?? source.transform.rotation;
			root.name = source.name + "(Clone)";
			Engine.Wake(created);
			return (Object)map[original];
		}

		static void Collect(GameObject go, List<GameObject> into) {
			into.Add(go);
			foreach (Transform child in go.transform.m_Children) if (!child.destroyed) Collect(child.gameObject, into);
		}

		static readonly object Skip = new object();

		static void CopyFields(object from, object to, Dictionary<object, object> map) {
			for (Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					// Private fields without SerializeField are copied too, while Unity's
					// Instantiate copies only serialized fields and leaves the rest as a new
					// instance has them.
					if (f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					object v = CopyValue(f.GetValue(from), map);
					if (v != Skip) f.SetValue(to, v);
				}
			}
		}

		static object CopyValue(object v, Dictionary<object, object> map) {
			if (v == null) return null;
			object mapped;
			if (v is Object) return map.TryGetValue(v, out mapped) ? mapped : v;
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || v is decimal) return v;
			if (t.IsValueType) {
				if (t.Namespace == "UnityEngine" || t.Namespace == "System") return v;
				object box = Activator.CreateInstance(t);
				CopyFields(v, box, map);
				return box;
			}
			// An object reached through two fields is copied once and stays shared in the clone,
			// while Unity copies plain serializable classes by value, so each reference gets its
			// own copy.
			if (map.TryGetValue(v, out mapped)) return mapped;
			if (v is Array) {
				Array a = (Array)v;
				if (a.Rank != 1) return v;
				Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
				map[v] = copy;
				for (int i = 0; i < a.Length; i++) { object e = CopyValue(a.GetValue(i), map); copy.SetValue(e == Skip ? a.GetValue(i) : e, i); }
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
				IList copy = (IList)Activator.CreateInstance(t);
				map[v] = copy;
				foreach (object item in (IList)v) { object e = CopyValue(item, map); copy.Add(e == Skip ? item : e); }
				return copy;
			}
			if (t.IsDefined(typeof(SerializableAttribute), false) && !t.FullName.StartsWith("System.") && !typeof(Delegate).IsAssignableFrom(t)) {
				object copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
					? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
				map[v] = copy;
				CopyFields(v, copy, map);
				return copy;
			}
			return Skip;
		}
	}
}
