/*
 * Shows the tutorial topics for a mode as a list of slots named "Slot" plus their index. Touching
 * a slot parses that index back out of the name, writes the entry's text into the Text given to
 * init, and closes the list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIHelp : MonoBehaviour{

	[SerializeField] private GameObject baseslot;
	[SerializeField] private List<GameObject> slotobj;

	private List<TutorialData> tutorialdata;
	private Text talktext;
	
	// Use this for initialization
	void Start () {
		
	}

	public void init(string mode, Text talktext){
		this.talktext = talktext;
		tutorialdata = dataManager.findTutorialDB(mode);

		slotobj = new List<GameObject>();
		showList();
	}

	// Update is called once per frame
	void Update () {
		
	}

	public void back(){
		soundManager.playSE("cancel");
		Destroy(gameObject);
	}

	//選択
	public void touchSlot(GameObject obj){
		// For example, "Slot3" becomes 3; this depends on the names assigned in showList.
		int num = int.Parse(obj.name.Replace("Slot", string.Empty));
		soundManager.playSE("click");
		talktext.text = tutorialdata[num].getText();
		Destroy(gameObject);
	}


	//一覧表示
	private void showList(){
		for(int i = 0; i < tutorialdata.Count; i++){
			GameObject slot = null;
			// The first entry reuses the template, which is renamed Slot0 and kept in slotobj like
			// the clones.
			if(i == 0){
				slot = baseslot;
			}else{
				slot = Instantiate(baseslot);
			}
			slotobj.Add(slot);
			slot.name = "Slot" + i;
			slot.transform.SetParent(baseslot.transform.parent);
			slot.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

			//データベースから内容を取得
			slot.transform.Find("Text").GetComponent<Text>().text = tutorialdata[i].getTitle();
		}


	}


}
