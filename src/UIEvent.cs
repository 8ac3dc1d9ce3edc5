/*
 * Displays a list of event messages one at a time, advancing on each call to next. After the last
 * message it either fades in a white curtain that loads the Ending scene or restarts the dungeon
 * and removes itself. init must run before Start, because Start autosaves and shows the first
 * entry.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIEvent : MonoBehaviour{

	private string mode;
	private int showno;
	private List<string> infotext;

	[SerializeField] private Text info;


	// Use this for initialization
	void Start () {
		gameManager.saveAuto("DUNGEON");//途中経過保存

		showText();
	}

	public void init(string mode, List<string> text){
		this.mode = mode;
		showno = 0;
		infotext = text;
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	private void showText(){
		info.text = infotext[showno];
	}

	public void next(){
		showno++;
		// showno is already incremented here, so a three-entry list shows indices 0, 1 and 2, and
		// the fourth call ends the event.
		if(showno < infotext.Count){
			showText();
		}else{
			if(mode == "ENDING"){
				GameObject curtain = Instantiate(Resources.Load<GameObject>("Prefab/System/Curtain"));
				curtain.GetComponent<curtainManager>().init(gameObject, "actionEnding", string.Empty, Color.white, 1f);
			}else{
				gameManager.mainManager.GetComponent<dungeonManager>().startDungeon(false);
				gameManager.deleteUI(gameObject);
			}
		}
	}

	private void actionEnding(){
		SceneManager.LoadScene("Ending");
	}


}
