// Stands in for UnityEngine.Time: simulated time; a frame is 1/30 s.
namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get { return 1f / 30f; } }
	}
}
