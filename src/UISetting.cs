using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The settings screen opened from the status screen: music and effect volume, button layout and
/// camera mode of systemData, saved on leaving. In debug mode it also opens the cheat panel.
/// </summary>
public class UISetting : MonoBehaviour{

	[SerializeField] private Text bgmtext;
	[SerializeField] private Text setext;
	[SerializeField] private Text buttontext;
	[SerializeField] private Text cameratext;
	[SerializeField] private GameObject buttoncheat;
	[SerializeField] private GameObject UICheat;

	void Start () {
		// Nothing else opens UICheat, so outside debug mode it cannot be reached.
		buttoncheat.SetActive(gameManager.debugmode);
		showSetting();
	}

	private void showSetting(){
		bgmtext.text = gameManager.systemData.bgm + "%";
		setext.text = gameManager.systemData.se + "%";
		buttontext.text = string.Empty + gameManager.systemData.buttontype;
		cameratext.text = string.Empty + gameManager.systemData.cameramode;
	}

	// Volumes go up in steps of 20 and wrap from 100 to 0; button types cycle 0..3 (UIPlayer) and
	// camera modes 0..2 (UIPlayer, UIGameover).
	public void bgm(){
		gameManager.systemData.bgm = (gameManager.systemData.bgm / 20 + 1) % 6 * 20;
		soundManager.volumeBGM(gameManager.systemData.bgm * 0.01f);
		soundManager.playSE("click");
		showSetting();
	}

	public void se(){
		gameManager.systemData.se = (gameManager.systemData.se / 20 + 1) % 6 * 20;
		soundManager.playSE("click");
		showSetting();
	}

	public void buttontype(){
		soundManager.playSE("click");
		gameManager.systemData.buttontype = (gameManager.systemData.buttontype + 1) % 4;
		showSetting();
	}

	public void cameramode(){
		soundManager.playSE("click");
		gameManager.systemData.cameramode = (gameManager.systemData.cameramode + 1) % 3;
		showSetting();
	}

	public void cheat(){
		soundManager.playSE("click");
		Instantiate(UICheat);
	}

	public void back(){
		soundManager.playSE("cancel");
		dataManager.SaveSystemdata();
		gameManager.setUI(gameManager.mainManager.GetComponent<dungeonManager>().UIStatus);
		gameManager.deleteUI(gameObject);
	}
}
