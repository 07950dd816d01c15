// Stand-in for the Unity engine (part: the object registry, the message calls and the frame loop).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;

namespace UnityEngine {

	internal static class Engine {
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Component> components = new List<Component>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Collider2D> colliders = new List<Collider2D>();
		internal static List<Rigidbody2D> bodies = new List<Rigidbody2D>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static bool building, removed;
		internal static string pendingScene;
		internal static AsyncOperation pendingLoad;
		internal static HashSet<long> overlaps = new HashSet<long>();
		sealed class Message { internal MethodInfo method; internal Type parameter; internal Action<MonoBehaviour> call; }
		static Dictionary<(Type, string), Message> messages = new Dictionary<(Type, string), Message>();

		// Most derived method of that name (private and inherited too), declared below MonoBehaviour.
		internal static MethodInfo FindMethod(Type type, string name) { Message m = Find(type, name); return m != null ? m.method : null; }

		static Message Find(Type type, string name) {
			(Type, string) key = (type, name);
			Message found;
			if (messages.TryGetValue(key, out found)) return found;
			MethodInfo method = null;
			for (Type t = type; method == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && (method == null || m.GetParameters().Length > method.GetParameters().Length)) method = m;
			}
			if (method != null) {
				found = new Message { method = method };
				ParameterInfo[] ps = method.GetParameters();
				if (ps.Length == 1) found.parameter = ps[0].ParameterType;
				else {
					// A compiled call: reflection's Invoke is too slow for every Update of every frame.
					ParameterExpression mb = Expression.Parameter(typeof(MonoBehaviour));
					Expression call = Expression.Call(Expression.Convert(mb, method.DeclaringType), method);
					if (typeof(IEnumerator).IsAssignableFrom(method.ReturnType)) call = Expression.Call(typeof(Engine).GetMethod("Begin", BindingFlags.Static | BindingFlags.NonPublic), mb, call);
					found.call = Expression.Lambda<Action<MonoBehaviour>>(call, mb).Compile();
				}
			}
			messages[key] = found;
			return found;
		}

		static void Begin(MonoBehaviour mb, IEnumerator routine) { if (!mb.destroyed) mb.StartCoroutine(routine); }

		internal static bool Call(MonoBehaviour mb, string name, object arg = null) {
			Message m = Find(mb.GetType(), name);
			if (m == null) return false;
			try {
				if (m.call != null) m.call(mb);
				else {
					object result = m.method.Invoke(mb, new object[] { Convert(arg, m.parameter) });
					if (result is IEnumerator) Begin(mb, (IEnumerator)result);
				}
			} catch (TargetInvocationException e) { LogException(e.InnerException); }
			catch (Exception e) { LogException(e); }
			return true;
		}

		static object Convert(object arg, Type type) {
			if (arg == null || type.IsInstanceOfType(arg)) return arg ?? (type.IsValueType ? Activator.CreateInstance(type) : null);
			try { return System.Convert.ChangeType(arg, type, System.Globalization.CultureInfo.InvariantCulture); } catch (Exception) { return arg; }
		}

		internal static bool Send(GameObject go, string name, object arg) {
			bool any = false;
			foreach (Component c in go.m_Components.ToArray())
				if (c is MonoBehaviour && !c.destroyed && Call((MonoBehaviour)c, name, arg)) any = true;
			return any;
		}

		internal static void LogException(Exception e) {
			Host.Out.WriteLine(e.GetType().Name + ": " + e.Message);
			Host.Out.WriteLine(e.StackTrace);
		}

		internal static void Wake(List<Component> list) {
			if (building) return;
			foreach (Component c in list)
				if (!c.woken && !c.destroyed && c.gameObject.activeInHierarchy && c.gameObject.InScene) { c.woken = true; c.OnWake(); }
		}

		internal static void Register(Component c) {
			components.Add(c);
			if (c is MonoBehaviour) {
				// Kept in execution order, creation order among equals, so a frame runs them as they stand.
				int order = Host.ExecutionOrder(c.GetType()), i = behaviours.Count;
				while (i > 0 && Host.ExecutionOrder(behaviours[i - 1].GetType()) > order) i--;
				behaviours.Insert(i, (MonoBehaviour)c);
			}
			if (c is Collider2D) colliders.Add((Collider2D)c);
			if (c is Rigidbody2D) bodies.Add((Rigidbody2D)c);
		}

		internal static void WakeAll() { Wake(new List<Component>(components)); }

		internal static void DestroyNow(Object o) {
			if (o == null) return;
			removed = true;
			GameObject go = o as GameObject;
			if (go != null) {
				Transform p = go.transform.m_Parent;
				if (p != null) p.m_Children.Remove(go.transform);
				Remove(go);
			} else if (o is Component && !(o is Transform)) {
				o.destroyed = true;
				((Component)o).gameObject.m_Components.Remove((Component)o);
			} else if (!(o is Transform)) o.destroyed = true;
		}

		static void Remove(GameObject go) {
			go.destroyed = true;
			foreach (Component c in go.m_Components) c.destroyed = true;
			foreach (Transform child in go.transform.m_Children) Remove(child.gameObject);
		}

		internal static void Compact() {
			coroutines.RemoveAll(c => c.done);
			if (!removed) return;
			removed = false;
			objects.RemoveAll(o => o.destroyed);
			components.RemoveAll(c => c.destroyed);
			behaviours.RemoveAll(c => c.destroyed);
			colliders.RemoveAll(c => c.destroyed);
			bodies.RemoveAll(c => c.destroyed);
		}

		internal static void Frame() {
			// Each frame advances time by a fixed 1/60 second whatever the wall clock does, unlike
			// Unity, where deltaTime follows real elapsed time.
			float dt = 1f / 60f;
			Time.frameCount++;
			Time.unscaledTime += dt;
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			MonoBehaviour[] snapshot = behaviours.ToArray();
			foreach (MonoBehaviour mb in snapshot) {
				if (mb.woken && !mb.started && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy && mb.gameObject.InScene) {
					mb.started = true;
					Call(mb, "Start");
				}
			}
			Physics2D.Step();
			// Only Start and Update are sent by this loop; Unity also sends FixedUpdate and
			// LateUpdate.
			foreach (MonoBehaviour mb in snapshot) {
				if (mb.started && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy && mb.gameObject.InScene) Call(mb, "Update");
			}
			foreach (Coroutine co in coroutines.ToArray()) {
				if (co.done) continue;
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
				if (co.Ready) co.Step();
			}
			List<Object> due = destroyQueue;
			destroyQueue = new List<Object>();
			foreach (Object d in due) DestroyNow(d);
			// A scene asked for with LoadLevelAsync is built at the end of that same frame, and
			// its operation is marked done at once; in Unity an async load runs over later frames.
			if (pendingScene != null) {
				string scene = pendingScene;
				AsyncOperation op = pendingLoad;
				pendingScene = null; pendingLoad = null;
				LoadNow(scene);
				if (op != null) op.Finish();
			}
			Compact();
			Input.EndFrame();
		}

		internal static void LoadNow(string scene) {
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.m_Parent == null && !go.dontDestroy && !go.prefab) DestroyNow(go);
			Compact();
			Application.m_LoadedLevelName = scene;
			building = true;
			try { Host.scenes[scene](); } finally { building = false; }
			WakeAll();
		}
	}
}
