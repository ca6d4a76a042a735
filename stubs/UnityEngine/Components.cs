// A stand-in for the Unity engine, not Unity: cameras, lights, meshes, renderers, particles and sound,
// kept as plain fields. There is no renderer and no sound device.
using System;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public Color backgroundColor;
		public float farClipPlane = 1000;

		// The enabled camera tagged "MainCamera"
		public static Camera main { get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera"); } }
	}

	public enum LightType { Spot, Directional, Point }

	public class Light : Behaviour
	{
		public LightType type;
		public Color color = Color.white;
		public float intensity = 1;
	}

	public static class RenderSettings
	{
		public static float fogDensity;
		public static Color fogColor;
		public static Color ambientLight;
	}

	public class Material : Object { }

	public class Mesh : Object
	{
		public Vector3[] vertices;
		public Vector3[] normals;
		public Vector2[] uv;
		public int[] triangles;
		public Bounds bounds;

		public void RecalculateBounds()
		{
			Vector3 min = new Vector3(vertices.Min(v => v.x), vertices.Min(v => v.y), vertices.Min(v => v.z));
			Vector3 max = new Vector3(vertices.Max(v => v.x), vertices.Max(v => v.y), vertices.Max(v => v.z));
			bounds = new Bounds((min + max) * 0.5f, max - min);
		}
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material;
	}

	public class MeshRenderer : Renderer { }

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
	}

	public class AudioClip : Object { }

	public class AudioSource : Component
	{
		// No sound device: says which clip would play
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1)
		{
			Console.WriteLine("Sound: " + (clip ? clip.name : "none"));
		}
	}
}
