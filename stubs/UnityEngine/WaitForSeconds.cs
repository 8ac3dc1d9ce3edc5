// Stands in for UnityEngine.WaitForSeconds: a coroutine waits this much simulated time.
namespace UnityEngine
{
	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
