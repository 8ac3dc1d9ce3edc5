// Stands in for UnityEngine.SceneManagement.SceneManager: the scene changes at the end of the frame.
namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { Engine.pendingScene = sceneName; }
	}
}
