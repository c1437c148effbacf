// Stand-in for the Unity engine: the camera, renderers, meshes and the other scene parts the
// scripts touch. It draws nothing.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float aspect = 1080f / 1920f;

		public static Camera main
		{
			get { return Object.FindObjectOfType<Camera>(); }
		}
	}

	public class Material : Object
	{
	}

	public class Renderer : Component
	{
		public Bounds bounds;
		public Material material;
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Mesh : Object
	{
		public Vector3[] vertices;
		public int[] triangles;
		public Vector2[] uv;
	}

	public class MeshFilter : Component
	{
		public Mesh mesh = new Mesh();
	}

	public static class Shader
	{
		public static void WarmupAllShaders()
		{
		}
	}

	public class ParticleSystem : Component
	{
		public float time;

		public void Play()
		{
		}
	}

	public class BoxCollider : Component
	{
		public Vector3 size;
		public Vector3 center;
	}

	public class ScriptableObject : Object
	{
	}

	public class TextAsset : Object
	{
		public string text;
	}
}
