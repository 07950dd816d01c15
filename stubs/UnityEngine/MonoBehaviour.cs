// Stand-in for the Unity engine (part: MonoBehaviour, coroutines and yield instructions).
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine {

	public class MonoBehaviour : Behaviour {
		[NonSerialized] internal bool started;

		internal override void OnWake() { Engine.Call(this, "Awake"); }

		public Coroutine StartCoroutine(IEnumerator routine) { return StartRoutine(routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value) {
			MethodInfo m = Engine.FindMethod(GetType(), methodName);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			object[] args = m.GetParameters().Length == 1 ? new object[] { value } : new object[0];
			return StartRoutine((IEnumerator)m.Invoke(this, args), methodName);
		}
		Coroutine StartRoutine(IEnumerator routine, string method) {
			if (routine == null) return null;
			if (!gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(this, routine, method);
			Engine.coroutines.Add(c);
			c.Step();
			return c;
		}
		public void StopCoroutine(string methodName) { foreach (Coroutine c in Engine.coroutines) if (c.owner == this && c.method == methodName) c.done = true; }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>
	/// Unlike Unity's CustomYieldInstruction, this class does not implement IEnumerator.
	/// </summary>
	public abstract class CustomYieldInstruction {
		public abstract bool keepWaiting { get; }
	}

	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal string method;
		internal bool done;
		IEnumerator routine;
		object wait;
		int waitFrame;
		float waitUntil;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string method) {
			this.owner = owner; this.method = method; this.routine = routine;
		}

		internal bool Ready {
			get {
				if (Time.frameCount <= waitFrame) return false;
				if (wait is WaitForSeconds) return Time.time >= waitUntil;
				if (wait is AsyncOperation) return ((AsyncOperation)wait).isDone;
				if (wait is CustomYieldInstruction) return !((CustomYieldInstruction)wait).keepWaiting;
				// A yielded Coroutine, or any other value not tested above, resumes on the next
				// frame here, while Unity waits for a yielded Coroutine to finish.
				return true;
			}
		}

		// Runs to the next yield.
		internal void Step() {
			if (done) return;
			bool more;
			try { more = routine.MoveNext(); }
			catch (Exception ex) { Engine.LogException(ex); done = true; return; }
			if (!more || done || owner.destroyed || !owner.gameObject.activeInHierarchy) { done = true; return; }
			wait = routine.Current;
			waitFrame = Time.frameCount;
			if (wait is WaitForSeconds) waitUntil = Time.time + ((WaitForSeconds)wait).seconds;
		}
	}
}
