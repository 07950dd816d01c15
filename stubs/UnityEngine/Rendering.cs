// Stand-in for the Unity engine (part: renderers, sprites, text meshes, lines, particles, materials, cameras, screen).
using System.Collections.Generic;

namespace UnityEngine {

	public class Sprite : Object { }

	public class Material : Object {
		public Vector2 mainTextureScale = Vector2.one;
		internal Material() { }
		public Material(Material source) { mainTextureScale = source.mainTextureScale; }
	}

	public class Renderer : Component {
		public bool enabled = true;
		public string sortingLayerName = "Default";
		public int sortingOrder;
		[System.NonSerialized] Material m_Material;
		static List<string> layers = new List<string> { "Default" };
		// Sorting layer ids are given out in the order the names are first used ("Default" is 0).
		public int sortingLayerID {
			get { int i = layers.IndexOf(sortingLayerName); if (i < 0) { layers.Add(sortingLayerName); i = layers.Count - 1; } return i; }
			set { sortingLayerName = value >= 0 && value < layers.Count ? layers[value] : "Default"; }
		}
		public Material material { get { if (m_Material == null) m_Material = new Material(); return m_Material; } set { m_Material = value; } }
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class MeshRenderer : Renderer { }

	public class TextMesh : Component {
		public string text = "";
		public Color color = Color.white;
	}

	public class LineRenderer : Renderer {
		internal List<Vector3> positions = new List<Vector3>();
		public void SetVertexCount(int count) {
			while (positions.Count < count) positions.Add(Vector3.zero);
			if (positions.Count > count) positions.RemoveRange(count, positions.Count - count);
		}
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
	}

	public class ParticleSystem : Component {
		public Color startColor = Color.white;
	}

	public class ParticleSystemRenderer : Renderer { }

	public class Camera : Behaviour {
		public float orthographicSize = 5f;
		public Color backgroundColor = new Color(0.192f, 0.302f, 0.475f, 0);

		public static Camera main {
			get {
				foreach (Component c in Engine.components) {
					Camera cam = c as Camera;
					if (cam != null && !cam.destroyed && cam.enabled && cam.tag == "MainCamera" && cam.gameObject.activeInHierarchy && cam.gameObject.InScene) return cam;
				}
				return null;
			}
		}
		Vector2 Half { get { return new Vector2(orthographicSize * Screen.width / Screen.height, orthographicSize); } }

		/// <summary>
		/// In this stub the camera's rotation is ignored and every camera is treated as
		/// orthographic, unlike Unity, which applies the camera's full transform and its
		/// projection.
		/// </summary>
		public Vector3 ViewportToWorldPoint(Vector3 v) {
			Vector3 p = transform.position;
			Vector2 h = Half;
			return new Vector3(p.x + (v.x * 2 - 1) * h.x, p.y + (v.y * 2 - 1) * h.y, p.z + v.z);
		}
		Vector3 WorldToViewportPoint(Vector3 w) {
			Vector3 p = transform.position;
			Vector2 h = Half;
			return new Vector3(((w.x - p.x) / h.x + 1) / 2, ((w.y - p.y) / h.y + 1) / 2, w.z - p.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z)); }
		public Vector3 WorldToScreenPoint(Vector3 w) { Vector3 v = WorldToViewportPoint(w); return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z); }
		internal bool Sees(Vector3 w) { Vector3 v = WorldToViewportPoint(w); return v.x >= -0.001f && v.x <= 1.001f && v.y >= -0.001f && v.y <= 1.001f; }
	}

	public static class Screen {
		/// <summary>
		/// In this stub the screen is fixed at 1280 by 720, unlike Unity, where these give the size
		/// of the current screen or window.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}
}
