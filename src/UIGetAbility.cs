/*
 * Lists every ability the hero holds at level one or above. Abilities come from the database in
 * list order. The first held ability fills the template slot and later ones fill clones under the
 * same parent, each showing stars and one caption and text line per level. back reopens the status
 * UI and removes this screen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIGetAbility : MonoBehaviour{

	[SerializeField] private GameObject baseslot;

	private List<AbilityData> abilitydata;
	
	// Use this for initialization
	void Start () {

		abilitydata = dataManager.getAbilityDB(99, -99);

		showItem();

	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void back(){
		soundManager.playSE("cancel");
        gameManager.setUI(gameManager.mainManager.GetComponent<dungeonManager>().UIStatus, null);
		gameManager.deleteUI(gameObject);
	}


	//データ表示
	private void showItem(){
		int count = 0;
		//リストに記載されているID順にスロットを開いていく
		for(int i = 0; i < abilitydata.Count; i++){
			int abilitynum = 0;
			// TryGetValue leaves 0 when the ID is absent, so abilities the hero lacks are skipped.
			gameManager.playData.getHeroData().abilitydata.TryGetValue(abilitydata[i].getID(), out abilitynum);
			if(abilitynum > 0){
				GameObject slot = null;
				if(count == 0){
					slot = baseslot;
				}else{
					slot = Instantiate(baseslot);
					// Clones are named after the database index i, so slot numbers can have gaps.
					slot.name = "Slot" + i;
					slot.transform.SetParent(baseslot.transform.parent);
					slot.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
				}

				//データベースから内容を取得
				slot.transform.Find("Name").GetComponent<Text>().text = abilitydata[i].getName();
				slot.transform.Find("icon").GetComponent<Image>().sprite = abilitydata[i].getIcon();
				slot.transform.Find("Star").GetComponent<Text>().text = string.Empty;
				// All five lines are cleared first, so a level below five leaves the remaining Cap
				// and Text lines blank.
				for(int j = 0; j < 5; j++){
					slot.transform.Find("Cap" + j).GetComponent<Text>().text = string.Empty;
					slot.transform.Find("Text" + j).GetComponent<Text>().text = string.Empty;
				}

				// Level 3, for example, gives "★★★" and fills Cap0 to Cap2 and Text0 to Text2.
				for(int j = 0; j < abilitynum; j++){
					slot.transform.Find("Star").GetComponent<Text>().text += "★";
					slot.transform.Find("Cap" + j).GetComponent<Text>().text = "<" + abilitydata[i].getNameskill(j, true) + ">";
					slot.transform.Find("Cap" + j).GetComponent<Text>().color = abilitydata[i].getNameColor(j);
					slot.transform.Find("Text" + j).GetComponent<Text>().text = abilitydata[i].getInfo(j);
				}

				count ++;
			}
		}

		//ひとつも表示できなかった場合
		if(count == 0){
			// With nothing to show, the template is removed so no empty slot remains.
			Destroy(baseslot);
		}


	}

}
