// Stand-in for the Unity engine (part: Input, KeyCode, Touch).
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public enum KeyCode {
		Return = 13,
		Alpha1 = 49, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, D = 100, E = 101, S = 115, W = 119,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input {
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode>(), lastKeys = new HashSet<KeyCode>();
		internal static bool[] buttons = new bool[3], lastButtons = new bool[3];
		internal static Vector3 m_MousePosition;
		internal static bool touching;
		internal static Touch touch;

		public static Vector3 mousePosition { get { return m_MousePosition; } }
		public static bool GetMouseButton(int b) { return buttons[b]; }
		public static bool GetMouseButtonDown(int b) { return buttons[b] && !lastButtons[b]; }
		public static bool GetMouseButtonUp(int b) { return !buttons[b] && lastButtons[b]; }
		public static bool GetKey(KeyCode k) { return keys.Contains(k); }
		public static bool GetKeyDown(KeyCode k) { return keys.Contains(k) && !lastKeys.Contains(k); }
		public static bool GetKeyUp(KeyCode k) { return !keys.Contains(k) && lastKeys.Contains(k); }

		static KeyCode[] Keys(string axis) {
			switch (axis) {
			case "Horizontal": return new[] { KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.A, KeyCode.D };
			case "Vertical": return new[] { KeyCode.DownArrow, KeyCode.UpArrow, KeyCode.S, KeyCode.W };
			case "Inventory": return new[] { KeyCode.E };
			}
			throw new ArgumentException("Input Axis " + axis + " is not setup.");
		}
		static float Axis(string axis, HashSet<KeyCode> state) {
			KeyCode[] k = Keys(axis);
			if (k.Length == 1) return state.Contains(k[0]) ? 1 : 0;
			return (state.Contains(k[1]) || state.Contains(k[3]) ? 1 : 0) - (state.Contains(k[0]) || state.Contains(k[2]) ? 1 : 0);
		}
		static bool Held(string axis, HashSet<KeyCode> state) { foreach (KeyCode k in Keys(axis)) if (state.Contains(k)) return true; return false; }
		/// <summary>
		/// Returns exactly -1, 0 or 1 at once, with opposite keys cancelling each other; Unity's
		/// GetAxis eases toward that value by sensitivity and gravity, and only GetAxisRaw jumps
		/// like this.
		/// </summary>
		public static float GetAxis(string axis) { return Axis(axis, keys); }
		public static bool GetButton(string button) { return Held(button, keys); }
		public static bool GetButtonDown(string button) { return Held(button, keys) && !Held(button, lastKeys); }
		public static bool GetButtonUp(string button) { return !Held(button, keys) && Held(button, lastKeys); }

		/// <summary>
		/// Only a single touch is ever reported here, while Unity can report several touches at
		/// once.
		/// </summary>
		public static int touchCount { get { return touching ? 1 : 0; } }
		public static Touch GetTouch(int index) {
			if (!touching || index != 0) throw new ArgumentException("Index out of bounds.");
			return touch;
		}

		internal static void EndFrame() {
			lastKeys = new HashSet<KeyCode>(keys);
			Array.Copy(buttons, lastButtons, 3);
			if (touching) {
				if (touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Moved) touch.phase = TouchPhase.Stationary;
				else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) touching = false;
			}
		}

		internal static void Release() {
			keys.Clear(); lastKeys.Clear();
			buttons = new bool[3]; lastButtons = new bool[3];
			touching = false;
			m_MousePosition = Vector3.zero;
		}
	}
}
