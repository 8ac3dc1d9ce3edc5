// Stands in for UnityEngine.Debug: lines go to Driver.Log (and the console when Driver.echo is on).
namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Driver.Add(message == null ? "Null" : message.ToString()); }
		public static void LogWarning(object message) { Log(message); }
		public static void LogError(object message) { Log(message); }
	}
}
