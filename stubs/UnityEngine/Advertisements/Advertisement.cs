// Stands in for legacy Unity Ads (UnityEngine.Advertisements): no ad network, so no ad is ready unless a test says so.
namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		public static bool testReady;
		public static ShowResult testResult = ShowResult.Failed;

		public static void Initialize(string gameId) { Debug.Log("Advertisement.Initialize " + gameId); }
		public static bool IsReady(string placementId) { return testReady; }

		public static void Show(string placementId, ShowOptions showOptions)
		{
			Debug.Log("Advertisement.Show " + placementId);
			if (showOptions != null && showOptions.resultCallback != null) showOptions.resultCallback(testReady ? testResult : ShowResult.Failed);
		}
	}
}
