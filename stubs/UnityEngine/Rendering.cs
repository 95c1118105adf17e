// Stand-in for the Unity engine's renderers, meshes and particle systems: nothing is drawn, state is kept.
namespace UnityEngine
{
	public class Renderer : Component
	{
		Material shared;
		public bool enabled { get; set; } = true;
		public Material sharedMaterial { get => shared; set => shared = value; }
		/// <summary>
		/// Holds at most one material, unlike Unity's renderer, which can carry several material
		/// slots.
		/// </summary>
		public Material[] sharedMaterials => shared == null ? new Material[0] : new[] { shared };
		// One instance per renderer, made on the first get (as Unity); a copied renderer makes its own.
		public Material material
		{
			get
			{
				if (shared == null || shared.owner != this)
				{
					Material source = shared ?? new Material("Standard") { name = "Default-Material" };
					shared = new Material(source) { name = source.name + " (Instance)", owner = this };
				}
				return shared;
			}
			set => shared = value;
		}
		public Bounds bounds => transform.UnitCubeBounds();
	}

	public class MeshRenderer : Renderer { }
	public class TrailRenderer : Renderer { }
	public class ParticleSystemRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		Color startColor, endColor;
		float startWidth, endWidth;
		Vector3[] positions = new Vector3[0];
		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
		public void SetVertexCount(int count) => System.Array.Resize(ref positions, count);
		public void SetPosition(int index, Vector3 position) => positions[index] = position;
	}

	public class MeshFilter : Component
	{
		Mesh m;
		/// <summary>
		/// Returns the one stored mesh and makes an empty one only when there is none. Unity's
		/// getter instead gives the filter its own copy of a shared mesh.
		/// </summary>
		public Mesh mesh => m ??= new Mesh();
		public Mesh sharedMesh => m;
	}

	public class Mesh : Object
	{
		public Color[] colors { get; set; } = new Color[0];
		// A plain record of the last combine: nothing is merged.
		internal CombineInstance[] combined;
		internal bool mergedSubMeshes, usedMatrices;
		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
		{
			combined = (CombineInstance[])combine.Clone();
			mergedSubMeshes = mergeSubMeshes;
			usedMatrices = useMatrices;
		}
	}

	public struct CombineInstance
	{
		public Mesh mesh { get; set; }
		public Matrix4x4 transform { get; set; }
	}

	public class ParticleSystem : Component
	{
		bool playing;
		public float startSize { get; set; } = 1;
		public float startSpeed { get; set; } = 5;
		public float startLifetime { get; set; } = 5;
		public float gravityModifier { get; set; }
		public float emissionRate { get; set; } = 10;
		public void Play() => playing = true;
		public void Stop() => playing = false;
	}
}
