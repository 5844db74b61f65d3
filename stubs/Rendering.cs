// Plain stand-in for the Unity engine: Material, Renderer, an orthographic Camera looking along +z,
// Screen and ParticleEmitter. Nothing is drawn; the scripts read and write these values.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		public Color color = Color.white;

		public Material() { }

		public Material(Material source)
		{
			name = source.name;
			color = source.color;
		}
	}

	/// <summary>Each renderer holds its own copies of the materials given to it.</summary>
	public class Renderer : Component
	{
		public bool enabled = true;
		private Material[] owned = { new Material() };

		public Material material
		{
			get { return owned[0]; }
			set { owned = new Material[] { new Material(value) }; }
		}

		public Material[] materials
		{
			get { return (Material[])owned.Clone(); }
			set { owned = Array.ConvertAll(value, m => new Material(m)); }
		}

		internal override void cloned() { materials = owned; }
	}

	public class Camera : Component
	{
		public float orthographicSize = 5f;

		public static Camera[] allCameras
		{
			get
			{
				List<Camera> cameras = new List<Camera>();
				foreach (GameObject go in Engine.objects)
				{
					if (go.live) cameras.AddRange(go.GetComponents<Camera>());
				}
				return cameras.ToArray();
			}
		}

		public static Camera main { get { return Array.Find(allCameras, c => c.gameObject.tag == "MainCamera"); } }

		/// <summary>z of the screen point is the distance in front of the camera.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			float halfWidth = orthographicSize * Screen.width / Screen.height;
			return new Vector3(c.x + (p.x / Screen.width * 2f - 1f) * halfWidth, c.y + (p.y / Screen.height * 2f - 1f) * orthographicSize, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			float halfWidth = orthographicSize * Screen.width / Screen.height;
			return new Vector3(((p.x - c.x) / halfWidth + 1f) * Screen.width / 2f, ((p.y - c.y) / orthographicSize + 1f) * Screen.height / 2f, p.z - c.z);
		}

		public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0f)), Vector3.forward); }
	}

	public static class Screen
	{
		public static int width = 960;
		public static int height = 640;
	}

	public class ParticleEmitter : Component
	{
		public int emitted;

		public void Emit() { emitted++; }
	}
}
