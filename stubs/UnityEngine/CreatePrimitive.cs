// Stand-in for the Unity engine's GameObject.CreatePrimitive: a unit cube with MeshFilter, MeshRenderer and BoxCollider
// (for every PrimitiveType).
namespace UnityEngine
{
	public sealed partial class GameObject
	{
		static Material defaultMaterial;

		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			GameObject go = new GameObject(type.ToString());
			go.AddComponent<MeshFilter>().mesh.name = type.ToString();
			go.AddComponent<MeshRenderer>().sharedMaterial = defaultMaterial ??= new Material("Standard") { name = "Default-Material" };
			go.AddComponent<BoxCollider>();
			return go;
		}
	}
}
