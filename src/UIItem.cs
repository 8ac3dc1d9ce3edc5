/*
 * Runs one item list screen that serves shop buying and selling, a peddler, the item menu with
 * bulk dumping, the equipment slots, the bank's deposit and withdrawal, the blacksmith and chest
 * looting, all chosen by the mode string given to init. init takes its source list from
 * gameManager.playData, dataManager or the caller and turns on that mode's buttons. showList fills
 * the slot objects by index, while showSelect and showInfo redraw the cursor, the check marks and
 * the detail panel. Taps come in through touchSlot, which moves the cursor, toggles a checked
 * index in selectlost, or runs the mode's action on a second tap. Actions set list entries to null
 * instead of removing them, so slot indices stay matched to itemdata, and adjustCursor then moves
 * the cursor onto an entry that is still there.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIItem : MonoBehaviour {

	/// <summary>
	/// Slot objects matched by index to itemdata. The first one is the template that showList
	/// clones when the list outgrows the slots, and every slot's name must be "Slot" followed by
	/// its index, because touchSlot parses the index back out of the name.
	/// </summary>
	[SerializeField]
	private List<GameObject> slotobj;
	[SerializeField]
	private GameObject infoobj;
	/// <summary>
	/// These two stat panels inside the detail panel are shown or hidden together by showInfo; they
	/// are hidden only for category 5 items.
	/// </summary>
	[SerializeField]
	private GameObject infoatobj;
	[SerializeField]
	private GameObject infodfobj;
	/// <summary>
	/// Action buttons. init switches on the ones its mode needs, and dumpmode and back swap the use
	/// and dump-mode buttons for the dump button and back again.
	/// </summary>
	[SerializeField]
	private GameObject buttonbuy;
	[SerializeField]
	private GameObject buttonsell;
	[SerializeField]
	private GameObject buttonuse;
	[SerializeField]
	private GameObject buttonmodify;
	[SerializeField]
	private GameObject buttondump;
	[SerializeField]
	private GameObject buttondumpmode;
	[SerializeField]
	private GameObject buttonarm;
	[SerializeField]
	private GameObject buttondisarm;
	[SerializeField]
	private GameObject buttondeposit;
	[SerializeField]
	private GameObject buttondraw;
	[SerializeField]
	private GameObject buttonget;
	[SerializeField]
	private GameObject buttonsort;
	/// <summary>
	/// Bag counter shown as "count / max"; showInfo rewrites it on every refresh.
	/// </summary>
	[SerializeField]
	private GameObject numinfo;
	/// <summary>
	/// Rows for an item's modification entries. showInfo fills them from index 0, up to at most
	/// seven, and clears and hides the rows from modifys.Count onward.
	/// </summary>
	[SerializeField]
	private GameObject[] modifyinfo;
	/// <summary>
	/// Chooses every behaviour in this class. For equipment modes the last character is the slot
	/// digit, so "EQUIP2" means equipment slot 2 and only one digit is ever read.
	/// </summary>
	private string mode;
	/// <summary>
	/// The hero, read once in init; stat percentages and sale prices are computed against it.
	/// </summary>
	private CharData herodata;
	/// <summary>
	/// Entries are set to null after they are sold, dumped, deposited, drawn or taken, so the
	/// remaining indices keep matching their slots and the indices stored in selectlost.
	/// </summary>
	private List<ItemData> itemdata;
	/// <summary>
	/// Cycled through 0, 1 and 2 by info().
	/// </summary>
	private int infomode;
	/// <summary>
	/// Cursor index into both itemdata and slotobj. showInfo reads itemdata[selectno] directly, so
	/// it must stay inside the list.
	/// </summary>
	[SerializeField]
	private int selectno; //カーソル
	/// <summary>
	/// Bag ID string returned by addBagItemData for the last item bought or taken. buyitemarm looks
	/// it up again when the player chooses to equip the purchase.
	/// </summary>
	private string buyitembagno;
	private ItemData modifyitem;
	/// <summary>
	/// Indices into itemdata checked for a batch action (sell, dump, deposit, draw). setLost
	/// toggles them and each batch action resets the list afterwards.
	/// </summary>
	private List<int> selectlost;

	// Use this for initialization
	void Start () {
		
	}

	/// <summary>
	/// Loads the list for a mode. It returns false, after asking gameManager.deleteUI to remove
	/// this object, when the list is null or empty; on a fresh object a mode that matches no branch
	/// also ends there, because itemdata is still null. The inventory modes list getItemData(-1),
	/// and equipment modes list getItemData for their slot digit. On success it resets the
	/// selection and the cursor and draws everything.
	/// </summary>
	public bool init(string mode, string shopmode = "", List<ItemData> chestdata = null){

		this.mode = mode;
		herodata = gameManager.playData.getHeroData();

		if(mode == "BUY"){
			itemdata = dataManager.getShopItem();
			buttonbuy.SetActive(true);
		}
		if(mode == "PEDDLER0"){
			itemdata = gameManager.playData.peddleritemdata;
			buttonbuy.SetActive(true);
		}
		if(mode == "SELL" || mode == "SELLPEDDLER0"){
			itemdata = gameManager.playData.getItemData(-1);
			buttonsell.SetActive(true);
			numinfo.SetActive(true);
		}
		if(mode == "USEMENU"){
			itemdata = gameManager.playData.getItemData(-1);
			buttonuse.SetActive(true);
			buttondumpmode.SetActive(true);
			numinfo.SetActive(true);
		}
		if(mode.IndexOf("EQUIP") > -1){
			// The final character must be a digit or int.Parse throws. For example, "EQUIP3"
			// parses as 3 and lists getItemData(3).
			int equipkind = int.Parse(mode.Substring(mode.Length - 1,1));
			itemdata = gameManager.playData.getItemData(equipkind);
			buttonarm.SetActive(true);
			buttondisarm.SetActive(true);
		}
		if(mode == "INITEM"){
			itemdata = gameManager.playData.getItemData(-1);
			buttondeposit.SetActive(true);
			numinfo.SetActive(true);
		}
		if(mode == "OUTITEM"){
			itemdata = gameManager.playData.getDepositItemData();
			buttondraw.SetActive(true);
		}
		if(mode == "MODIFY"){
			itemdata = gameManager.playData.getModifyItemData();
			buttonmodify.SetActive(true);
			buttonuse.SetActive(false);
			modifyitem = null;
		}
		if(mode == "CHEST"){
			itemdata = chestdata;
			buttonget.SetActive(true);
		}
		//0件の場合はメニューに戻る
		if(itemdata == null || itemdata.Count == 0){
			gameManager.deleteUI(this.gameObject);
			return false;
		}

		//初期化
		selectlost = new List<int>();
		infomode = 0;
		selectno = 0;
		showList();
		return true;
	}

	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Leaves the list for the screen its mode came from. The checks run in sequence and are not
	/// exclusive, so their order matters: DUMP is checked after USEMENU and rewrites mode to
	/// USEMENU, so backing out of dump mode only returns to the normal item menu and does not also
	/// close it. When issound is false, as the batch actions pass it once the list empties, no
	/// cancel sound plays and CHEST closes at once, with no dialog.
	/// </summary>
	public void back(bool issound = true){
		if(issound){
			soundManager.playSE("cancel");
		}
		//商店モードなら入口に戻る
		if(mode == "BUY" || mode == "SELL"){
			GameObject inst = gameManager.setUI(gameManager.mainManager.GetComponent<dungeonManager>().UITalk, null);
			inst.GetComponent<UITalk>().init("SHOP", string.Empty, string.Empty, null, null, string.Empty);
			GameObject.Destroy(this.gameObject);
		}
		//商店モードなら入口に戻る(PEDDLER:行商人)
		if(mode == "PEDDLER0" || mode == "SELLPEDDLER0"){
			GameObject inst = gameManager.setUI(gameManager.mainManager.GetComponent<dungeonManager>().UITalk, null);
			inst.GetComponent<UITalk>().init("PEDDLER0", string.Empty, string.Empty, null, null, string.Empty);
			GameObject.Destroy(this.gameObject);
		}
		//修正モードなら入口に戻る
		if(mode == "MODIFY"){
			GameObject inst = gameManager.setUI(gameManager.mainManager.GetComponent<dungeonManager>().UITalk, null);
			inst.GetComponent<UITalk>().init("BLACKSMITH", string.Empty, string.Empty, null, null, string.Empty);
			GameObject.Destroy(this.gameObject);
		}
		//アイテムメニューならメニューに戻る
		if(mode == "USEMENU"){
			gameManager.setUI(gameManager.mainManager.GetComponent<dungeonManager>().UIPlayer,null);
			gameManager.deleteUI(this.gameObject);
			GameObject.Destroy(this.gameObject);
		}
		//全捨てモードならアイテムメニューに戻る
		if(mode == "DUMP"){
			// Only the buttons and the checks are reset; the list itself and the cursor stay as
			// they are.
			mode = "USEMENU";
			buttonuse.SetActive(true);
			buttondumpmode.SetActive(true);
			buttondump.SetActive(false);
			selectlost = new List<int>();
		}
		//イベントならシステムに戻る
		if(mode == "EVENTITEM"){
			gameManager.setUI(gameManager.mainManager.GetComponent<dungeonManager>().UISetting,null);
			gameManager.deleteUI(this.gameObject);
			GameObject.Destroy(this.gameObject);
		}
		//装備ならステータスに戻る
		if(mode.IndexOf("EQUIP") > -1){
			gameManager.setUI(gameManager.mainManager.GetComponent<dungeonManager>().UIStatus,null);
			GameObject.Destroy(this.gameObject);
		}
		//預かりならTalk(入口)に戻る
		if(mode == "INITEM" || mode == "OUTITEM"){
			GameObject inst = gameManager.setUI(gameManager.mainManager.GetComponent<dungeonManager>().UITalk, null);
			inst.GetComponent<UITalk>().init("BANK", string.Empty, string.Empty, null, null, string.Empty);
			GameObject.Destroy(this.gameObject);
		}
		//宝箱ならアイテムメニューに戻る
		if(mode == "CHEST"){
			// With sound, closing a chest is refused while any untaken entry has category 99. Null
			// entries are skipped because taken items were set to null. Otherwise a YES/NO dialog
			// asks for confirmation, and isevent is cleared as soon as that dialog opens, before
			// it is answered.
			if(issound){
				//イベントアイテムは捨てられない
				bool iseventitem = false;
				for(int i = 0; i < itemdata.Count; i ++){
					if(itemdata[i] != null){
						if(itemdata[i].getCatgory1() == 99){
							iseventitem = true;
						}
					}
				}
				//捨てられないときの処理
				if(iseventitem){
					soundManager.playSE("error");
					GameObject inst2 = Instantiate(Resources.Load<GameObject>("Prefab/System/UIDialog"));
					inst2.GetComponent<UIDialog>().init("OKONLY",string.Empty,dataManager.findLocalText("cantdumpeventitem"),null,string.Empty,string.Empty,null,true);
					return;
				} else {
					GameObject inst2 = Instantiate(Resources.Load<GameObject>("Prefab/System/UIDialog"));
					// backChest is handed over by its name as a string, so the string must change
					// whenever that method is renamed.
					inst2.GetComponent<UIDialog>().init("YESNO",string.Empty,dataManager.findLocalText("checkclosechest"),this.gameObject,"backChest",string.Empty,null,true);
					gameManager.mainManager.GetComponent<dungeonManager>().isevent = 0;
				}
			}else{
				gameManager.setUI(gameManager.mainManager.GetComponent<dungeonManager>().UIPlayer,null);
				gameManager.mainManager.GetComponent<dungeonManager>().isevent = 0;
				GameObject.Destroy(this.gameObject);
			}
		}
	}

	/// <summary>
	/// Target of the YES answer from the chest dialog. isevent was already cleared in back, so this
	/// only switches to the player UI and destroys the list.
	/// </summary>
	private void backChest(){
		//アイテムメニューに戻る
		gameManager.setUI(gameManager.mainManager.GetComponent<dungeonManager>().UIPlayer,null);
		GameObject.Destroy(this.gameObject);
	}

	/// <summary>
	/// Handles a tap on a slot. The index comes from the object's name, so "Slot7" gives 7. In the
	/// multi-select modes every tap moves the cursor and toggles that index's check. In the other
	/// modes the first tap on a slot only moves the cursor, and a second tap on the same slot runs
	/// the mode's action.
	/// </summary>
	public void touchSlot(GameObject obj){
		//選択
		int no = int.Parse(obj.name.Replace("Slot",string.Empty));
		//売却、廃棄、預かりステートでは選択と同時にチェックを切り替え
		if(mode == "SELL" || mode == "SELLPEDDLER0" || mode == "DUMP" || mode == "INITEM" || mode == "OUTITEM"){
			soundManager.playSE("click");
			selectno = no;
			setLost(selectno);
			// setLost returns early without redrawing when it refuses an item, so this call is
			// still needed to show the moved cursor.
			showSelect();
		}else{
			if(selectno != no){
				soundManager.playSE("click");
				selectno = no;
				showSelect();
			} else {
				//購入
				if(mode == "BUY" || mode == "BUYOLIGO"){
					buy();
				}
				//上記のモードで選択位置と同じにした場合
				if(mode == "SELL" || mode == "SELLPEDDLER0" || mode == "INITEM" || mode == "OUTITEM"){
					setLost(selectno);
				}
				if(mode == "USEMENU" || mode == "OLIGO"){
					use();
				}
				//装備
				if(mode.IndexOf("EQUIP") > -1){
					arm();
				}
				//鍛錬
				if(mode == "MODIFY"){
					modify();
				}
				//宝箱
				if(mode == "CHEST"){	
					get();
				}
			}
		}
	}

	/// <summary>
	/// Toggles index no in selectlost. Unchecking always succeeds. Checking is refused with an
	/// error dialog in SELL, SELLPEDDLER0, DUMP and INITEM when the item is equipped, and in the
	/// sell and dump modes when its category is 99; OUTITEM skips both checks. For example, with
	/// selectlost [2,5], no 5 is found at position 1 and removed, leaving [2]; no 3 is then
	/// appended, giving [2,3].
	/// </summary>
	private void setLost(int no){
		//削除対象のセットor解除
		//イベントアイテムは売れない
		bool isAdd = false;
		int deleteno = -1;
		for(int i = 0; i < selectlost.Count; i ++){
			if(no == selectlost[i]){
				isAdd = true;
				deleteno = i;
			}
		}
		if(!isAdd){
			if(mode == "SELL" || mode == "SELLPEDDLER0" || mode == "DUMP" || mode == "INITEM"){
				ItemData work = itemdata[no];
				if(gameManager.playData.getIsEquiping(work.getBagID())){
					soundManager.playSE("error");
					GameObject inst2 = Instantiate(Resources.Load<GameObject>("Prefab/System/UIDialog"));
					if(mode == "SELL" || mode == "SELLPEDDLER0"){
						inst2.GetComponent<UIDialog>().init("OKONLY",string.Empty,dataManager.findLocalText("cantsell_equip"),null,string.Empty,string.Empty,null,true);
					}
					if(mode == "INITEM"){
						inst2.GetComponent<UIDialog>().init("OKONLY",string.Empty,dataManager.findLocalText("cantdeposit_equip"),null,string.Empty,string.Empty,null,true);
					}
					if(mode == "DUMP"){
						inst2.GetComponent<UIDialog>().init("OKONLY",string.Empty,dataManager.findLocalText("cantdump_equip"),null,string.Empty,string.Empty,null,true);
					}
					return;
				} else {
					if(mode == "SELL" || mode == "SELLPEDDLER0" || mode == "DUMP"){
						if(work.getCatgory1() == 99){
							soundManager.playSE("error");
							GameObject inst2 = Instantiate(Resources.Load<GameObject>("Prefab/System/UIDialog"));
							if(mode == "SELL" || mode == "SELLPEDDLER0"){
								inst2.GetComponent<UIDialog>().init("OKONLY",string.Empty,dataManager.findLocalText("cantsell_event"),null,string.Empty,string.Empty,null,true);
							}
							if(mode == "DUMP"){
								inst2.GetComponent<UIDialog>().init("OKONLY",string.Empty,dataManager.findLocalText("cantdumpeventitem"),null,string.Empty,string.Empty,null,true);
							}
							return;
						}
					}
				}

			}
		}
			//選択アイテムの追加・削除
			soundManager.playSE("click");
			// isAdd is true when the index was already present, so the toggle removes it; because
			// of this check an index is never stored twice.
			if(isAdd){
				selectlost.RemoveAt(deleteno);
			} else {
				selectlost.Add(no);
			}
			showSelect();
	}

	/// <summary>
	/// Fills one slot per itemdata entry: the icon and its quality background, the equipped marker,
	/// the name and its outline colour, attack or defence figures by category, a price in shop
	/// modes, and the weight. Slots past the end of the list are hidden first. Entries are read
	/// with no null check, so this expects a list with no null entries, as it is right after init.
	/// </summary>
	private void showList(){

		for(int i = 0; i < slotobj.Count; i ++){
			slotobj[i].SetActive(i < itemdata.Count);
		}
		//List表示
		for(int i = 0; i < itemdata.Count; i ++){
			GameObject work;
			// Slot objects are reused by index. When the list is longer than the existing slots,
			// slotobj[0] is cloned, named "Slot" + index so touchSlot can parse the index back,
			// and parented beside the original. Slots are never destroyed; those past the list
			// are hidden above.
			if(slotobj.Count > i){
				work = slotobj[i];
			} else {
				work = Instantiate(slotobj[0]);
				slotobj.Add(work);
				work.name = "Slot" + i;
				work.transform.SetParent(slotobj[0].transform.parent);
				work.GetComponent<RectTransform>().localScale = new Vector3(1.0f,1.0f,1.0f);
			}
			ItemData data = itemdata[i];
			
			//アイコン
			Sprite iconimg = data.getIcon();
			if(iconimg != null){
				work.transform.Find("Icon/ItemIcon").GetComponent<Image>().sprite = iconimg;
			}
			// Quality 0 makes the icon background fully transparent. Any other quality is used as
			// an index into gameManager.color_qualityback, so it must lie inside that array.
			if(data.quality == 0){
				work.transform.Find("Icon").GetComponent<Image>().color = new Color(1.0f,1.0f,1.0f,0.0f);
			} else {
				work.transform.Find("Icon").GetComponent<Image>().color = gameManager.color_qualityback[data.quality];
			}
			//装備中か
			bool isEquiping = false;
			// In these modes the bag lookup is skipped and the equipped marker always stays off.
			if(mode != "BUY" && mode != "PEDDLER0" && mode != "BUYOLIGO" && mode != "PEDDLINGBUY" && mode != "OUTITEM" && mode != "EVENTITEM" && mode != "CHEST"){
				isEquiping = gameManager.playData.getIsEquiping(data.getBagID());
			}
			if(isEquiping){
				work.transform.Find("Icon/Equip").gameObject.SetActive(true);			
			} else {
				work.transform.Find("Icon/Equip").gameObject.SetActive(false);			
				
			}

			//名前
			work.transform.Find("Name").GetComponent<Text>().text = data.getName();
			Color namecolor = data.getNameColor();
			if(namecolor == Color.black){
				Outline[] outlines = work.transform.Find("Name").GetComponents<Outline>();
				// The name outline needs at least two Outline components; index 1 takes the name
				// colour, and a black name has none.
				outlines[1].effectColor = new Color(0,0,0,0);
			} else {
				Outline[] outlines = work.transform.Find("Name").GetComponents<Outline>();
				outlines[1].effectColor = namecolor;
			}
				

			//攻撃力か防御力
			if(data.getCatgory1() == 0 || data.getCatgory1() == 1){
				for(int j = 0; j < 3; j ++){
					work.transform.Find("ATCapa/CapaCap" + j + "/Capa").GetComponent<Text>().text = string.Empty;
				}
				work.transform.Find("ATCapa/CapaCap0/Capa").GetComponent<Text>().text = string.Empty + data.getStrAtk(herodata) + "%";
				work.transform.Find("ATCapa/CapaCap1/Capa").GetComponent<Text>().text = string.Empty + data.getIntAtk(herodata) + "%";	
				work.transform.Find("ATCapa/CapaCap2/Capa").GetComponent<Text>().text = string.Empty + data.getDexAtk(herodata) + "%";
				work.transform.Find("ATCapa").gameObject.SetActive(true);
				work.transform.Find("DFCapa").gameObject.SetActive(false);
			} else if(data.getCatgory1() == 2 || data.getCatgory1() == 3){
				// All five caps are blanked first, because a reused slot may still show text from
				// whatever item it held before.
				for(int k = 0; k < 5; k ++){
					work.transform.Find("DFCapa/CapaCap" + k).GetComponent<Text>().text = string.Empty;
					work.transform.Find("DFCapa/CapaCap" + k + "/Capa").GetComponent<Text>().text = string.Empty;
				}
				// Only nonzero defence stats are shown, packed from the first cap upward; all 5
				// can be nonzero.
				string[] capwork = new string[5];
				string[] capareswork = new string[5];
				Color[] capacolor = new Color[5];
				// For example, if only Mt and Cn are nonzero, j ends at 2: CapaCap0 shows Mt,
				// CapaCap1 shows Cn, and caps 2 to 4 stay blank.
				int j = 0;
				if(data.getGu(herodata) != 0){
					capwork[j] = dataManager.findLocalText("itemgu");
					capareswork[j] = string.Empty + data.getGu(herodata) + "%";
					capacolor[j] = gameManager.color_item3;
					j ++;
				}
				if(data.getMt(herodata) != 0){
					capwork[j] = dataManager.findLocalText("itemmt");
					capareswork[j] = string.Empty + data.getMt(herodata) + "%";
					capacolor[j] = gameManager.color_item3;
					j ++;
				}
				if(data.getAv(herodata) != 0){
					capwork[j] = dataManager.findLocalText("itemav");
					capareswork[j] = string.Empty + data.getAv(herodata) + "%";
					capacolor[j] = gameManager.color_item3;
					j ++;
				}
				if(data.getEn(herodata) != 0){
					capwork[j] = dataManager.findLocalText("itemen");
					capareswork[j] = string.Empty + data.getEn(herodata) + "%";
					capacolor[j] = gameManager.color_item3;
					j ++;
				}
				if(data.getCn(herodata) != 0){
					capwork[j] = dataManager.findLocalText("itemcn");
					capareswork[j] = string.Empty + data.getCn(herodata) + "%";
					capacolor[j] = gameManager.color_item3;
					j ++;
				}
				for(int k = 0; k < j; k ++){
					work.transform.Find("DFCapa/CapaCap" + k).GetComponent<Text>().text = capwork[k];
					work.transform.Find("DFCapa/CapaCap" + k + "/Capa").GetComponent<Text>().text = capareswork[k];
					work.transform.Find("DFCapa/CapaCap" + k).GetComponent<Text>().color = capacolor[k];			
				}
				work.transform.Find("ATCapa").gameObject.SetActive(false);
				work.transform.Find("DFCapa").gameObject.SetActive(true);
			} else {
				work.transform.Find("ATCapa").gameObject.SetActive(false);
				work.transform.Find("DFCapa").gameObject.SetActive(false);
			}
				

			//値段
			if(mode == "BUY" || mode == "PEDDLER0"){
				work.transform.Find("Gold").gameObject.SetActive(true);
				work.transform.Find("Gold/Gold").GetComponent<Text>().text = string.Empty + data.getPrice();
			} else if(mode == "SELL" || mode == "SELLPEDDLER0"){
				work.transform.Find("Gold").gameObject.SetActive(true);
				work.transform.Find("Gold/Gold").GetComponent<Text>().text = string.Empty + data.getSell(herodata);
			} else {
				work.transform.Find("Gold").gameObject.SetActive(false);
			}
			work.transform.Find("Wgt/Wgt").GetComponent<Text>().text = string.Empty + data.getWeight();
		}
		showSelect();
		showInfo();
	}
	/// <summary>
	/// Redraws the detail panel for the cursor entry, then the bag counter. A null entry hides the
	/// panel. Items of category below 5 are compared with the hero's equipped item in the same
	/// slot: each stat gets ▲ in color_item1 when the candidate is higher and ▼ in color_item3 when
	/// it is lower. For example, an equipped attack of 12 against a candidate of 15 shows ▲.
	/// </summary>
	private void showInfo(){
		ItemData data = itemdata[selectno];
		if(data != null){
			infoobj.SetActive(true);
			//比較用データ
			ItemData[] equipdata = new ItemData[5];
			int equipAtk = 0;
			for(int i = 0; i < equipdata.Length; i ++){
				equipdata[i] = herodata.getEquipItem(i);
			}
			ItemData equipcheck = null;
			// Categories 5 and above have no equipped counterpart, so equipcheck stays null and no
			// arrows appear.
			if(data.getCatgory1() <5){
				equipcheck = equipdata[data.getCatgory1()];
				if(equipcheck != null){
					equipAtk = equipcheck.getAtkEquip(herodata);
				}
			}

			//アイコン
			Sprite iconimg = data.getIcon();
		if(iconimg != null){
			infoobj.transform.Find("Icon/ItemIcon").GetComponent<Image>().sprite = iconimg;
		}
			if(data.quality == 0){
				infoobj.transform.Find("Icon").GetComponent<Image>().color = new Color(1.0f,1.0f,1.0f,0.0f);
			} else {
				infoobj.transform.Find("Icon").GetComponent<Image>().color = gameManager.color_qualityback[data.quality];
			}
			//装備中か
			bool isEquiping = false;
			if(mode != "BUY" && mode != "PEDDLER0" && mode != "BUYOLIGO" && mode != "PEDDLINGBUY" && mode != "OUTITEM" && mode != "EVENTITEM" && mode != "CHEST"){
				isEquiping = gameManager.playData.getIsEquiping(data.getBagID());
			}
			if(isEquiping){
				
				infoobj.transform.Find("Icon/Equip").gameObject.SetActive(true);			
			} else {
				infoobj.transform.Find("Icon/Equip").gameObject.SetActive(false);			
				
			}


			//名前
			infoobj.transform.Find("Caption/Name").GetComponent<Text>().text = data.getName();
			Color namecolor = data.getNameColor();
			if(namecolor != Color.black){
				Outline[] outlines = infoobj.transform.Find("Caption/Name").GetComponents<Outline>();
				outlines[1].effectColor = namecolor;
			} else {
				Outline[] outlines = infoobj.transform.Find("Caption/Name").GetComponents<Outline>();
				outlines[1].effectColor = new Color(0,0,0,0);
			}

			//説明
			infoobj.transform.Find("Text").GetComponent<Text>().text = data.getInfo();

			//物理力/防御力
			infoobj.transform.Find("ATCapa/Capa1/Capa").GetComponent<Text>().text = string.Empty;
			int capacity = data.getAtkEquip(herodata);
			infoobj.transform.Find("ATCapa/Capa1/Capa").GetComponent<Text>().text = string.Empty + capacity;
				// Equal values, or nothing equipped in that slot, leave the arrow blank.
				if(equipcheck != null && equipAtk < capacity){
					infoobj.transform.Find("ATCapa/Capa1/Updown").GetComponent<Text>().text = "▲";
					infoobj.transform.Find("ATCapa/Capa1/Updown").GetComponent<Text>().color = gameManager.color_item1;			
				} else if(equipcheck != null && equipAtk > capacity){
					infoobj.transform.Find("ATCapa/Capa1/Updown").GetComponent<Text>().text = "▼";
					infoobj.transform.Find("ATCapa/Capa1/Updown").GetComponent<Text>().color = gameManager.color_item3;			
				} else {
					infoobj.transform.Find("ATCapa/Capa1/Updown").GetComponent<Text>().text = string.Empty;	
				}

			//属性1
			for(int i = 0; i < 3; i ++){
				infoobj.transform.Find("ATCapa/Capa2/CapaCap" + i + "/Capa").GetComponent<Text>().text = string.Empty;
			}
			infoobj.transform.Find("ATCapa/Capa2/CapaCap0/Capa").GetComponent<Text>().text = string.Empty + data.getStrAtk(herodata) + "%";
			infoobj.transform.Find("ATCapa/Capa2/CapaCap1/Capa").GetComponent<Text>().text = string.Empty + data.getIntAtk(herodata) + "%";	
			infoobj.transform.Find("ATCapa/Capa2/CapaCap2/Capa").GetComponent<Text>().text = string.Empty + data.getDexAtk(herodata) + "%";
			
			//属性2
			for(int i = 0; i < 5; i ++){
				infoobj.transform.Find("DFCapa/CapaCap" + i + "/Capa").GetComponent<Text>().text = string.Empty;
				infoobj.transform.Find("DFCapa/CapaCap" + i + "/Updown").GetComponent<Text>().text = string.Empty;
			}
			int j = 0;
			string[] capwork = new string[5];
			string[] capareswork = new string[5];
			Color[] capacolor = new Color[5];
			string[] capaupdownwork = new string[5];
			Color[] capaupdowncolor = new Color[5];
			
			capwork[j] = dataManager.findLocalText("itemgu");
			capareswork[j] = string.Empty + data.getGu(herodata) + "%";
			capacolor[j] = gameManager.color_item3;
			if(equipcheck != null && equipcheck.getGu(herodata) < data.getGu(herodata)){
				capaupdownwork[j] = "▲";
				capaupdowncolor[j] = gameManager.color_item1;			
			} else if(equipcheck != null && equipcheck.getGu(herodata) > data.getGu(herodata)){
				capaupdownwork[j] = "▼";
				capaupdowncolor[j] = gameManager.color_item3;			
			}
			j ++;
			capwork[j] = dataManager.findLocalText("itemmt");
			capareswork[j] = string.Empty + data.getMt(herodata) + "%";
			capacolor[j] = gameManager.color_item3;
			if(equipcheck != null && equipcheck.getMt(herodata) < data.getMt(herodata)){
				capaupdownwork[j] = "▲";
				capaupdowncolor[j] = gameManager.color_item1;			
			} else if(equipcheck != null && equipcheck.getMt(herodata) > data.getMt(herodata)){
				capaupdownwork[j] = "▼";
				capaupdowncolor[j] = gameManager.color_item3;			
			}
			j ++;
			capwork[j] = dataManager.findLocalText("itemav");
			capareswork[j] = string.Empty + data.getAv(herodata) + "%";
			capacolor[j] = gameManager.color_item3;
			if(equipcheck != null && equipcheck.getAv(herodata) < data.getAv(herodata)){
				capaupdownwork[j] = "▲";
				capaupdowncolor[j] = gameManager.color_item1;			
			} else if(equipcheck != null && equipcheck.getAv(herodata) > data.getAv(herodata)){
				capaupdownwork[j] = "▼";
				capaupdowncolor[j] = gameManager.color_item3;			
			}
			j ++;
			capwork[j] = dataManager.findLocalText("itemen");
			capareswork[j] = string.Empty + data.getEn(herodata) + "%";
			capacolor[j] = gameManager.color_item3;
			if(equipcheck != null && equipcheck.getEn(herodata) < data.getEn(herodata)){
				capaupdownwork[j] = "▲";
				capaupdowncolor[j] = gameManager.color_item1;			
			} else if(equipcheck != null && equipcheck.getEn(herodata) > data.getEn(herodata)){
				capaupdownwork[j] = "▼";
				capaupdowncolor[j] = gameManager.color_item3;			
			}
			j ++;
			capwork[j] = dataManager.findLocalText("itemcn");
			capareswork[j] = string.Empty + data.getCn(herodata) + "%";
			capacolor[j] = gameManager.color_item3;
			if(equipcheck != null && equipcheck.getCn(herodata) < data.getCn(herodata)){
				capaupdownwork[j] = "▲";
				capaupdowncolor[j] = gameManager.color_item1;			
			} else if(equipcheck != null && equipcheck.getCn(herodata) > data.getCn(herodata)){
				capaupdownwork[j] = "▼";
				capaupdowncolor[j] = gameManager.color_item3;			
			}
			j ++;
			for(int k = 0; k < j; k ++){
				infoobj.transform.Find("DFCapa/CapaCap" + k).GetComponent<Text>().text = capwork[k];
				infoobj.transform.Find("DFCapa/CapaCap" + k + "/Capa").GetComponent<Text>().text = capareswork[k];
				infoobj.transform.Find("DFCapa/CapaCap" + k).GetComponent<Text>().color = capacolor[k];			
				infoobj.transform.Find("DFCapa/CapaCap" + k + "/Updown").GetComponent<Text>().text = capaupdownwork[k];
				infoobj.transform.Find("DFCapa/CapaCap" + k + "/Updown").GetComponent<Text>().color = capaupdowncolor[k];			
			}

			//鍛錬情報
			List<Modifing> modifys = data.getModifyAll();
			int modifynum = 0;
			for(;modifynum < modifys.Count;modifynum ++){
				if(modifynum < 7){
					modifyinfo[modifynum].SetActive(true);
					modifyinfo[modifynum].transform.Find("Text").GetComponent<Text>().text = dataManager.findModifyDB(modifys[modifynum].id).getName() + "Lv" + modifys[modifynum].level;
				}
			}
			for(;modifynum < modifyinfo.Length;modifynum ++){
				modifyinfo[modifynum].transform.Find("Text").GetComponent<Text>().text = string.Empty;
				modifyinfo[modifynum].SetActive(false);
			}

			// Category 5 items hide both stat panels; everything else shows them.
			if(data.getCatgory1() == 5){
				infoatobj.SetActive(false);
				infodfobj.SetActive(false);
			} else {
				infoatobj.SetActive(true);
				infodfobj.SetActive(true);
			}
		} else {
			infoobj.SetActive(false);
		}
		//表示
		numinfo.transform.Find("Text").GetComponent<Text>().text = gameManager.playData.bagitemdata.Count + " / " + gameManager.playData.getBagItemMaxNum();
		// The counter turns red when the bag is over its limit, which bigbag or an item found in the
		// dungeon can cause.
		if(gameManager.playData.bagitemdata.Count > gameManager.playData.getBagItemMaxNum()){
			numinfo.transform.Find("Text").GetComponent<Text>().color = Color.red;
		} else {
			numinfo.transform.Find("Text").GetComponent<Text>().color = Color.white;
		}
	}

	/// <summary>
	/// Gives the cursor slot a half-transparent white background, clears the other backgrounds, and
	/// shows the Check mark on every slot whose index is in selectlost. It then refreshes the
	/// detail panel, so any change to the cursor or the selection should come through here to keep
	/// the panel in step.
	/// </summary>
	private void showSelect(){
		//色替え
		for(int i = 0; i < slotobj.Count; i ++){
			if(i == selectno){
				slotobj[i].transform.Find("back").GetComponent<Image>().color = new Color(1.0f,1.0f,1.0f,0.5f);
				
			} else {
				slotobj[i].transform.Find("back").GetComponent<Image>().color = new Color(0.0f,0.0f,0.0f,0.0f);
			}
			slotobj[i].transform.Find("Check").gameObject.SetActive(false);
			for(int j = 0; j < selectlost.Count; j ++){
				if(i == selectlost[j]){
					slotobj[i].transform.Find("Check").gameObject.SetActive(true);
				}
			}
		}
		showInfo();
	}

	/// <summary>
	/// Uses the cursor item and ends the player's turn. Each refusal plays an error, usually with a
	/// dialog, and leaves the list open: overweight, a null entry, an item that needs equipping but
	/// is not the item in its slot, no skill and no recipe, missing ingredients, or a nearby
	/// character of another team for a RETURN skill. An item with no skill but with non-empty
	/// compose entries is crafted instead.
	/// </summary>
	public void use(){
		if(selectno < 0){return;}
		// This local and the local itemdata further down hide the fields with the same names, so
		// the list field is reached as this.itemdata.
		CharData herodata = gameManager.playData.getHeroData();
		//荷物オーバーチェック
		if(herodata.isWeightover()){
			soundManager.playSE("error");
			GameObject inst = Instantiate(Resources.Load<GameObject>("Prefab/System/UIDialog"));
			inst.GetComponent<UIDialog>().init("OKONLY",string.Empty,dataManager.findLocalText("overweight"),null,string.Empty,string.Empty,null,true);
			return;
		}
		ItemData itemdata = this.itemdata[selectno];
		SkillData useskill = null;
		if(itemdata == null){
			soundManager.playSE("error");
			return;
		}
		//装備してないと使えない
		if(itemdata.getCatgory1() < 5 && itemdata.useequip == 1 && herodata.getEquipItem(itemdata.getCatgory1()) != itemdata){
			soundManager.playSE("error");
			GameObject inst = Instantiate(Resources.Load<GameObject>("Prefab/System/UIDialog"));
			inst.GetComponent<UIDialog>().init("OKONLY",string.Empty,dataManager.findLocalText("cantusenoequip"),null,string.Empty,string.Empty,null,true);
			return;
		}
		if(itemdata.getUseSkill() != string.Empty){
			useskill = dataManager.findSkillDB(itemdata.getUseSkill());
		}
		if(useskill == null){
			//ゴミアイテムなら合成
			int composenum = 0;
			for(int i = 0; i < itemdata.compose.Length; i ++){
				if (itemdata.compose[i] != string.Empty) {
					composenum ++;
				}
			}
			if(composenum > 0){
				//所持チェック
				List<ItemData> composeitem = new List<ItemData>();
				int composecheck = 0;
				for(int i = 0; i < itemdata.compose.Length; i ++){
					if(itemdata.compose[i] != string.Empty){
						for(int j = 0; j < gameManager.playData.bagitemdata.Count; j ++) {
							if(gameManager.playData.bagitemdata[j].getItemID() == itemdata.compose[i]){
								composecheck ++;
								composeitem.Add(gameManager.playData.bagitemdata[j]);
								break;
							}
						}
					}
				}
				if(composenum == composecheck){
					soundManager.playSE("equip");
					//素材を削除して完成品を追加
					ItemData compose = dataManager.findItemDB(itemdata.composeditem);
					compose.init(1,1);
					gameManager.playData.addBagItemData(compose);
					for(int i = 0; i < composeitem.Count; i ++){
						if(composeitem[i].getItemID() != "EVENT-OILJAR"){
							gameManager.playData.deleteItemData(composeitem[i]);
						}
					}
					//エアロポットならランプも点ける
					if(compose.getItemID() == "EVENT-LAMP1"){
						gameManager.playData.lamp = 50;
						gameManager.mainManager.GetComponent<dungeonManager>().setDarkness();
					}
					//完成通知
					if(compose.getItemID() != "EVENT-LAMP1"){
						soundManager.stopBGM();
						soundManager.playSE("getrare");
						GameObject inst = Instantiate(Resources.Load<GameObject>("Prefab/System/UIDialog"));
						inst.GetComponent<UIDialog>().init("ITEM",string.Empty,string.Empty,this.gameObject,string.Empty,string.Empty,compose,true);
					}
					//ターン経過
					gameManager.mainManager.GetComponent<dungeonManager>().isturn = true;
					gameManager.mainManager.GetComponent<dungeonManager>().startTurn();
					gameManager.setUI(gameManager.mainManager.GetComponent<dungeonManager>().UIPlayer,null);
					gameManager.deleteUI(this.gameObject);
					return;
				} else {
					soundManager.playSE("error");
					GameObject inst = Instantiate(Resources.Load<GameObject>("Prefab/System/UIDialog"));
					inst.GetComponent<UIDialog>().init("OKONLY",string.Empty,dataManager.findLocalText("cantuseitemonly"),null,string.Empty,string.Empty,null,true);
					return;
				}
			} else {
				soundManager.playSE("error");
				GameObject inst = Instantiate(Resources.Load<GameObject>("Prefab/System/UIDialog"));
				inst.GetComponent<UIDialog>().init("OKONLY",string.Empty,dataManager.findLocalText("cantuseitem"),null,string.Empty,string.Empty,null,true);
				return;
			}
		}
		//帰還ならワープ不可の場合は不可
		if(useskill.getSkillType(0) == "RETURN"){
			bool isEnemyNear = false;
			int x = herodata.getLocationX();
			int y = herodata.getLocationY();
			dungeonManager manager = gameManager.mainManager.GetComponent<dungeonManager>();
			for(int i = x - 2; i < x + 3; i ++){
				for(int j = y - 2; j < y + 3; j ++){
					CharData mapdata = manager.getMapChar(i,j);
					if(mapdata != null && mapdata.getTeamNo() != herodata.getTeamNo()){
						isEnemyNear = true;
					}
				}
			}
			if(isEnemyNear){
				soundManager.playSE("error");
				GameObject inst = Instantiate(Resources.Load<GameObject>("Prefab/System/UIDialog"));
				inst.GetComponent<UIDialog>().init("OKONLY",string.Empty,dataManager.findLocalText("cantreturn"),null,string.Empty,string.Empty,null,true);
				return;
			}
		}
		//回数を減らす
		if(itemdata.getUseNum() > 0){
			itemdata.setUseNum(itemdata.getUseNum() - 1);
			if(itemdata.getUseNum() == 0){
				gameManager.playData.deleteItemData(itemdata);
			}
		}
		//残回数があるなら、PlayerDataに確保
		if(itemdata.getUseNum() > 0 || itemdata.getUseNum() == -1){
			gameManager.playData.addBagItemData2(itemdata);
			gameManager.playData.deleteItemData(itemdata);
		}
		//工具による効果増加
		useskill.power1[0] += herodata.getAbilityToolslore();
		useskill.power2[0] += herodata.getAbilityToolslore();
		//使用
		herodata.setUseSkill(useskill);
		//ターン経過
		gameManager.mainManager.GetComponent<dungeonManager>().isturn = true;
		gameManager.mainManager.GetComponent<dungeonManager>().startTurn();
		gameManager.setUI(gameManager.mainManager.GetComponent<dungeonManager>().UIPlayer,null);
		gameManager.deleteUI(this.gameObject);
	}

	/// <summary>
	/// Switches taps into check-toggling mode; back reverses this without closing the list.
	/// </summary>
	public void dumpmode(){
		soundManager.playSE("click");
		mode = "DUMP";
		buttonuse.SetActive(false);
		buttondumpmode.SetActive(false);
		buttondump.SetActive(true);
	}
	/// <summary>
	/// Needs at least one checked item, then asks YES/NO, and actionDump, named as a string, runs
	/// on yes.
	/// </summary>
	public void dump(){
		if(selectno < 0){return;}
		if(selectlost.Count == 0){
			soundManager.playSE("error");
			GameObject inst = Instantiate(Resources.Load<GameObject>("Prefab/System/UIDialog"));
			inst.GetComponent<UIDialog>().init("OKONLY",string.Empty,dataManager.findLocalText("noselectdumpitem"),null,string.Empty,string.Empty,null,true);
			return;
		}
		//確認にもっていく
		GameObject inst2 = Instantiate(Resources.Load<GameObject>("Prefab/System/UIDialog"));
		inst2.GetComponent<UIDialog>().init("YESNO",string.Empty,dataManager.findLocalText("checkdump"),this.gameObject,"actionDump",string.Empty,null,true);
	}

	/// <summary>
	/// Deletes each checked item, sets its entry to null and hides its slot, so the remaining
	/// indices in selectlost still point at the right entries. adjustCursor runs after each one so
	/// the cursor always sits on a remaining entry. If getItemData(-1) returns null, the list is
	/// closed with back(false).
	/// </summary>
	private void actionDump(){
		soundManager.playSE("delete");
		for(int i = 0; i < selectlost.Count; i ++){
			ItemData itemdata = this.itemdata[selectlost[i]];
			gameManager.playData.deleteItemData(itemdata);
			this.itemdata[selectlost[i]] = null;
			slotobj[selectlost[i]].SetActive(false);
			adjustCursor();
		}
		selectlost = new List<int>();
		gameManager.mainManager.GetComponent<dungeonManager>().showHeroStatus();
		if(gameManager.playData.getItemData(-1) == null){
			back(false);
			return;
		}
	}
		
	/// <summary>
	/// Refuses when the bag count is at or above its maximum, unless bigbag is set, or when gold is
	/// below the price, unless goldfree is set. For example, 20 items in a bag of 20 is refused.
	/// The entry stays in the list, so the same offer can be bought again. Items of category below
	/// 5 lead to a YES/NO dialog that calls buyitemarm on yes.
	/// </summary>
	public void buy(){
		if(selectno < 0){return;}
		ItemData buyitem = itemdata[selectno];
		if(buyitem == null){
			soundManager.playSE("error");
			return;
		}
		//荷物満載&所持数チェック(沢山所持くんは通す)
		if(gameManager.playData.bagitemdata.Count >= gameManager.playData.getBagItemMaxNum() && !gameManager.bigbag){
			soundManager.playSE("error");
			//ダイアログ
			GameObject inst2 = Instantiate(Resources.Load<GameObject>("Prefab/System/UIDialog"));
			inst2.GetComponent<UIDialog>().init("OKONLY",string.Empty,dataManager.findLocalText("bagfull"),null,string.Empty,string.Empty,null,true);
			return;
		}
		//所持金チェック(所持金無限くんは通す)
		if(gameManager.playData.gold < buyitem.getPrice() && !gameManager.goldfree){
			soundManager.playSE("error");
			//ダイアログ
			GameObject inst2 = Instantiate(Resources.Load<GameObject>("Prefab/System/UIDialog"));
			inst2.GetComponent<UIDialog>().init("OKONLY",string.Empty,dataManager.findLocalText("shortgold"),null,string.Empty,string.Empty,null,true);
			return;
		}

		//購入
		soundManager.playSE("cash");
		buyitembagno = gameManager.playData.addBagItemData(buyitem);
		if(!gameManager.goldfree){
			gameManager.playData.gold -= buyitem.getPrice();		
		}
	
		//装備するか
		if(buyitem.category < 5){
			GameObject	inst = Instantiate(Resources.Load<GameObject>("Prefab/System/UIDialog"));
			inst.GetComponent<UIDialog>().init("YESNO",string.Empty,dataManager.findLocalText("checkequip"),this.gameObject,"buyitemarm",string.Empty,null,true);			
		}

		gameManager.mainManager.GetComponent<dungeonManager>().showHeroStatus();
	}

	/// <summary>
	/// Finds the purchase again by its saved bag ID and writes that ID into herodata.equipment at
	/// the item's category index. It then refreshes the status, the hero's 3D equipment and the
	/// list, so the equipped markers are redrawn.
	/// </summary>
	public void buyitemarm(){
		ItemData arm = gameManager.playData.findBagItemData(buyitembagno);
		soundManager.playSE("equip");
		CharData herodata = gameManager.playData.getHeroData();
		herodata.equipment[arm.category] = arm.getBagID();
		gameManager.mainManager.GetComponent<dungeonManager>().showHeroStatus();
		this.herodata.getLink3DObj().GetComponent<ObjControler>().showEquip();
		showList();
	}

	/// <summary>
	/// For each checked index, adds getSell(herodata) to gold, deletes the item and hides its slot.
	/// For example, checked items selling for 30 and 12 add 42. If getItemData(-1) returns null,
	/// the list is closed with back(false).
	/// </summary>
	public void sell(){
		if(selectno < 0){return;}
		//売却候補があるか
		if(selectlost.Count == 0){
			soundManager.playSE("error");
			GameObject inst = Instantiate(Resources.Load<GameObject>("Prefab/System/UIDialog"));
			inst.GetComponent<UIDialog>().init("OKONLY",string.Empty,dataManager.findLocalText("noselectsellitem"),null,string.Empty,string.Empty,null,true);
			return;
		}
		//売却
		soundManager.playSE("cash");
		//お金をもらって削除
		for(int i = 0; i < selectlost.Count; i ++){
			ItemData itemdata = this.itemdata[selectlost[i]];
			gameManager.playData.gold += itemdata.getSell(herodata);
			gameManager.playData.deleteItemData(itemdata);
			this.itemdata[selectlost[i]] = null;
			slotobj[selectlost[i]].SetActive(false);
			adjustCursor();
		}
		selectlost = new List<int>();
		gameManager.mainManager.GetComponent<dungeonManager>().showHeroStatus();
		if(gameManager.playData.getItemData(-1) == null){
			back(false);
			return;
		}
	}

	/// <summary>
	/// Writes the cursor item's bag ID into the slot given by the mode's last digit, so "EQUIP0"
	/// sets equipment[0]. back() then returns to the status screen with the cancel sound, because
	/// issound defaults to true.
	/// </summary>
	public void arm(){
		//装備予定のアイテム
		ItemData itemdata = this.itemdata[selectno];
		//装備
		soundManager.playSE("equip");
		CharData herodata = gameManager.playData.getHeroData();
		int equipkind = int.Parse(mode.Substring(mode.Length - 1,1));
		herodata.equipment[equipkind] = itemdata.getBagID();
		gameManager.mainManager.GetComponent<dungeonManager>().showHeroStatus();
		back();
	}
	/// <summary>
	/// Clears the mode's slot with an empty string whatever the cursor is on, then returns to the
	/// status screen.
	/// </summary>
	public void disarm(){
		soundManager.playSE("equip");
		CharData herodata = gameManager.playData.getHeroData();
		int equipkind = int.Parse(mode.Substring(mode.Length - 1,1));
		herodata.equipment[equipkind] = string.Empty;
		gameManager.mainManager.GetComponent<dungeonManager>().showHeroStatus();
		back();
		
	}

	/// <summary>
	/// Moves each checked item into the deposit list. A lit EVENT-LAMP1 is stored as a newly
	/// initialised EVENT-LAMP0 and lamp is set to 0; any other item is stored as clone() and the
	/// original is deleted from the bag. Entries are set to null and their slots hidden as in the
	/// other batch actions.
	/// </summary>
	public void deposit(){
		//預ける候補があるか
		if(selectlost.Count == 0){
			soundManager.playSE("error");
			GameObject inst = Instantiate(Resources.Load<GameObject>("Prefab/System/UIDialog"));
			inst.GetComponent<UIDialog>().init("OKONLY",string.Empty,dataManager.findLocalText("noselectinitem"),null,string.Empty,string.Empty,null,true);
			return;
		}
		//預かり所に預ける
		soundManager.playSE("deposit");
		//点灯中のランプなら、エアロポットをかわりに預けて、ランプを消す
		for(int i = 0; i < selectlost.Count; i ++){
			ItemData itemdata = this.itemdata[selectlost[i]];
			if(itemdata.getItemID() == "EVENT-LAMP1"){
				ItemData aeropot = dataManager.findItemDB("EVENT-LAMP0");
				aeropot.init(1,1);
				gameManager.playData.deposititemdata.Add(aeropot);
				gameManager.playData.deleteItemData(itemdata);
				gameManager.playData.lamp = 0;
			} else {
				gameManager.playData.deposititemdata.Add(itemdata.clone());			
				gameManager.playData.deleteItemData(itemdata);
			}
			this.itemdata[selectlost[i]] = null;
			slotobj[selectlost[i]].SetActive(false);
			adjustCursor();
		}
		selectlost = new List<int>();
		gameManager.mainManager.GetComponent<dungeonManager>().showHeroStatus();
		if(gameManager.playData.getItemData(-1) == null){
			back(false);
			return;
		}
	}

	/// <summary>
	/// The capacity check counts the whole batch. For example, with 18 items, a maximum of 20 and 3
	/// checked, 21 is over 20 and the draw is refused; with 2 checked it is allowed. Each item
	/// enters the bag as clone(), and the original is removed from the deposit list by reference.
	/// </summary>
	public void draw(){
		//引き出す候補があるか
		if(selectlost.Count == 0){
			soundManager.playSE("error");
			GameObject inst = Instantiate(Resources.Load<GameObject>("Prefab/System/UIDialog"));
			inst.GetComponent<UIDialog>().init("OKONLY",string.Empty,dataManager.findLocalText("noselectoutitem"),null,string.Empty,string.Empty,null,true);
			return;
		}
		//荷物満載&所持数チェック(沢山所持くんは通す)
		if(gameManager.playData.bagitemdata.Count + selectlost.Count > gameManager.playData.getBagItemMaxNum() && !gameManager.bigbag){
			soundManager.playSE("error");
			//ダイアログ
			GameObject inst2 = Instantiate(Resources.Load<GameObject>("Prefab/System/UIDialog"));
			inst2.GetComponent<UIDialog>().init("OKONLY",string.Empty,dataManager.findLocalText("bagfull"),null,string.Empty,string.Empty,null,true);
			return;
		}
		//預かり所から引き出す
		soundManager.playSE("get");
		for(int i = 0; i < selectlost.Count; i ++){
			ItemData itemdata = this.itemdata[selectlost[i]];
			gameManager.playData.bagitemdata.Add(itemdata.clone());			
			gameManager.playData.deposititemdata.Remove(itemdata);
			this.itemdata[selectlost[i]] = null;
			slotobj[selectlost[i]].SetActive(false);
			adjustCursor();
		}
		selectlost = new List<int>();
		if(gameManager.playData.getDepositItemData() == null){
			back(false);
			return;
		}
	}

	/// <summary>
	/// Saves the cursor item and its index in gameManager.selectslot, resets the cursor, opens
	/// UIModify with the item and destroys this list, so the blacksmith flow goes on in that
	/// screen.
	/// </summary>
	public void modify(){
		if(selectno < 0){return;}
		//鍛錬をはじめる
		//改造か修飾
		modifyitem = itemdata[selectno];
		gameManager.selectslot = selectno;
		selectno = 0;
		soundManager.playSE("click");

		GameObject modify = Instantiate(gameManager.mainManager.GetComponent<dungeonManager>().UIModify);
		modify.GetComponent<UIModify>().init(modifyitem);
		Destroy(this.gameObject);
	}

	/// <summary>
	/// Steps infomode through 0, 1, 2 and back to 0.
	/// </summary>
	public void info(){
		soundManager.playSE("click");
		infomode ++;
		if(infomode > 2){
			infomode = 0;
		}
	}

	/// <summary>
	/// GOLD and GEM entries add their getPrice value to gold or gem instead of going into the bag;
	/// anything else is added to the bag and its bag ID kept in buyitembagno. The entry is set to
	/// null and its slot hidden. Once no entries remain, back(false) closes the chest at once and
	/// clears isevent. For example, with [GOLD, sword] and GOLD already taken, taking the sword
	/// leaves 0 entries and the chest closes.
	/// </summary>
	public void get(){
		if(selectno < 0){return;}
		ItemData getitem = itemdata[selectno];
		//お金の場合
		if(getitem.getItemID() == "GOLD"){
			soundManager.playSE("gold");
			gameManager.playData.gold += getitem.getPrice();
		} else if(getitem.getItemID() == "GEM"){
			soundManager.playSE("gold");
			gameManager.playData.gem += getitem.getPrice();
		} else {
			soundManager.playSE("get");
			buyitembagno = gameManager.playData.addBagItemData(getitem);
		}
		//取得アイテムを削除
		itemdata[selectno] = null;
		slotobj[selectno].SetActive(false);
		adjustCursor();
		//チェック
		int checknum = 0;
		for(int i = 0 ; i < itemdata.Count; i ++){
			if(itemdata[i] != null){checknum ++;}
		}
		gameManager.mainManager.GetComponent<dungeonManager>().showHeroStatus();
		if(checknum == 0){
			back(false);
			return;
		}
	}

	/// <summary>
	/// Looks for the first remaining entry at or after the cursor, and otherwise for the last
	/// remaining one before it. For example, with [A,null,C,null], cursor 1 moves to 2 and cursor 3
	/// moves back to 2. If every entry is null, selectno is left as it is and showInfo hides the
	/// detail panel.
	/// </summary>
	private void adjustCursor(){
		//アイテムが残っていれば、上に換える
		bool isaction = false;
		for(int i = selectno; i < itemdata.Count; i ++){
			if(!isaction && itemdata[i] != null){
				isaction = true;
				selectno = i;
			}
		}
		//アイテムが残っていなければ下に変える
		if(!isaction){
			for(int i = itemdata.Count - 1; i > -1; i --){
				if(!isaction && itemdata[i] != null){
					isaction = true;
					selectno = i;
				}
			}
		}

		showSelect();
	}

	/// <summary>
	/// Sorts the source list held by playData, the deposit list in OUTITEM and the bag otherwise,
	/// by bag ID compared as an integer, so "3" comes before "12". Every bag ID must parse as an
	/// int. init(mode) then reloads the list and resets the cursor and the checks.
	/// </summary>
	public void sortitem1(){
		soundManager.playSE("click");
		if(mode == "OUTITEM"){
			gameManager.playData.deposititemdata.Sort((data_a, data_b) => int.Parse(data_a.getBagID()) - int.Parse(data_b.getBagID()));
		} else {
			gameManager.playData.bagitemdata.Sort((data_a, data_b) => int.Parse(data_a.getBagID()) - int.Parse(data_b.getBagID()));
		}
		init(mode);
		showList();
	}

	/// <summary>
	/// Same flow as sortitem1, ordering by getSortNo in ascending order.
	/// </summary>
	public void sortitem2(){
		soundManager.playSE("click");
		if(mode == "OUTITEM"){
			gameManager.playData.deposititemdata.Sort((data_a, data_b) => data_a.getSortNo() - data_b.getSortNo());
		} else {
			gameManager.playData.bagitemdata.Sort((data_a, data_b) => data_a.getSortNo() - data_b.getSortNo());
		}
		init(mode);
		showList();
	}
}
