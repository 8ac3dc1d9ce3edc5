// Stands in for UnityEngine.Application: settings from Driver, the platform of this machine.
using System;

namespace UnityEngine
{
	public static class Application
	{
		public static int targetFrameRate { get; set; } = -1;
		public static SystemLanguage systemLanguage { get { return Driver.language; } }
		public static NetworkReachability internetReachability
		{
			get { return Driver.offline ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; }
		}
		public static RuntimePlatform platform
		{
			get { return OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer; }
		}

		/// <summary>
		/// Only logs the address; Unity opens it in the system's browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
	}
}
