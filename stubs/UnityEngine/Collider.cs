// Stand-in for Unity's Collider base: the collision stand-in's shapes derive from it.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool isTrigger;
		public bool enabled = true;
	}
}
