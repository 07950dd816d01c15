// Stand-in for the Unity engine (part: UnityEngine.UI and UnityEngine.Events).
using System.Collections.Generic;

namespace UnityEngine.Events {
	public delegate void UnityAction();

	[System.Serializable]
	public class UnityEvent {
		[System.NonSerialized] List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) { if (listeners == null) listeners = new List<UnityAction>(); listeners.Add(call); }
		/// <summary>
		/// Only calls added with AddListener run here, unlike Unity, which also runs listeners set
		/// in the editor.
		/// </summary>
		public void Invoke() { if (listeners != null) foreach (UnityAction a in listeners.ToArray()) a(); }
	}
}

namespace UnityEngine.UI {
	using UnityEngine.Events;

	public class Text : Behaviour {
		public string text = "";
	}

	public class Image : Behaviour {
		public Sprite sprite;
	}

	public class Button : Behaviour {
		[System.Serializable] public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}
}
