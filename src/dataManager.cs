using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// The databases of Resources/Data (read once) and the save data in PlayerPrefs. The find*DB
/// methods give fresh copies, because callers change what they get.
/// </summary>
public static class dataManager {
	static Dictionary<string, string[]> textdb;

	static List<T> loadDB<T> (string name) {
		return JsonMapper.ToObject<List<T>> (Resources.Load<TextAsset> ("Data/" + name).text);
	}

	// A fresh copy of the first entry that matches, null when none does.
	static T findDB<T> (string name, System.Predicate<T> match) where T : class {
		return loadDB<T> (name).Find (match);
	}

	public static ItemData findItemDB (string id) { return findDB<ItemData> ("item", data => data.itemid == id); }
	public static SkillData findSkillDB (string id) { return findDB<SkillData> ("skill", data => data.id == id); }
	public static EventData findEventDB (string id) { return findDB<EventData> ("event", data => data.eventid == id); }
	public static CharData findCharDB (string id) { return findDB<CharData> ("char", data => data.id == id); }
	public static DungeonData findDungeonDB (string id) { return findDB<DungeonData> ("dungeon", data => data.id == id); }
	public static ModifyData findModifyDB (string id) { return findDB<ModifyData> ("modify", data => data.id == id); }

	public static List<DungeonData> getDungeonDB () { return loadDB<DungeonData> ("dungeon"); }

	// The items the shop sells (shop 1; every priced item with the allshop switch), ready to buy.
	public static List<ItemData> getShopItem () {
		List<ItemData> list = loadDB<ItemData> ("item").FindAll (data => data.shop == 1 || (gameManager.allshop && data.price > 0 && data.category < 99));
		list.ForEach (data => data.init (1, 1));
		return list;
	}

	// The abilities a guild of that level offers; b (-99 at every caller) is unused.
	public static List<AbilityData> getAbilityDB (int level, int b) {
		return loadDB<AbilityData> ("ability").FindAll (data => data.guildlevel <= level);
	}

	// The help topics of a UITalk mode.
	public static List<TutorialData> findTutorialDB (string mode) {
		return loadDB<TutorialData> ("tutorial").FindAll (data => data.mode == mode);
	}

	// The text of the key in gameManager.language; the key itself when text.json lacks it.
	public static string findLocalText (string key) {
		if (textdb == null) {
			textdb = JsonMapper.ToObject<Dictionary<string, string[]>> (Resources.Load<TextAsset> ("Data/text").text);
		}
		string[] text;
		return textdb.TryGetValue (key, out text) ? text [gameManager.language] : key;
	}

	public static void LoadSystemdata () {
		if (PlayerPrefs.HasKey ("systemdata")) {
			gameManager.systemData = JsonMapper.ToObject<SystemData> (PlayerPrefs.GetString ("systemdata"));
		} else {
			gameManager.systemData = new SystemData ();
		}
	}

	public static void SaveSystemdata () {
		PlayerPrefs.SetString ("systemdata", JsonMapper.ToJson (gameManager.systemData));
		PlayerPrefs.Save ();
	}

	// null without a save.
	public static PlayData LoadPlaydata () {
		if (!PlayerPrefs.HasKey ("playdata0") || PlayerPrefs.GetString ("playdata0") == string.Empty) {
			return null;
		}
		return JsonMapper.ToObject<PlayData> (PlayerPrefs.GetString ("playdata0"));
	}

	public static void SavePlaydata () {
		PlayerPrefs.SetString ("playdata0", JsonMapper.ToJson (gameManager.playData));
		PlayerPrefs.Save ();
	}

	// The modifications the blacksmith offers for an item of that category (UIModify).
	public static List<ModifyData> getModifyDB (int category) {
		return loadDB<ModifyData> ("modify").FindAll (data => data.category.Contains (category));
	}
}
