using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The save game (PlayerPrefs "playdata0", LitJson of the public fields). The dungeon-state fields
/// below the hero are filled by dungeonManager.
/// </summary>
public class PlayData {
	public string updataversion;
	public string mode;
	public CharData hero;
	public int gold;
	public int gem;
	public int depositgold;
	public int food;
	public int lamp;
	public int air;
	public int abilitylevel;
	public int maxdungeonlevel;
	public int maxexchange;
	public DateTime lastgameover;
	public DateTime lastmodify;
	public List<ItemData> bagitemdata = new List<ItemData> ();
	public List<ItemData> deposititemdata = new List<ItemData> ();
	public List<ItemData> peddleritemdata = new List<ItemData> ();
	public Dictionary<string, EventFlagData> eventFlag = new Dictionary<string, EventFlagData> ();
	public List<string> dungeon = new List<string> ();	//行けるダンジョン
	public string dungeonID;
	public string mapID;
	public int fromdirect;
	public string commandcharID;
	public List<CharData> activechardata = new List<CharData> ();
	public List<CharData> teamchardata = new List<CharData> ();
	public ChestData[] chestdata;
	public ChestData bosschest;
	public int bosschestno;
	public EventData[] chestevent;
	public List<EventData> nextevent = new List<EventData> ();
	public EventData peddlerevent;
	public ItemData[][] matrixItemObj;

	//新しいゲーム
	public void init () {
		hero = dataManager.findCharDB ("Hero");
		hero.str = gameManager.start_str;
		hero.itl = gameManager.start_int;
		hero.dex = gameManager.start_dex;
		DungeonData start = dataManager.findDungeonDB (gameManager.start_dungeon);
		hero.init (start.posx, start.posy, gameManager.start_direct, 1);
		dungeonID = gameManager.start_dungeon;
		mapID = gameManager.start_map;
		updataversion = gameManager.versioninfo;
		gold = 500;
		food = gameManager.maxfood;
		abilitylevel = 1;
		maxdungeonlevel = 1;
		dungeon.Add ("Dungeon1-1");
		ItemData potion = dataManager.findItemDB ("POTION0");
		potion.init (1, 1);
		addBagItemData (potion);
	}

	//古いセーブを今のバージョンにする
	public IEnumerator updataData (GameObject obj) {
		if (peddleritemdata == null) { peddleritemdata = new List<ItemData> (); }
		if (nextevent == null) { nextevent = new List<EventData> (); }
		updataversion = gameManager.versioninfo;
		yield return null;
		dataManager.SavePlaydata ();
		obj.SendMessage ("startDungeon");
	}

	public CharData getHeroData () {
		return hero;
	}

	//バッグ
	public int getBagItemMaxNum () {
		return gameManager.maxbag;
	}

	// One above the highest bag id in the bag and the deposit.
	public string getNewBagID () {
		int max = 0;
		foreach (ItemData data in bagitemdata) { max = Math.Max (max, int.Parse (data.bagid)); }
		foreach (ItemData data in deposititemdata) { max = Math.Max (max, int.Parse (data.bagid)); }
		return string.Empty + (max + 1);
	}

	// Stores a copy under a new bag id.
	public string addBagItemData (ItemData item) {
		ItemData add = item.clone ();
		add.bagid = getNewBagID ();
		bagitemdata.Add (add);
		return add.bagid;
	}

	// Stores a copy that keeps its bag id (UIItem.use then deletes the original).
	public void addBagItemData2 (ItemData item) {
		bagitemdata.Add (item.clone ());
	}

	// Removes the item; when no other bag item has its bag id, the hero takes it off.
	public void deleteItemData (ItemData item) {
		bagitemdata.Remove (item);
		if (findBagItemData (item.bagid) == null) {
			for (int i = 0; i < hero.equipment.Length; i++) {
				if (hero.equipment [i] == item.bagid) {
					hero.equipment [i] = string.Empty;
				}
			}
		}
	}

	public ItemData findBagItemData (string bagid) {
		return bagitemdata.Find (data => data.bagid == bagid);
	}

	public int getBagItemuNum (string itemid) {
		return bagitemdata.FindAll (data => data.itemid == itemid).Count;
	}

	public bool getIsEquiping (string bagid) {
		return Array.IndexOf (hero.equipment, bagid) > -1;
	}

	// -1 the whole bag, else the items of that equipment slot; a new list, null when empty.
	public List<ItemData> getItemData (int kind) {
		List<ItemData> list = bagitemdata.FindAll (data => kind == -1 || data.category == kind);
		return list.Count == 0 ? null : list;
	}

	public List<ItemData> getDepositItemData () {
		return deposititemdata.Count == 0 ? null : new List<ItemData> (deposititemdata);
	}

	//鍛冶屋で鍛えられる装備品
	public List<ItemData> getModifyItemData () {
		return bagitemdata.FindAll (data => data.category < 5);
	}

	//イベントフラグ
	public void progressEvent (string eventid) {
		setEventFlag (eventid, getEventFlag (null, eventid) + 1);
	}

	// The first argument is null at every caller.
	public int getEventFlag (string a, string eventid) {
		EventFlagData data = null;
		eventFlag.TryGetValue (eventid, out data);
		return data == null ? 0 : data.flag;
	}

	public void setEventFlag (string eventid, int flag) {
		if (!eventFlag.ContainsKey (eventid)) {
			eventFlag [eventid] = new EventFlagData ();
		}
		eventFlag [eventid].flag = flag;
	}
}
