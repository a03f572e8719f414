// Stand-in for the Unity 4 engine API (UnityEngine): no renderer. Cameras do only the projection
// maths on a 1024x768 screen; renderers, materials, meshes, textures and projectors keep their
// values; Render and Blit draw nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>The enabled camera tagged MainCamera; with none at all a blank scene gets a placeholder one.</summary>
		public static Camera main
		{
			get
			{
				bool any = false;
				foreach (Component c in Engine.LiveComponents())
				{
					Camera cam = c as Camera;
					if (cam == null || cam.gameObject.mAsset || cam.tag != "MainCamera") continue;
					any = true;
					if (cam.IsLive) return cam;
				}
				if (any || !Engine.SceneIsBlank) return null;
				// Unity answers null when no camera is tagged MainCamera; this placeholder is made
				// only while the scene is blank.
				GameObject go = new GameObject("Main Camera", true, false);
				go.tag = "MainCamera";
				return go.AddComponent<Camera>();
			}
		}

		public void Render() { }

		float HalfHeightAt(float z) { return orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float hh = HalfHeightAt(l.z);
			if (Mathf.Abs(hh) < 1E-09f) hh = 1E-09f;
			float w = Screen.width * 0.5f, h = Screen.height * 0.5f;
			return new Vector3(w + l.x / (hh * aspect) * w, h + l.y / hh * h, l.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float hh = HalfHeightAt(position.z);
			float w = Screen.width * 0.5f, h = Screen.height * 0.5f;
			Vector3 l = new Vector3((position.x - w) / w * hh * aspect, (position.y - h) / h * hh, position.z);
			return transform.position + transform.rotation * l;
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			if (orthographic) return new Ray(near, transform.forward);
			return new Ray(near, near - transform.position);
		}
	}

	/// <summary>A data asset; a blank one (from Resources) holds its fields' initial values.</summary>
	public class ScriptableObject : Object { }

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> sShaders = new Dictionary<string, Shader>();

		public static Shader Find(string name)
		{
			Shader s;
			// Any name gives a shader, made on the first request and cached, whereas Unity's
			// Shader.Find returns null for a shader it doesn't have.
			if (!sShaders.TryGetValue(name, out s)) sShaders[name] = s = new Shader { name = name };
			return s;
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, float> mFloats = new Dictionary<string, float>();
		readonly Dictionary<string, Color> mColors = new Dictionary<string, Color>();

		public Shader shader;
		public Texture mainTexture;

		public Material(Shader shader) { this.shader = shader; mName = shader != null ? shader.name : "Material"; }
		public Material(Material source) : this(source.shader)
		{
			mainTexture = source.mainTexture;
			foreach (KeyValuePair<string, float> kv in source.mFloats) mFloats[kv.Key] = kv.Value;
			foreach (KeyValuePair<string, Color> kv in source.mColors) mColors[kv.Key] = kv.Value;
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

		public void SetFloat(string name, float value) { mFloats[name] = value; }
		public void SetColor(string name, Color value) { mColors[name] = value; }
		public Color GetColor(string name) { Color v; return mColors.TryGetValue(name, out v) ? v : Color.white; }
	}

	public class Texture : Object { }

	public class Texture2D : Texture { }

	public sealed class RenderTexture : Texture { }

	/// <summary>A blank mesh has no vertices and no extent.</summary>
	public sealed class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];

		public Bounds bounds
		{
			get
			{
				if (vertices.Length == 0) return new Bounds();
				Bounds b = new Bounds(vertices[0], Vector3.zero);
				foreach (Vector3 v in vertices) b.Encapsulate(v);
				return b;
			}
		}
	}

	public static class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest, Material mat) { }
	}

	public class Renderer : Component
	{
		bool mEnabled = true;
		Material mMaterial;

		public bool enabled { get { return mEnabled; } set { mEnabled = value; } }

		/// <summary>This renderer's own material, made on first use.</summary>
		public Material material
		{
			get { if (mMaterial == null) mMaterial = new Material((Shader)null); return mMaterial; }
			set { mMaterial = value; }
		}

		internal override void OnCloned(Component src)
		{
			Renderer s = (Renderer)src;
			if (s.mMaterial != null) mMaterial = new Material(s.mMaterial);
		}
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;

		/// <summary>Copies the current pose into the mesh; a blank renderer has no mesh to copy.</summary>
		public void BakeMesh(Mesh mesh)
		{
			// The vertices are copied as stored in sharedMesh, with no bones or blend shapes
			// applied, whereas Unity bakes the skinned pose.
			mesh.vertices = sharedMesh != null ? (Vector3[])sharedMesh.vertices.Clone() : new Vector3[0];
		}
	}

	public class Projector : Behaviour
	{
		public float nearClipPlane = 0.1f;
		public float farClipPlane = 100f;
		public float orthoGraphicSize = 10f;
	}
}
