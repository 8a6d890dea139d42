// Stand-in for the Wii U SDK's Unity bindings: the console's settings are only stored.
namespace UnityEngine
{
	public static class WiiUCore
	{
		public static bool homeMenuEnabled = true;
	}
}
