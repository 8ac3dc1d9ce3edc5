// Stands in for UnityEngine's enums NetworkReachability, RuntimePlatform and SystemLanguage.
namespace UnityEngine
{
	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork = 2 }

	public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	public enum SystemLanguage { English = 10, Japanese = 22 }
}
