using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lists the skills the hero has learned. Tapping one selects it, and a shortcut button puts the
/// selected skill in that slot of the hero's skill[], which UIPlayer's shortcut buttons use.
/// </summary>
public class UISkill : MonoBehaviour{

	[SerializeField] private GameObject baseslot;
	[SerializeField] private GameObject[] shortcut;

	private List<GameObject> slotobj;
	private List<string> skilldata;
	private CharData chardata;
	private int selectno;

	// "SELECT" (UIEquipment.skill) is the only mode.
	public void init(string mode){
		chardata = gameManager.playData.getHeroData();
		skilldata = chardata.getSkill();
		slotobj = new List<GameObject>();
		for(int i = 0; i < skilldata.Count; i++){
			// The template is entry 0 and keeps its name "Slot0"; clones are "Slot" + i beside it.
			GameObject slot = baseslot;
			if(i > 0){
				slot = Instantiate(baseslot);
				slot.name = "Slot" + i;
				slot.transform.SetParent(baseslot.transform.parent);
				slot.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
			}
			SkillData data = dataManager.findSkillDB(skilldata[i]);
			slot.transform.Find("icon").GetComponent<Image>().sprite = data.getIcon();
			slot.transform.Find("Name").GetComponent<Text>().text = data.getName();
			slotobj.Add(slot);
		}
		selectno = 0;
		showSelect();
	}

	public void back(){
		soundManager.playSE("cancel");
		gameManager.setUI(gameManager.mainManager.GetComponent<dungeonManager>().UIStatus);
		gameManager.deleteUI(gameObject);
	}

	public void touchSlot(GameObject obj){
		soundManager.playSE("click");
		selectno = int.Parse(obj.name.Replace("Slot", string.Empty));
		showSelect();
	}

	// A skill sits in one shortcut slot at most, so it leaves any other slot first.
	public void set(int no){
		soundManager.playSE("equip");
		for(int i = 0; i < chardata.skill.Length; i++){
			if(chardata.skill[i] == skilldata[selectno]){
				chardata.skill[i] = string.Empty;
			}
		}
		chardata.skill[no] = skilldata[selectno];
		showSelect();
	}

	private void showSelect(){
		for(int i = 0; i < slotobj.Count; i++){
			if(i == selectno){
				slotobj[i].transform.Find("back").GetComponent<Image>().color = new Color(1, 1, 1, 0.5f);
			}else{
				slotobj[i].transform.Find("back").GetComponent<Image>().color = new Color(0, 0, 0, 0);
			}
		}
		for(int i = 0; i < shortcut.Length; i++){
			if(chardata.skill[i] == string.Empty){
				shortcut[i].transform.Find("Image").GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/backclear");
				shortcut[i].transform.Find("Text").GetComponent<Text>().text = string.Empty;
			}else{
				SkillData data = dataManager.findSkillDB(chardata.skill[i]);
				shortcut[i].transform.Find("Image").GetComponent<Image>().sprite = data.getIcon();
				shortcut[i].transform.Find("Text").GetComponent<Text>().text = data.getName();
			}
		}
	}
}
