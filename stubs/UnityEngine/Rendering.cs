// Stand-in for UnityEngine's rendering types (Renderer, MeshRenderer, TrailRenderer, Material, Texture, Camera): they only keep state; nothing is drawn.
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		bool m_Enabled = true;
		Material m_SharedMaterial;
		[NonSerialized] Material m_Instance;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		// As in Unity, the first access gives this renderer its own copy of the shared material.
		public Material material
		{
			get
			{
				if (m_Instance == null)
				{
					m_Instance = m_SharedMaterial == null ? new Material() : new Material(m_SharedMaterial);
					m_SharedMaterial = m_Instance;
				}
				return m_Instance;
			}
			set { m_SharedMaterial = value; m_Instance = value; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class TrailRenderer : Renderer
	{
		public float time { get; set; }
		public float startWidth { get; set; }
		public float endWidth { get; set; }
	}

	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public class Material : Object
	{
		public Material() { }

		public Material(Material source)
		{
			name = source.name;
			mainTexture = source.mainTexture;
		}

		public Texture mainTexture { get; set; }

		// Nothing reads colours here.
		public void SetColor(string propertyName, Color color) { }
	}

	public class Camera : Behaviour
	{
		// Screen and world coordinates are the same here.
		public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
	}
}
