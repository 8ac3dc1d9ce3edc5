// Stands in for UnityEngine.AudioSource: Play logs "play NAME"; there is no sound, so nothing is ever playing.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;

		public bool isPlaying { get { return false; } }
		public void Play() { Debug.Log("play " + (clip == null ? "(none)" : clip.name)); }
		public void Stop() { }
	}
}
