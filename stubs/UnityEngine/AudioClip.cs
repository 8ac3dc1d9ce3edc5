// Stands in for UnityEngine.AudioClip: a sound under Resources (no sound is played).
namespace UnityEngine
{
	public class AudioClip : Object
	{
	}
}
