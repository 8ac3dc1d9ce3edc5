/*
 * Checks the game's data layer through GameFixture and Driver: new game and continue from the
 * title, saving and reloading PlayData, bag ids and equipment, statuses, abilities, database
 * lookups and localized text keys. Most tests boot a fresh game and then either click title
 * buttons and step frames until a scene changes, or call PlayData, CharData and dataManager
 * directly. gameManager.playData, gameManager.language and the saved prefs are shared static
 * state, so each test sets up what it reads before asserting.
 */
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class DataTests {
	/// <summary>
	/// Path prefix of the title screen's buttons, as Driver.Click expects.
	/// </summary>
	const string Buttons = "UITitle/buttonobj/";

	static void WaitScene (string name) {
		// The 600-step limit makes a scene that never arrives fail the Assert.Equal below instead
		// of looping forever.
		for (int i = 0; i < 600 && Driver.scene != name; i++) {
			Driver.Step ();
		}
		Assert.Equal (name, Driver.scene);
	}

	// A new game saved as it would be by saveAuto.
	static PlayData SaveNewGame () {
		// Starts from a fresh PlayData and saves it the way the dungeon autosave does, returning
		// the live object so a test can change it and save again.
		gameManager.playData = new PlayData ();
		gameManager.playData.init ();
		gameManager.saveAuto ("DUNGEON");
		return gameManager.playData;
	}

	static ItemData Item (string id) {
		ItemData item = dataManager.findItemDB (id);
		// findItemDB gives a fresh copy (see FindGivesFreshCopies), so initializing it here leaves
		// the database untouched.
		item.init (1, 1);
		return item;
	}

	[Fact]
	public void NewGameWithoutSaveStartsStory () {
		GameFixture.Boot ();
		Driver.Click (Buttons + "buttonNewgame");
		WaitScene ("Story");
		CharData hero = gameManager.playData.getHeroData ();
		Assert.Equal ("Hero", hero.getID ());
		Assert.Equal (gameManager.start_str, hero.getStr ());
		Assert.Equal (gameManager.start_dungeon, gameManager.playData.dungeonID);
		Assert.Equal (gameManager.versioninfo, gameManager.playData.updataversion);
		Assert.Equal (dataManager.findDungeonDB ("Town1").posx, hero.getLocationX ());
	}

	[Fact]
	public void NewGameWithSaveAsksAndNoKeepsSave () {
		GameFixture.Boot ();
		// 1234 differs from a new game's 500 gold, so the asserts below show whether the old save
		// survived or was replaced.
		SaveNewGame ().gold = 1234;
		dataManager.SavePlaydata ();
		Driver.Click (Buttons + "buttonNewgame");
		Driver.Wait (1);
		Assert.Contains (dataManager.findLocalText ("checknewgame"), Driver.Screen ());
		Driver.Click ("UIDialog(Clone)/Dialog/No");
		Driver.Wait (3);
		Assert.Equal ("Title", Driver.scene);
		Assert.Equal (1234, dataManager.LoadPlaydata ().gold);

		Driver.Click (Buttons + "buttonNewgame");
		Driver.Wait (1);
		Driver.Click ("UIDialog(Clone)/Dialog/Yes");
		WaitScene ("Story");
		Assert.Equal (500, gameManager.playData.gold);
	}

	[Fact]
	public void ContinueOlderSaveIsUpdatedFirst () {
		GameFixture.Boot ();
		// An old data version and a missing peddler list force the update path that Continue runs
		// before entering the dungeon.
		SaveNewGame ().updataversion = "0.9.0";
		gameManager.playData.peddleritemdata = null;
		dataManager.SavePlaydata ();
		Driver.Click (Buttons + "buttonContinue");
		WaitScene ("Dungeon");
		Assert.Contains (Driver.Log, l => l.Contains ("VERSION:1.0.0 DATA:0.9.0"));
		Assert.Equal ("1.0.0", gameManager.playData.updataversion);
		Assert.NotNull (gameManager.playData.peddleritemdata);
		Assert.Contains ("\"updataversion\":\"1.0.0\"", PlayerPrefs.GetString ("playdata0"));
	}

	[Fact]
	public void SavedGameReloadsTheSame () {
		GameFixture.Boot ();
		PlayData data = SaveNewGame ();
		CharData hero = data.getHeroData ();
		hero.equipment [0] = data.addBagItemData (Item ("SWORD0"));
		data.addBagItemData (Item ("EVENT-KEY0"));
		data.deposititemdata.Add (Item ("ARMOR0"));
		data.gold = 777;
		data.setEventFlag ("DOOR0", 2);
		data.dungeonID = "Dungeon1-2";
		hero.setLocationX (12);
		hero.setLocationY (14);
		hero.setDirect (6);
		// A fixed timestamp and a jagged array holding a null slot check that both survive the
		// save and the load unchanged.
		data.lastmodify = new System.DateTime (2020, 1, 2, 3, 4, 5);
		data.matrixItemObj = new ItemData[][] { new ItemData[] { null, Item ("GOLD") } };
		gameManager.saveAuto ("DUNGEON");
		// Clearing playData makes Continue load everything back from the saved prefs.
		gameManager.playData = null;

		Driver.Click (Buttons + "buttonContinue");
		WaitScene ("Dungeon");
		PlayData load = gameManager.playData;
		CharData h = load.getHeroData ();
		// POTION0 is already in a new game's bag, and the loaded order must match the order in
		// which items were added.
		Assert.Equal (new[] { "POTION0", "SWORD0", "EVENT-KEY0" }, load.bagitemdata.ConvertAll (i => i.getItemID ()));
		Assert.Equal ("SWORD0", h.getEquipItem (0).getItemID ());
		Assert.True (load.getIsEquiping (h.equipment [0]));
		Assert.Equal ("ARMOR0", load.getDepositItemData () [0].getItemID ());
		Assert.Equal (777, load.gold);
		Assert.Equal (2, load.getEventFlag (null, "DOOR0"));
		Assert.Equal ("Dungeon1-2", load.dungeonID);
		Assert.Equal (new[] { 12, 14, 6 }, new[] { h.getLocationX (), h.getLocationY (), h.getDirect () });
		Assert.Equal (data.lastmodify, load.lastmodify);
		Assert.Equal ("GOLD", load.matrixItemObj [0] [1].getItemID ());
	}

	[Fact]
	public void BagIdsCopiesAndEquipping () {
		GameFixture.Boot ();
		PlayData data = SaveNewGame ();
		CharData hero = data.getHeroData ();
		Assert.Equal (gameManager.maxbag, data.getBagItemMaxNum ());
		ItemData sword = Item ("SWORD0");
		string id = data.addBagItemData (sword);
		// A new game's bag already holds one item, so each add takes the next number: "2", then
		// "3" for the second copy of the sword.
		Assert.Equal ("2", id);
		Assert.Equal ("3", data.addBagItemData (sword));
		data.bagitemdata.Add (Item ("EVENT-KEY0"));	// straight into the bag, as eventManager.actionchange does
		// An item put into the list directly still reports bag id "4", the next number after "3".
		Assert.Equal ("4", data.bagitemdata [3].getBagID ());
		Assert.NotSame (sword, data.findBagItemData (id));
		Assert.Equal (2, data.getBagItemuNum ("SWORD0"));
		Assert.Equal (2, data.getItemData (0).Count);
		Assert.Null (data.getItemData (2));
		Assert.Null (data.getDepositItemData ());
		// Writing into the list returned by getItemData(-1) leaves bagitemdata unchanged, so that
		// list is a copy.
		data.getItemData (-1) [0] = null;
		Assert.NotNull (data.bagitemdata [0]);

		Assert.Equal ("KNUCKLE0", hero.getEquipItem (0).getItemID ());
		Assert.Equal ("NAKED0", hero.getEquipItem (2).getItemID ());
		Assert.Null (hero.getEquipItem (4));
		// With integer arithmetic 2 + 10 * 50 / 100 = 2 + 5 = 7, the expected value with the
		// starting KNUCKLE0.
		Assert.Equal (2 + 10 * 50 / 100, hero.getAtk1 ());
		hero.equipment [0] = id;
		Assert.True (data.getIsEquiping (id));
		// With SWORD0 equipped the expected value rises to 8 + 10 = 18.
		Assert.Equal (8 + 10, hero.getAtk1 ());
		// a used item put back keeps its bag id and stays equipped
		ItemData worn = data.findBagItemData (id);
		data.addBagItemData2 (worn);
		data.deleteItemData (worn);
		Assert.Equal (id, hero.equipment [0]);
		// Deleting the item a second time really removes it, which clears the equipment slot to
		// "".
		data.deleteItemData (data.findBagItemData (id));
		Assert.Equal ("", hero.equipment [0]);
		Assert.Null (data.findBagItemData (id));

		hero.equipment [2] = data.addBagItemData (Item ("ARMOR0"));
		hero.equipment [3] = data.addBagItemData (Item ("SHIELD0"));
		Assert.Equal (18, hero.getDfRate ());
		Assert.Equal (5, hero.getAvRate ());
		Assert.Equal (5, hero.getMt ());
	}

	// A status lasts its turns (screen tests pass fewer) and goes at a reset.
	[Fact]
	public void StatusLastsItsTurnsUntilReset () {
		GameFixture.Boot ();
		CharData hero = SaveNewGame ().getHeroData ();
		hero.attackStatus ("POISON", 200, 2, 3, null);
		hero.countdown ();
		Assert.Equal (3, hero.getStatusLevel ("POISON"));
		// The second countdown ends the status, so its level drops from 3 straight to 0.
		hero.countdown ();
		Assert.Equal (0, hero.getStatusLevel ("POISON"));
		hero.attackStatus ("POISON", 200, 2, 3, null);
		// A reset removes a status that still has turns left.
		hero.resetStatus ("RESET");
		Assert.Equal (0, hero.getStatusLevel ("POISON"));
	}

	[Fact]
	public void AbilityCostCapAndEffects () {
		GameFixture.Boot ();
		PlayData data = SaveNewGame ();
		CharData hero = data.getHeroData ();
		AbilityData magic = dataManager.getAbilityDB (99, -99).Find (a => a.getID () == "ABILITY-MAGIC");
		Assert.Equal (5, dataManager.getAbilityDB (99, -99).Count);
		// The cost doubles from 100 to 200 after the first level, and at the fifth level it is -1,
		// where isFloat turns true.
		Assert.Equal (100, magic.getNeedGold (hero));
		Assert.Equal (0, hero.getAbilityNum ());
		Assert.Equal (hero.getLevel (), hero.getAbilityMaxnum ());
		Assert.Equal (1, hero.setAbilityLevel ("ABILITY-MAGIC"));
		Assert.Equal (200, magic.getNeedGold (hero));
		Assert.Equal (1, hero.getAbilityNum ());
		for (int i = 2; i <= 5; i++) {
			Assert.False (hero.isFloat ());
			hero.setAbilityLevel ("ABILITY-MAGIC");
		}
		Assert.True (hero.isFloat ());
		Assert.Equal (-1, magic.getNeedGold (hero));
		Assert.Equal ("Float", magic.getNameskill (5, true));

		Assert.Equal (0, hero.getAbilitySaving ());
		hero.equipment [4] = data.addBagItemData (Item ("RING0"));
		// RING0 gives ABILITY-SAVING level 1 through equipment while the learned level stays 0,
		// and that is enough for a saving of 10.
		Assert.Equal (0, hero.getAbilityLevel ("ABILITY-SAVING"));
		Assert.Equal (1, hero.getAbilitiedLevel ("ABILITY-SAVING"));
		Assert.Equal (10, hero.getAbilitySaving ());
		Assert.False (hero.getAbilityUnlock ());
		hero.setAbilityLevel ("ABILITY-UNLOCK");
		Assert.True (hero.getAbilityUnlock ());
		hero.setAbilityLevel ("ABILITY-REMOVETRAP");
		hero.setAbilityLevel ("ABILITY-TOOLSLORE");
		Assert.Equal (new[] { 20, 2 }, new[] { hero.getAbilityRemovetrap (), hero.getAbilityToolslore () });
	}

	[Fact]
	public void FindGivesFreshCopies () {
		GameFixture.Boot ();
		// Changing an object that a lookup returned must not affect the next lookup, since each
		// find returns a new copy.
		dataManager.findItemDB ("SWORD0").price = 1;
		Assert.Equal (200, dataManager.findItemDB ("SWORD0").getPrice ());
		dataManager.findSkillDB ("SKILL-HEAL").power1 [0] += 5;
		Assert.Equal (30, dataManager.findSkillDB ("SKILL-HEAL").power1 [0]);
		dataManager.findCharDB ("Enemy0").setLocationX (9);
		Assert.Equal (0, dataManager.findCharDB ("Enemy0").getLocationX ());
		Assert.NotSame (dataManager.getShopItem () [0], dataManager.getShopItem () [0]);
		Assert.Null (dataManager.findItemDB ("NOSUCHITEM"));
		// The mode names are used exactly as the tutorial data spells them, GATEKEERPER included.
		foreach (string mode in new[] { "TALK", "GATEKEERPER", "SHOP", "PEDDLER0", "BLACKSMITH", "INN", "BANK", "GUILD", "TALKEXCHANGE" }) {
			Assert.NotEmpty (dataManager.findTutorialDB (mode));
		}
	}

	[Fact]
	public void EveryTextKeyInBothLanguages () {
		GameFixture.Boot ();
		// Every findLocalText("key") literal in the game's sources is looked up in language 0 and
		// then 1, and a result equal to the key itself counts as missing text.
		foreach (string file in Directory.GetFiles (Path.Combine (Driver.root, "src"), "*.cs")) {
			foreach (Match m in Regex.Matches (File.ReadAllText (file), "findLocalText ?\\(\"([^\"]+)\"\\)")) {
				foreach (int lang in new[] { 0, 1 }) {
					gameManager.language = lang;
					Assert.NotEqual (m.Groups [1].Value, dataManager.findLocalText (m.Groups [1].Value));
				}
			}
		}
		// These keys are checked by name as well, in language 1, which the loop above leaves set.
		Assert.NotEqual ("noequip3", dataManager.findLocalText ("noequip3"));
		Assert.NotEqual ("WEIGHTOVER", dataManager.findLocalText ("WEIGHTOVER"));
		Assert.NotEqual ("BAGOVER", dataManager.findLocalText ("BAGOVER"));
	}
}
