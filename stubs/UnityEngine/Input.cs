// Stands in for UnityEngine.Input: a tap (Driver.Tap) is a left-button press for one frame.
namespace UnityEngine
{
	public static class Input
	{
		public static bool GetMouseButtonDown(int button) { return button == 0 && Engine.tapFrame == Engine.frame; }
	}
}
