// Stand-in for the Unity engine (part: GameObject, Component, Behaviour).
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public sealed class GameObject : Object {
		public string tag = "Untagged";
		public int layer;
		internal List<Component> m_Components = new List<Component>();
		internal Transform m_Transform;
		bool m_Active = true;
		[NonSerialized] internal bool prefab, dontDestroy;

		internal GameObject(bool raw) { }
		public GameObject(string name) {
			this.name = name;
			Engine.objects.Add(this);
			m_Transform = new Transform();
			Attach(m_Transform);
		}

		public Transform transform { get { return m_Transform; } }
		public bool activeSelf { get { return m_Active; } }
		public bool activeInHierarchy {
			get { return m_Active && ((object)m_Transform.m_Parent == null || m_Transform.m_Parent.m_GameObject.activeInHierarchy); }
		}
		internal bool InScene {
			get { for (Transform t = m_Transform; (object)t != null; t = t.m_Parent) if (t.m_GameObject.prefab) return false; return !destroyed; }
		}

		public void SetActive(bool value) {
			if (m_Active == value) return;
			bool was = activeInHierarchy;
			m_Active = value;
			if (was == activeInHierarchy) return;
			List<Component> subtree = new List<Component>();
			CollectComponents(subtree);
			if (value) Engine.Wake(subtree);
			else {
				HashSet<Component> stopped = new HashSet<Component>(subtree);
				Engine.coroutines.ForEach(c => { if (stopped.Contains(c.owner)) c.done = true; });
			}
		}

		internal void CollectComponents(List<Component> into) {
			foreach (Component c in m_Components) if (!c.destroyed) into.Add(c);
			foreach (Transform child in m_Transform.m_Children) if (!child.destroyed) child.gameObject.CollectComponents(into);
		}

		void Attach(Component c) {
			c.m_GameObject = this;
			m_Components.Add(c);
			Engine.Register(c);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type) {
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			List<Component> added = new List<Component> { c };
			if (c is TextMesh && GetComponent<MeshRenderer>() == null) { MeshRenderer r = new MeshRenderer(); Attach(r); added.Add(r); }
			if (c is ParticleSystem && GetComponent<ParticleSystemRenderer>() == null) { ParticleSystemRenderer r = new ParticleSystemRenderer(); Attach(r); added.Add(r); }
			Engine.Wake(added);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) {
			foreach (Component c in m_Components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public void SendMessage(string methodName) { SendMessage(methodName, null); }
		public void SendMessage(string methodName, object value) {
			if (!Engine.Send(this, methodName, value)) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name) {
			foreach (GameObject go in Engine.objects) if (go.name == name && go.InScene && go.activeInHierarchy) return go;
			return null;
		}
		public static GameObject FindGameObjectWithTag(string tag) {
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}
		/// <summary>
		/// A tag that is not defined gives an empty array here, and null from
		/// FindGameObjectWithTag, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) {
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in Engine.objects) if (go.tag == tag && go.InScene && go.activeInHierarchy) found.Add(go);
			return found.ToArray();
		}
	}

	public class Component : Object {
		internal GameObject m_GameObject;
		[NonSerialized] internal bool woken;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.m_Transform; } }
		/// <summary>
		/// Any string is accepted as a tag here; Unity throws when a tag that is not defined is
		/// assigned.
		/// </summary>
		public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }
		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		internal virtual void OnWake() { }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}
}
