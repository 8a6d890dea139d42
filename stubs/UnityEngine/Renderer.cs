// Stand-in for Unity's Renderer, Material and Texture: no picture, only the state the scripts set.
namespace UnityEngine
{
	public class Texture : Object { }

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Material() { }
		public Material(Material source) { name = source.name; color = source.color; mainTexture = source.mainTexture; }
	}

	public class Renderer : Component
	{
		Material[] shared = new Material[0];
		bool instanced;
		public bool enabled = true;

		public Material[] sharedMaterials { get { return shared; } set { shared = value ?? new Material[0]; instanced = false; } }

		// as in Unity, reading materials gives this renderer its own copies
		public Material[] materials
		{
			get
			{
				if (!instanced)
				{
					Material[] own = new Material[shared.Length];
					for (int i = 0; i < own.Length; i++) own[i] = new Material(shared[i]);
					shared = own;
					instanced = true;
				}
				return shared;
			}
			set { shared = value ?? new Material[0]; instanced = true; }
		}
		public Material material
		{
			get { return materials.Length > 0 ? materials[0] : null; }
			set { materials = new[] { value }; }
		}

		internal override void OnCopied(Component original) { instanced = false; }
	}
}
