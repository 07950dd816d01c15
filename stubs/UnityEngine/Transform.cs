// Stand-in for the Unity engine (part: Transform; rotation does not move children).
using System.Collections.Generic;

namespace UnityEngine {

	public class Transform : Component {
		internal Vector3 m_LocalPosition;
		internal Quaternion m_LocalRotation = Quaternion.identity;
		internal Vector3 m_LocalScale = Vector3.one;
		internal Transform m_Parent;
		internal List<Transform> m_Children = new List<Transform>();

		internal Transform() { }

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
		public Vector3 lossyScale { get { Vector3 p, s; World(out p, out s); return s; } }

		internal void World(out Vector3 pos, out Vector3 scale) {
			if ((object)m_Parent == null) { pos = m_LocalPosition; scale = m_LocalScale; return; }
			Vector3 pp, ps;
			m_Parent.World(out pp, out ps);
			pos = new Vector3(pp.x + ps.x * m_LocalPosition.x, pp.y + ps.y * m_LocalPosition.y, pp.z + ps.z * m_LocalPosition.z);
			scale = new Vector3(ps.x * m_LocalScale.x, ps.y * m_LocalScale.y, ps.z * m_LocalScale.z);
		}

		public Vector3 position {
			get { Vector3 p, s; World(out p, out s); return p; }
			set {
				if (m_Parent == null) { m_LocalPosition = value; return; }
				Vector3 pp, s;
				m_Parent.World(out pp, out s);
				Vector3 d = value - pp;
				m_LocalPosition = new Vector3(Div(d.x, s.x), Div(d.y, s.y), Div(d.z, s.z));
			}
		}
		static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

		public Quaternion rotation {
			get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
			set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return m_LocalRotation.eulerAngles; } set { m_LocalRotation = Quaternion.Euler(value); } }

		public Transform parent {
			get { return m_Parent; }
			set {
				Transform p = value != null && value.destroyed ? null : value;
				Vector3 pos = position, scale = lossyScale;
				Quaternion rot = rotation;
				if (m_Parent != null) m_Parent.m_Children.Remove(this);
				m_Parent = p;
				if (p != null) p.m_Children.Add(this);
				position = pos;
				rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				m_LocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
		}
		public int childCount { get { return m_Children.Count; } }
		public Transform GetChild(int index) { return m_Children[index]; }

		/// <summary>
		/// Moves in world space here, while Unity's Translate with no Space argument moves along
		/// the transform's own local axes.
		/// </summary>
		public void Translate(Vector3 v) { position += v; }
	}
}
