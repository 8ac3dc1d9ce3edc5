/*
 * Plays Unity Ads rewarded videos for three callers and reports the outcome back to them. Each
 * Show method stores the calling object in showobj, then either shows the "rewardedVideo"
 * placement with a result callback or, when no video is ready, reports failure at once. The
 * callback maps Finished, Skipped and Failed to the success, skip and fail method of a component
 * on showobj: UITalk, eventManager or UIGameover.
 */
using UnityEngine;

using UnityEngine.Advertisements;

public class unityAdsManager : MonoBehaviour
{
	public GameObject showobj=null;
	
	// Use this for initialization
	void Awake ()
	{
		// Initializes the ads SDK once, when this object wakes, with the game ID string.
		Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID");
	}
	
	//再生ボタンでUnityAdsの動画再生
	public void ShowRewardedAd_Modify(GameObject callobj)
	{
		// The callbacks read showobj when they fire, so the result goes to the object stored by
		// the latest Show call.
		showobj=callobj;
		
		if (Advertisement.IsReady("rewardedVideo"))
		{
			var options = new ShowOptions { resultCallback = HandleShowResult_Modify };
			Advertisement.Show("rewardedVideo", options);
		}
		else
		{
			// When no video is ready, the caller gets its fail method at once, the same as a
			// Failed result.
			showobj.GetComponent<UITalk>().adfail_modify();
		}
	}
	
	// 動画終了後のコールバック
	private void HandleShowResult_Modify (ShowResult result)
	{
		// There is no default branch, so any other ShowResult value reaches no caller method.
		switch (result)
		{
		//動画視聴完了
		case ShowResult.Finished:
			showobj.GetComponent<UITalk>().adsuccess_modify();
			break;
		//広告スキップ
		case ShowResult.Skipped:
			showobj.GetComponent<UITalk>().adskip_modify();
			break;
		//広告の取得失敗
		case ShowResult.Failed:
			showobj.GetComponent<UITalk>().adfail_modify();
			break;
		}
	}
	
	//再生ボタンでUnityAdsの動画再生
	public void ShowRewardedAd_Chestbox(GameObject callobj)
	{
		showobj=callobj;
		
		if (Advertisement.IsReady("rewardedVideo"))
		{
			var options = new ShowOptions { resultCallback = HandleShowResult_Chestbox };
			Advertisement.Show("rewardedVideo", options);
		}
		else
		{
			showobj.GetComponent<eventManager>().adfail_chest();
		}
	}
	
	// 動画終了後のコールバック
	private void HandleShowResult_Chestbox (ShowResult result)
	{
		switch (result)
		{
		//動画視聴完了
		case ShowResult.Finished:
			showobj.GetComponent<eventManager>().adsuccess_chest();
			break;
		//広告スキップ
		case ShowResult.Skipped:
			showobj.GetComponent<eventManager>().adskip_chest();
			break;
		//広告の取得失敗
		case ShowResult.Failed:
			showobj.GetComponent<eventManager>().adfail_chest();
			break;
		}
	}
	
	public void ShowRewardedAd_Gameover(GameObject callobj)
	{
		showobj=callobj;
		
		if (Advertisement.IsReady("rewardedVideo"))
		{
			var options = new ShowOptions { resultCallback = HandleShowResult_Gameover };
			Advertisement.Show("rewardedVideo", options);
		}
		else
		{
			showobj.GetComponent<UIGameover>().adfail_gameover();
		}
	}
	
	// 動画終了後のコールバック
	private void HandleShowResult_Gameover (ShowResult result)
	{
		switch (result)
		{
		//動画視聴完了
		case ShowResult.Finished:
			showobj.GetComponent<UIGameover>().adsuccess_gameover();
			break;
		//広告スキップ
		case ShowResult.Skipped:
			showobj.GetComponent<UIGameover>().adskip_gameover();
			break;
		//広告の取得失敗
		case ShowResult.Failed:
			showobj.GetComponent<UIGameover>().adfail_gameover();
			break;
		}
	}
}
