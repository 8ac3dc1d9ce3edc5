/*
 * Runs the game-over screen. Each frame it shrinks a background image until it reaches a target
 * scale, then reveals the logo and one of two buttons, depending on whether enough minutes have
 * passed since the last ad-backed game over. Going home passes through a curtain whose callback,
 * actionmove, moves the dungeon, stands the hero up and destroys this screen. Watching an ad
 * stamps the time, shows an interstitial and then requests a rewarded video. A reward or a load
 * failure restores the evacuated bag and autosaves, a skip does not, and all three outcomes then
 * go home.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class UIGameover : MonoBehaviour{

	[SerializeField] private GameObject backimage;
	[SerializeField] private GameObject logo;
	[SerializeField] private GameObject button1;
	[SerializeField] private GameObject button2;
	[SerializeField] private RectTransform imagepos;
	[SerializeField] private Text text;

	private bool isend;
	private float size;
	private float speed;
	private bool ismovie;
	
	// Use this for initialization
	void Start () {
		soundManager.playBGM("Gameover");


		isend = false;
        size = 4f;
        speed = 1f;
        // Camera mode 2 uses a larger final scale and a slower shrink, and lifts the logo to y =
        // 50.
        if(gameManager.systemData.cameramode == 2){
        	size = 7f;
        	speed = 0.6f;
        	//logo位置を調整
        	Vector2 posa = imagepos.anchoredPosition;
        	posa.y = 50f;
        	imagepos.anchoredPosition = posa;
        }

		//広告再生可能かチェック
		System.TimeSpan sa = System.DateTime.Now - gameManager.playData.lastgameover;
		// Whole minutes elapsed, with seconds dropped: 1 day, 2 hours and 5 minutes gives (24 + 2)
		// * 60 + 5 = 1565, which is compared with moviewait.
		int minute = (sa.Days * 24 + sa.Hours) * 60 + sa.Minutes;
		if(minute >= gameManager.moviewait){
			ismovie = true;
			text.text = dataManager.findLocalText("gameover0") + dataManager.findLocalText("gameover1");
		}else{
			ismovie = false;
			text.text = dataManager.findLocalText("gameover0");
		}

	}
	
	// Update is called once per frame
	void Update () {
		//ロゴ画像を縮小
		Vector3 sizea = backimage.GetComponent<RectTransform>().localScale;
		// The step is 10 * deltaTime * speed, about 0.167 per frame at 60 fps with speed 1; isend
		// stops the shrink once the target is reached.
		if(sizea.x > size && !isend){
			float num = 10f * Time.deltaTime * speed;
			sizea.x -= num;
			sizea.y -= num;
			// Clamping to the target stops overshoot and makes the check below succeed on the
			// final step.
			if(sizea.x < size){
				sizea.x = size;
				sizea.y = size;
			}
			backimage.GetComponent<RectTransform>().localScale = sizea;
			if(sizea.x <= size){
				isend = true;
				logo.SetActive(true);
				if(ismovie){
					button1.SetActive(false);
					button2.SetActive(true);
				}else{
					button1.SetActive(true);
					button2.SetActive(false);
				}
			}
		}
	}

	public void gohome(){
		soundManager.playSE("click");
		// When the ad is on offer, declining it must be confirmed; the dialog's yes callback is
		// actiongohome.
		if(ismovie){//見ない
			GameObject dialog = Instantiate(Resources.Load<GameObject>("Prefab/System/UIDialog"));
			dialog.GetComponent<UIDialog>().init("YESNO", string.Empty, dataManager.findLocalText("moviecomment3"), gameObject, "actiongohome", string.Empty, null, true);
		}else{
			actiongohome();
		}
	}

	//拠点へ移動
	private void actiongohome(){
		GameObject curtain = Instantiate(Resources.Load<GameObject>("Prefab/System/Curtain"));
		curtain.GetComponent<curtainManager>().init(gameObject, "actionmove", "Going home ...", Color.black, 1f);
	}


	public void setmovie(){
		soundManager.playSE("click");
		GameObject dialog = Instantiate(Resources.Load<GameObject>("Prefab/System/UIDialog"));
		dialog.GetComponent<UIDialog>().init("YESNO", string.Empty, dataManager.findLocalText("moviecomment2"), gameObject, "startmovie", string.Empty, null, true);
	}

	//movie再生
	private void startmovie(){
		// The stamp is written before the ad plays, so the offer is withheld for moviewait minutes
		// whatever the ad's outcome.
		gameManager.playData.lastgameover = System.DateTime.Now;

		// Hiding both buttons keeps a second request from starting while the ads run.
		button1.SetActive(false);
		button2.SetActive(false);

		gameManager.mainManager.GetComponent<admobInterstitialManager>().interstitialShow("GAMEOVER", gameObject);

		StartCoroutine(showad());
	}


	/// <summary>
	/// Half a second after requesting the ad, the rewarded video is asked for; its result decides
	/// whether the evacuated bag comes home.
	/// </summary>
	private IEnumerator showad(){
		yield return new WaitForSeconds(0.5f);

		gameManager.mainManager.GetComponent<unityAdsManager>().ShowRewardedAd_Gameover(gameObject);
	}


	//報酬可能
	public void adsuccess_gameover(){
		// The bag is replaced by the dungeon manager's evacuation bag and saved before the curtain
		// starts.
		gameManager.playData.bagitemdata = gameManager.mainManager.GetComponent<dungeonManager>().evacuationbag;
		gameManager.saveAuto("DUNGEON");

		GameObject curtainobj = Instantiate(Resources.Load<GameObject>("Prefab/System/Curtain"));
		curtainobj.GetComponent<curtainManager>().init(gameObject, "actionmove", "Going home ...", Color.black, 1f);
	}

	//スキップされた場合
	public void adskip_gameover(){
		// A skipped video leaves the bag as it is; the dialog has no callback, and the curtain
		// starts at the same time.
		soundManager.playSE("error");
		GameObject uiobj = Instantiate(Resources.Load<GameObject>("Prefab/System/UIDialog"));
		uiobj.GetComponent<UIDialog>().init("OKONLY", string.Empty, dataManager.findLocalText("errormovie0"), null, string.Empty, string.Empty, null, true);


		GameObject curtainobj = Instantiate(Resources.Load<GameObject>("Prefab/System/Curtain"));
		curtainobj.GetComponent<curtainManager>().init(gameObject, "actionmove", "Going home ...", Color.black, 1f);
	}

	// 読み込みエラーが発生したとき
	public void adfail_gameover(){
		// A load failure restores the bag just like a successful reward.
		gameManager.playData.bagitemdata = gameManager.mainManager.GetComponent<dungeonManager>().evacuationbag;
		gameManager.saveAuto("DUNGEON");

		soundManager.playSE("error");
		GameObject uiobj = Instantiate(Resources.Load<GameObject>("Prefab/System/UIDialog"));
		uiobj.GetComponent<UIDialog>().init("OKONLY", string.Empty, dataManager.findLocalText("errormovie2"), null, string.Empty, string.Empty, null, true);


		GameObject curtainobj = Instantiate(Resources.Load<GameObject>("Prefab/System/Curtain"));
		curtainobj.GetComponent<curtainManager>().init(gameObject, "actionmove", "Going home ...", Color.black, 1f);
	}


	//拠点移動
	private void actionmove(){
		// The curtains are initialised with this method's name.
		gameManager.mainManager.GetComponent<dungeonManager>().moveDungeon(true);
		gameManager.playData.getHeroData().getLink3DObj().GetComponent<ObjControler>().standupCharObj();
		Destroy(gameObject);
	}


}
