using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The blacksmith's modifications for the item chosen in UIItem's MODIFY list, with their gem cost.
/// Tapping a row selects it, tapping it again (or the modify button) buys it: a new modification
/// at level 1, or one level more on the item.
/// </summary>
public class UIModify : MonoBehaviour{

	[SerializeField] private GameObject baseslot;
	[SerializeField] private Text itemname;
	[SerializeField] private Text gem;

	private ItemData item;
	private List<ModifyData> modifydata;
	private List<GameObject> slotobj;
	private int selectno;

	// item is the bag's own entry (getModifyItemData), so the change stays on the hero's item.
	public void init(ItemData item){
		this.item = item;
		modifydata = dataManager.getModifyDB(item.getCatgory1());
		slotobj = new List<GameObject>();
		for(int i = 0; i < modifydata.Count; i++){
			GameObject slot = baseslot;
			if(i > 0){
				slot = Instantiate(baseslot);
				slot.name = "Slot" + i;
				slot.transform.SetParent(baseslot.transform.parent);
				slot.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
			}
			slot.transform.Find("Gem").GetComponent<Text>().text = string.Empty + modifydata[i].gem;
			slotobj.Add(slot);
		}
		selectno = 0;
		showList();
	}

	private void showList(){
		itemname.text = item.getName();
		gem.text = string.Empty + gameManager.playData.gem;
		for(int i = 0; i < slotobj.Count; i++){
			// The level shown is the one the item would get.
			int level = 1;
			foreach(Modifing m in item.getModifyAll()){
				if(m.id == modifydata[i].id){
					level = m.level + 1;
				}
			}
			slotobj[i].transform.Find("Name").GetComponent<Text>().text = modifydata[i].getName() + "Lv" + level;
			if(i == selectno){
				slotobj[i].transform.Find("back").GetComponent<Image>().color = new Color(1, 1, 1, 0.5f);
			}else{
				slotobj[i].transform.Find("back").GetComponent<Image>().color = new Color(0, 0, 0, 0);
			}
		}
	}

	public void touchSlot(GameObject obj){
		int no = int.Parse(obj.name.Replace("Slot", string.Empty));
		if(selectno != no){
			soundManager.playSE("click");
			selectno = no;
			showList();
		}else{
			modify();
		}
	}

	public void modify(){
		ModifyData data = modifydata[selectno];
		if(gameManager.playData.gem < data.gem){
			soundManager.playSE("error");
			GameObject dialog = Instantiate(Resources.Load<GameObject>("Prefab/System/UIDialog"));
			dialog.GetComponent<UIDialog>().init("OKONLY", string.Empty, dataManager.findLocalText("shortgem"), null, string.Empty, string.Empty, null, true);
			return;
		}
		soundManager.playSE("levelup");
		gameManager.playData.gem -= data.gem;
		Modifing modifing = item.getModifyAll().Find(m => m.id == data.id);
		if(modifing == null){
			modifing = new Modifing();
			modifing.id = data.id;
			item.getModifyAll().Add(modifing);
		}
		modifing.level ++;
		showList();
	}

	// Back to the blacksmith's item list.
	public void back(){
		soundManager.playSE("cancel");
		GameObject obj = gameManager.setUI(gameManager.mainManager.GetComponent<dungeonManager>().UIItem);
		obj.GetComponent<UIItem>().init("MODIFY");
		gameManager.deleteUI(gameObject);
	}
}
