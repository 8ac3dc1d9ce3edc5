// Stands in for UnityEngine.Screen: a fixed 360x640 portrait screen.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get { return 360; } }
		public static int height { get { return 640; } }
	}
}
