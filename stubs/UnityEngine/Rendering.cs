// Stand-in for UnityEngine's rendering types (Renderer, MeshRenderer, TrailRenderer, Material, Texture, Camera): they only keep state; nothing is drawn.
using System;
using System.Collections.Generic;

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
		public float time { get; set; } = 5f;
		public float startWidth { get; set; } = 1f;
		public float endWidth { get; set; } = 1f;
	}

	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();

		public Material() { }

		public Material(Material source)
		{
			name = source.name;
			mainTexture = source.mainTexture;
			foreach (KeyValuePair<string, Color> kv in source.m_Colors) m_Colors[kv.Key] = kv.Value;
		}

		public Texture mainTexture { get; set; }

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public void SetColor(string propertyName, Color color) { m_Colors[propertyName] = color; }

		public Color GetColor(string propertyName)
		{
			Color c;
			return m_Colors.TryGetValue(propertyName, out c) ? c : Color.white;
		}
	}

	public class Camera : Behaviour
	{
		// Screen and world coordinates are the same here.
		public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
	}
}
