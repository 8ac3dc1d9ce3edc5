/*
 * Plays the town's facilities and the player menus end to end, by the same object paths a player
 * clicks, each test starting from a fresh new game in Town1. A test calls Town, opens a facility
 * with Open, which drives its event directly, and then moves through panels with Click, which
 * checks that the object exists and advances one frame. Before clicking, state is seeded straight
 * into the static play data through P and Hero, such as gold, gems, bag items, levels or
 * equipment. Afterwards the tests check both that data and the text shown. Refused checks each
 * refusal and closes it, leaving the log empty for the next check.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

// The town's facilities and the menus, played from Town1 after a new game.
public class MenuTests {
	/// <summary>
	/// Prefixes of the cloned talk, item-list and dialog panels; every path built from them names
	/// an object inside that clone.
	/// </summary>
	const string T = "UITalk(Clone)/", I = "UIItem(Clone)/", D = "UIDialog(Clone)/Dialog/";
	/// <summary>
	/// These getters read gameManager on every use, so they follow whatever play data the latest
	/// Town call left behind.
	/// </summary>
	static PlayData P { get { return gameManager.playData; } }
	static CharData Hero { get { return gameManager.playData.getHeroData (); } }

	/// <summary>
	/// Every test starts here with its own temp save from GameFixture.NewGame; the UIPlayer check
	/// confirms the tutorial was passed before anything else runs.
	/// </summary>
	static void Town () {
		GameFixture.NewGame ();
		Assert.NotNull (Driver.Find ("UIPlayer(Clone)"));
	}

	// A facility's event, as walking into it drives it.
	static void Open (string eventid) {
		gameManager.mainManager.GetComponent<eventManager> ().driveEvent (dataManager.findEventDB (eventid));
		// One frame lets the facility's panel be created before the next Find looks for it.
		Driver.Step ();
	}

	static void Click (string path) {
		// A wrong path, or a panel that is not shown yet, fails here rather than at a later, less
		// clear assertion.
		Assert.NotNull (Driver.Find (path));
		Driver.Click (path);
		Driver.Step ();
	}

	static ItemData Give (string id) {
		ItemData item = dataManager.findItemDB (id);
		// The returned entry is found again by the bag id that addBagItemData gives back, so
		// callers can change the item as it is held in the bag.
		item.init (1, 1);
		return P.findBagItemData (P.addBagItemData (item));
	}

	static string Text (string path) { return Driver.Find (path).GetComponent<Text> ().text; }

	// The error sound and the OK dialog with the key's text (UIDungeon: + item + second part); OK closes it.
	static void Refused (string key, string item = null) {
		// The expected text is the localized string; with an item, the dungeon form is built, for
		// example nodungeonneeditem1 + "Old key" + nodungeonneeditem2. Clearing the log afterwards
		// keeps a later "play error" check from being met by this refusal.
		string text = dataManager.findLocalText (key);
		if (item != null) text += item + dataManager.findLocalText ("nodungeonneeditem2");
		Assert.Equal (text, Text (D + "Info"));
		Assert.Contains ("play error", Driver.Log);
		Click (D + "Ok");
		Driver.Log.Clear ();
	}

	// The list row of the bag's first item with that id (the bag-wide modes list the bag in order).
	static string Row (string id) { return I + "List/Slot" + P.bagitemdata.FindIndex (i => i.itemid == id); }

	static string Text (int i) { return Text (I + "List/Slot" + i + "/Name"); }

	/// <summary>
	/// Buying the short sword leaves 300 gold and equips it to slot 0 after Yes. Selling the two
	/// potion rows then brings gold to 350 and leaves only the sword.
	/// </summary>
	[Fact]
	public void ShopBuysAndSellsSeveral () {
		Town ();
		Open ("SHOP");
		Assert.Equal (dataManager.findLocalText ("shop0"), Text (T + "Info"));
		Click (T + "Shop/Buy");
		Assert.Equal ("Short sword", Text (0));
		Click (I + "List/Slot0");                // the selected row again: buy
		// Gold is checked both in the play data and in the HUD line that Driver.Screen reports.
		Assert.Equal (300, P.gold);
		Assert.Contains ("HeroStatus/Gold: 300 G", Driver.Screen ());
		Assert.Equal (dataManager.findLocalText ("checkequip"), Text (D + "Info"));
		Click (D + "Yes");
		Assert.Equal ("SWORD0", Hero.getEquipItem (0).getItemID ());
		Click (I + "Back");
		// Gives a second potion, so the sell list shows the potions in rows 0 and 2 around the
		// sword.
		Give ("POTION0");
		Click (T + "Shop/Sell");                 // potion, sword, potion
		Click (I + "List/Slot0");
		Click (I + "List/Slot2");
		// The count shown once both potion rows are chosen.
		Assert.Equal ("3 / 20", Text (I + "Numinfo/Text"));
		Click (I + "buttonsell");
		Assert.Equal (350, P.gold);
		Assert.Single (P.bagitemdata);
		// Sorting forces a redraw, which shows that the sold rows were removed rather than left
		// stale.
		Click (I + "Sort1");                     // redrawn: the sword alone, no row left over
		Assert.Equal ("Short sword", Text (0));
		Assert.Null (Driver.Find (I + "List/Slot1"));
	}

	[Fact]
	public void ShopAndSellRefusals () {
		Town ();
		Open ("SHOP");
		Click (T + "Shop/Buy");
		// Gold is set directly so the buy is refused for shortage, then raised again for the bag
		// test.
		P.gold = 100;
		Click (I + "buttonbuy");
		Refused ("shortgold");
		P.gold = 5000;
		while (P.bagitemdata.Count <= P.getBagItemMaxNum ()) Give ("POTION0");
		// The fill loop runs while Count <= max, so it stops at max + 1 items, past the bag's
		// limit.
		Click (I + "buttonbuy");
		Refused ("bagfull");
		// Emptying the bag leaves room for the bow bought next.
		P.bagitemdata.Clear ();
		// The first click selects the bow row, the second buys it, and No declines the equip
		// prompt, so slot 1 stays empty.
		Click (I + "List/Slot2");                // a bow: no to equipping it
		Click (I + "List/Slot2");
		Click (D + "No");
		Assert.Equal ("", Hero.equipment [1]);
		// Equips the bow by its bag id in code, so row 0 of the sell list is an equipped item and
		// row 1 is the event key.
		Hero.equipment [1] = P.bagitemdata [0].getBagID ();
		Give ("EVENT-KEY0");
		Click (I + "Back");
		Click (T + "Shop/Sell");
		Click (I + "List/Slot0");
		Refused ("cantsell_equip");
		Click (I + "List/Slot1");
		Refused ("cantsell_event");
		Click (I + "buttonsell");
		Refused ("noselectsellitem");
		// None of the three refusals removed anything from the bag.
		Assert.Equal (2, P.bagitemdata.Count);
	}

	[Fact]
	public void PeddlerSellsExchangesAndJumpsAway () {
		Town ();
		// Seeds the peddler's stock with a single bomb; chestlv is set on the dungeon data before
		// the event opens.
		P.peddleritemdata = new List<ItemData> { dataManager.findItemDB ("BOMB0") };
		gameManager.mainManager.GetComponent<dungeonManager> ().dungeondata.chestlv = 2;
		Open ("PEDDLER0");
		Assert.Contains ("play Peddler", Driver.Log);
		Click (T + "Peddler/Buy");
		// Buys the bomb (gold 380); selling row 1 then brings gold to 440.
		Click (I + "buttonbuy");
		Assert.Equal (380, P.gold);
		Click (I + "Back");
		Click (T + "Peddler/Sell");
		Click (I + "List/Slot1");
		Click (I + "buttonsell");
		Assert.Equal (440, P.gold);
		Click (I + "Back");
		// At 440 gold the first exchange is refused for shortage.
		Click (T + "Peddler/Exchange");
		Refused ("shortgold");
		// Starting from 30000 gold, three presses end at 10000 gold and 20000 gems, with the
		// peddler2 text shown.
		P.gold = 30000;
		Click (T + "Peddler/Exchange");
		Click (T + "Peddler/Exchange");
		Click (T + "Peddler/Exchange");
		Assert.Equal (dataManager.findLocalText ("peddler2"), Text (T + "Info"));
		Assert.Equal (10000, P.gold);
		Assert.Equal (20000, P.gem);
		Click (T + "Back");
		Assert.Equal (dataManager.findLocalText ("peddler1"), Text (T + "Info"));
		// No keeps the peddler's menu open; Yes after Back makes him jump away.
		Click (T + "PeddlerYesNo/No");
		Assert.NotNull (Driver.Find (T + "Peddler/Buy"));
		Click (T + "Back");
		Click (T + "PeddlerYesNo/Yes");
		Assert.Contains ("play jump", Driver.Log);
		Assert.True (Driver.Find ("Peddler").transform.position.y > 0);
		// After the jump the talk panel closes, maxexchange is reset to 0 and the peddler's map
		// event at (12, 19) is gone.
		Driver.Wait (1.5f);
		Assert.Null (Driver.Find ("UITalk(Clone)"));
		Assert.Equal (0, P.maxexchange);
		Assert.NotNull (Driver.Find ("UIPlayer(Clone)"));
		Assert.Null (gameManager.mainManager.GetComponent<dungeonManager> ().getMapEvent (12, 19, 0));   // gone till the next visit
	}

	[Fact]
	public void BlacksmithModifiesThroughUIModify () {
		Town ();
		// An empty bag and a modify time of now: the movie row is hidden and Modify is refused.
		P.bagitemdata.Clear ();
		P.lastmodify = DateTime.Now;
		Open ("BLACKSMITH");
		Assert.Null (Driver.Find (T + "Movie"));
		Click (T + "Blacksmith/Modify");
		Refused ("nobleedableitem");
		ItemData sword = Give ("SWORD0");
		Click (T + "Blacksmith/Modify");
		Click (I + "List/Slot0");                // the sword again: its modifications
		Assert.Equal ("Short sword", Text ("UIModify(Clone)/Item"));
		Assert.Equal ("SharpnessLv1", Text ("UIModify(Clone)/List/Slot0/Name"));
		Assert.Equal ("HardnessLv1", Text ("UIModify(Clone)/List/Slot1/Name"));
		Click ("UIModify(Clone)/Modify");
		// The modify screen's first Modify is refused for lack of gems.
		Refused ("shortgem");
		P.gem = 250;
		Click ("UIModify(Clone)/List/Slot1");
		Click ("UIModify(Clone)/List/Slot1");
		Click ("UIModify(Clone)/Modify");
		// With 250 gems, the Hardness modify costs 200, and the sword's first modification entry
		// reaches level 2. The row then shows the next level, Lv3.
		Assert.Equal (50, P.gem);
		Assert.Equal (2, sword.getModifyAll () [0].level);
		Assert.Equal ("HardnessLv3", Text ("UIModify(Clone)/List/Slot1/Name"));
		Click ("UIModify(Clone)/Back");
		// Back on the item list, the info shows Hardness Lv2, attack 18 and a defence cap of 2%.
		Assert.Equal ("HardnessLv2", Text (I + "Info/Modify0/Text"));
		Assert.Equal ("18", Text (I + "Info/ATCapa/Capa1/Capa"));     // Hardness: guard, not attack
		Assert.Equal ("2%", Text (I + "Info/DFCapa/CapaCap0/Capa"));
		// One more Sharpness step with 100 gems raises attack from 18 to 19.
		P.gem = 100;
		Click (I + "List/Slot0");
		Click ("UIModify(Clone)/Modify");         // Sharpness, the first row: attack
		Click ("UIModify(Clone)/Back");
		Assert.Equal ("19", Text (I + "Info/ATCapa/Capa1/Capa"));
		Click (I + "Back");
		Assert.Equal (dataManager.findLocalText ("blacksmith0"), Text (T + "Info"));
	}

	[Fact]
	public void BlacksmithMovieGivesGemsWhenTheWaitHasPassed () {
		Town ();
		// Setting the last modify moviewait minutes back makes the movie row available.
		P.lastmodify = DateTime.Now.AddMinutes (-gameManager.moviewait);
		// With maxdungeonlevel 2, the finished ad is worth 800 gems.
		P.maxdungeonlevel = 2;
		Open ("BLACKSMITH");
		GameFixture.Ad (ShowResult.Finished);
		Click (T + "Movie/Movie");
		Click (D + "Yes");
		Assert.Equal (800, P.gem);
		Assert.Equal ("「Gems」", Text ("UIDialog(Clone)/Getitem/Name"));
		// Once rewarded, the movie row is hidden again.
		Assert.Null (Driver.Find (T + "Movie"));
	}

	[Fact]
	public void InnHealsTeamAndHelpShowsATopic () {
		Town ();
		// A team member at 1 hp, healed alongside the hero.
		CharData friend = dataManager.findCharDB ("Enemy0");     // a team member
		friend.hp = 1;
		P.teamchardata.Add (friend);
		Hero.setHp (1);
		P.food = 3;
		Open ("INN");
		Click (T + "Inn/Stay");
		Assert.Contains ("play stay", Driver.Log);
		// After the stay sound and a 7-second wait, both hp values and food are back at their
		// maximums.
		Driver.Wait (7);
		Assert.Equal (Hero.getMaxHp (), Hero.getHp ());
		Assert.Equal (friend.getMaxHp (), friend.getHp ());
		Assert.Equal (gameManager.maxfood, P.food);
		// Choosing the Inn topic closes help and shows the INN tutorial's first text in the talk
		// panel.
		Click (T + "Inn/Help");
		Assert.Equal ("Inn", Text ("UIHelp(Clone)/List/Slot0/Text"));
		Click ("UIHelp(Clone)/List/Slot0");
		Assert.Null (Driver.Find ("UIHelp(Clone)"));
		Assert.Equal (dataManager.findTutorialDB ("INN") [0].getText (), Text (T + "Info"));
	}

	[Fact]
	public void GuildTrainsAbilities () {
		Town ();
		Open ("GUILD");
		Click (T + "Guild/Training");
		Assert.Equal ("Magic", Text ("UIAbility(Clone)/List/Slot0/Name"));
		// The first Magic step leaves 400 gold and ability level 1; the next Up is refused with
		// maxsumab.
		Click ("UIAbility(Clone)/Up");
		Assert.Equal (400, P.gold);
		Assert.Equal (1, Hero.getAbilityLevel ("ABILITY-MAGIC"));
		Assert.Equal ("0", Text ("UIAbility(Clone)/Num2"));
		Assert.Contains ("play levelup", Driver.Log);
		Driver.Log.Clear ();
		Click ("UIAbility(Clone)/Up");
		Refused ("maxsumab");
		// With no gold, Up on the second ability is refused for shortage.
		P.gold = 0;
		Click ("UIAbility(Clone)/List/Slot1");
		Click ("UIAbility(Clone)/Up");
		Refused ("shortgold");
		P.gold = 5000;
		// At level 10 with Magic at 4, one more step makes the hero float, and his object rises
		// above the ground. A further Up is refused with maxab.
		Hero.lv = 10;
		Hero.abilitydata ["ABILITY-MAGIC"] = 4;
		Click ("UIAbility(Clone)/List/Slot0");
		Click ("UIAbility(Clone)/Up");
		Assert.True (Hero.isFloat ());
		Assert.True (Driver.Find ("Hero").transform.position.y > 0);
		Click ("UIAbility(Clone)/Up");
		Refused ("maxab");
		Click ("UIAbility(Clone)/Back");
		Assert.Equal (dataManager.findLocalText ("gild0"), Text (T + "Info"));
	}

	[Fact]
	public void GuildRetiresFromLevel15 () {
		Town ();
		Open ("GUILD");
		// Below level 15 retiring is refused.
		Click (T + "Guild/Retire");
		Refused ("cantretire");
		Hero.lv = 15;
		Click (T + "Guild/Retire");
		Assert.Equal (dataManager.findLocalText ("checkretire"), Text (D + "Info"));
		Click (D + "Yes");
		Assert.NotNull (Driver.Find ("effectretire(Clone)"));
		// After the 5-second effect the talk panel is gone and the hero is back at level 1 at (15,
		// 10).
		Driver.Wait (5);
		Assert.Null (Driver.Find ("effectretire(Clone)"));
		Assert.Null (Driver.Find ("UITalk(Clone)"));
		Assert.Equal (1, Hero.getLevel ());
		Assert.Equal (15, Hero.getLocationX ());
		Assert.Equal (10, Hero.getLocationY ());
	}

	[Fact]
	public void BankKeepsGoldAndItems () {
		Town ();
		Open ("BANK");
		Click (T + "Bank/Gold");
		const string B = "UIDeposit(Clone)/";
		// The step button reads 1000G before Unit switches it to 10000G.
		Assert.Equal ("1000G\nin", Text (B + "In/Text"));
		// Depositing takes gold to 0 and shows 500 deposited.
		Click (B + "In");
		Assert.Equal (0, P.gold);
		Assert.Equal ("500", Text (B + "DepositGold"));
		Click (B + "Unit");
		Assert.Equal ("10000G\nout", Text (B + "Out/Text"));
		// With 25000 deposited, Out moves 10000 to gold. InAll puts all of it back and OutAll
		// withdraws it all.
		P.depositgold = 25000;
		Click (B + "Out");
		Assert.Equal (10000, P.gold);
		Click (B + "InAll");
		Assert.Equal (25000, P.depositgold);
		Click (B + "OutAll");
		Assert.Equal (25000, P.gold);
		Click (B + "Back");
		// The sword sits in bag row 1 and goes into deposits; withdrawing it closes the list and
		// leaves two bag items.
		Give ("SWORD0");
		Click (T + "Bank/Deposit");
		Click (I + "List/Slot1");
		Click (I + "buttondeposit");
		Assert.Equal ("SWORD0", P.deposititemdata [0].getItemID ());
		Click (I + "Back");
		Click (T + "Bank/Withdraw");
		Click (I + "List/Slot0");
		Click (I + "buttondraw");
		Assert.Null (Driver.Find ("UIItem(Clone)"));
		Assert.Equal (2, P.bagitemdata.Count);
		Assert.Equal (dataManager.findLocalText ("bank0"), Text (T + "Info"));
	}

	[Fact]
	public void BankItemRefusalsAndLamp () {
		Town ();
		Open ("BANK");
		// Withdraw with nothing deposited is refused.
		Click (T + "Bank/Withdraw");
		Refused ("nodeposititem");
		// Bag item 0 is equipped in slot 4, so depositing row 0 is refused.
		Hero.equipment [4] = P.bagitemdata [0].getBagID ();
		Give ("EVENT-LAMP1");
		// Gives a lit lamp with 50 fuel for the deposit below.
		P.lamp = 50;
		Click (T + "Bank/Deposit");
		Click (I + "List/Slot0");
		Refused ("cantdeposit_equip");
		Click (I + "buttondeposit");
		Refused ("noselectinitem");
		Click (I + "Back");
		// Adds a sword to deposits directly. The loop after it fills the bag to exactly max (it
		// runs while Count < max), so the withdraw is refused as bag full.
		P.deposititemdata.Add (P.findBagItemData (P.addBagItemData (dataManager.findItemDB ("SWORD0"))));
		while (P.bagitemdata.Count < P.getBagItemMaxNum ()) Give ("POTION0");
		Click (T + "Bank/Withdraw");
		Click (I + "List/Slot0");
		Click (I + "buttondraw");
		Refused ("bagfull");
		Click (I + "Back");
		Click (T + "Bank/Deposit");
		Click (I + "List/Slot1");
		Click (I + "buttondeposit");
		// The deposited lit lamp is kept as EVENT-LAMP0, fuel drops to 0 and no lit lamp is left
		// in the bag.
		Assert.Equal ("EVENT-LAMP0", P.deposititemdata [1].getItemID ());
		Assert.Equal (0, P.lamp);
		Assert.Equal (0, P.getBagItemuNum ("EVENT-LAMP1"));
		Click (I + "Back");
		Click (T + "Bank/Withdraw");
		// After Sort1 the lamp's entry shows in row 1.
		Click (I + "Sort1");                     // deposited entries sort by bag id, the lamp's too
		Assert.Equal ("Unlit lamp", Text (1));
	}

	[Fact]
	public void ItemMenuUsesDumpsAndSorts () {
		Town ();
		Hero.setHp (1);
		Click ("UIPlayer(Clone)/Action/Item");
		// Using the starting potion heals the hero and empties the bag.
		Click (I + "List/Slot0");                // the potion
		Driver.Wait (1);
		Assert.True (Hero.getHp () > 1);
		Assert.Empty (P.bagitemdata);
		// Four items given in order: bomb, oil jar, lamp and sword.
		Give ("BOMB0");
		Give ("EVENT-OILJAR");
		Give ("EVENT-LAMP0");
		Give ("SWORD0");
		Click ("UIPlayer(Clone)/Action/Item");
		Click (I + "Sort2");                     // by kind: sword, bomb, oil jar, lamp
		Assert.Equal ("Short sword", Text (0));
		Click (I + "Sort1");                     // by bag id
		Assert.Equal ("Bomb", Text (0));
		// Row 2 after Sort1 is the lamp. Using it with the jar makes a lit lamp with 45 to 50 fuel
		// and keeps the jar.
		Click (I + "List/Slot2");
		Click (I + "buttonuse");                 // the lamp with the oil jar: a lit lamp
		Driver.Wait (1);
		Assert.InRange (P.lamp, 45, 50);
		Assert.Equal (1, P.getBagItemuNum ("EVENT-LAMP1"));
		Assert.Equal (1, P.getBagItemuNum ("EVENT-OILJAR"));
		Click ("UIPlayer(Clone)/Action/Item");
		// With no row chosen, use takes the first row, the bomb, leaving it 2 uses.
		Click (I + "buttonuse");                 // the bomb: uses left
		Driver.Wait (1);
		Assert.Equal (2, P.bagitemdata.Find (i => i.itemid == "BOMB0").getUseNum ());
		Click ("UIPlayer(Clone)/Action/Item");
		// In dump mode the event item is refused; the sword and bomb are dumped after Yes, leaving
		// two items.
		Click (I + "buttondumpmode");
		Click (Row ("EVENT-OILJAR"));
		Refused ("cantdumpeventitem");
		Click (Row ("SWORD0"));
		Click (Row ("BOMB0"));
		Click (I + "buttondump");
		Click (D + "Yes");
		Assert.Equal (2, P.bagitemdata.Count);
		// The first Back leaves dump mode for use mode, and the second closes the list.
		Click (I + "Back");
		Assert.NotNull (Driver.Find (I + "buttonuse"));
		Click (I + "Back");
		Assert.NotNull (Driver.Find ("UIPlayer(Clone)"));
		// With mt, en and cn set, the armour's row shows five defence cells, the fifth reading 1%.
		ItemData armour = Give ("ARMOR0");
		armour.mt = armour.en = armour.cn = 1;  // all five defence stats: a row of five
		Click ("UIPlayer(Clone)/Action/Item");
		Assert.Equal ("1%", Text (Row ("ARMOR0") + "/DFCapa/CapaCap4/Capa"));
	}

	[Fact]
	public void ItemUseRefusals () {
		Town ();
		P.bagitemdata.Clear ();
		Give ("EVENT-LAMP0");
		Give ("RETURN0");
		Give ("EVENT-KEY0");
		Click ("UIPlayer(Clone)/Action/Item");
		// With no row chosen, the unlit lamp in the first row is refused as usable only with
		// another item.
		Click (I + "buttonuse");
		Refused ("cantuseitemonly");
		// The key in row 2 cannot be used at all.
		Click (I + "List/Slot2");
		Click (I + "buttonuse");
		Refused ("cantuseitem");
		// An enemy placed at (16, 11) in the map's character grid makes the return item refuse
		// with cantreturn. The bag keeps all three items.
		CharData enemy = dataManager.findCharDB ("Enemy0");
		enemy.init (16, 11, 0, 1);
		enemy.setType ("ENEMY");
		gameManager.mainManager.GetComponent<dungeonManager> ().matrixCharObj [16, 11] = enemy;
		Click (I + "List/Slot1");
		Click (I + "buttonuse");
		Refused ("cantreturn");
		Assert.Equal (3, P.bagitemdata.Count);
	}

	[Fact]
	public void StatusEquipsEachSlotAndOpensAbilitiesSkillsSettings () {
		Town ();
		const string S = "UIStatus(Clone)/";
		string[] items = { "SWORD0", "BOW0", "ARMOR0", "SHIELD0" };
		Click ("UIPlayer(Clone)/Action/Chara");
		// Before any equipment is given, slot 0 has nothing to offer.
		Click (S + "Equip0");
		Refused ("noitem");
		foreach (string id in items) Give (id);
		// For each slot i, its empty label shows, then the given item is equipped and named, and
		// after disarm the slot is empty and labelled again.
		for (int i = 0; i < 4; i++) {
			Assert.Equal (dataManager.findLocalText ("noequip" + i), Text (S + "Equip" + i + "/Text"));
			Click (S + "Equip" + i);
			Click (I + "buttonarm");
			Assert.Equal (items [i], Hero.getEquipItem (i).getItemID ());
			Assert.Equal (dataManager.findItemDB (items [i]).getName (), Text (S + "Equip" + i + "/Text"));
			Click (S + "Equip" + i);
			Click (I + "buttondisarm");
			Assert.Equal ("", Hero.equipment [i]);
			Assert.Equal (dataManager.findLocalText ("noequip" + i), Text (S + "Equip" + i + "/Text"));
		}
		// With no skills the skill screen is refused.
		Hero.skilllist.Clear ();
		Click (S + "Skill");
		Refused ("noskill");
		// Ability level 2 shows as two stars.
		Hero.abilitydata ["ABILITY-SAVING"] = 2;
		Click (S + "Ability");
		Assert.Equal ("Saving", Text ("UIGetAbility(Clone)/List/Slot0/Name"));
		Assert.Equal ("★★", Text ("UIGetAbility(Clone)/List/Slot0/Star"));
		Click ("UIGetAbility(Clone)/Back");
		Hero.skilllist.AddRange (new[] { "SKILL-SLASH", "SKILL-HEAL" });
		Click (S + "Skill");                     // shortcuts: slash, heal, none
		Assert.Equal ("Heal", Text ("UISkill(Clone)/List/Slot1/Name"));
		Click ("UISkill(Clone)/List/Slot1");
		Click ("UISkill(Clone)/Shortcut0");
		Click ("UISkill(Clone)/Shortcut2");
		Assert.Equal (new[] { "", "", "SKILL-HEAL" }, Hero.skill);
		Assert.Equal ("Heal", Text ("UISkill(Clone)/Shortcut2/Text"));
		Click ("UISkill(Clone)/Back");
		// The cheat button is hidden outside debug mode. One BGM click gives 100% and two SE
		// clicks give 0%.
		Click (S + "Setting");
		Assert.Null (Driver.Find ("UISetting(Clone)/Cheat"));
		Click ("UISetting(Clone)/BGM");
		Click ("UISetting(Clone)/SE");
		Click ("UISetting(Clone)/SE");
		Click ("UISetting(Clone)/Buttontype");
		Click ("UISetting(Clone)/Camera");
		Assert.Equal ("100%", Text ("UISetting(Clone)/BGM/Text"));
		Assert.Equal ("0%", Text ("UISetting(Clone)/SE/Text"));
		Click ("UISetting(Clone)/Back");
		Assert.NotNull (Driver.Find ("UIStatus(Clone)"));
		// Reloading system data shows the settings were saved, not just displayed.
		dataManager.LoadSystemdata ();
		Assert.Equal (new[] { 100, 0, 1, 1 }, new[] { gameManager.systemData.bgm, gameManager.systemData.se, gameManager.systemData.buttontype, gameManager.systemData.cameramode });
		Click (S + "Back");
		Assert.NotNull (Driver.Find ("UIPlayer(Clone)"));
	}

	[Fact]
	public void DungeonSelectNeedsItemThenMoves () {
		Town ();
		Open ("GATEKEERPER");
		Assert.Equal (dataManager.findLocalText ("gatekeeper0"), Text (T + "Info"));
		Click (T + "Gatekeeper/Help");
		Click ("UIHelp(Clone)/List/Slot0");
		Click (T + "Back");
		Open ("TALK-VILLAGER");
		Assert.Equal ("Villager", Text (T + "Talker"));
		Click (T + "Back");
		Assert.NotNull (Driver.Find ("UIPlayer(Clone)"));
		// With only the first dungeon open the list shows Old Labyrinth; adding Dungeon1-2 and
		// reopening adds a second row with two stars.
		Open ("DUNGEON-GATE");
		Assert.Equal ("Old Labyrinth", Text ("UIDungeon(Clone)/List/Slot0/Name"));
		P.dungeon.Add ("Dungeon1-2");
		Click ("UIDungeon(Clone)/Back");
		Open ("DUNGEON-GATE");
		Assert.Equal ("★★", Text ("UIDungeon(Clone)/List/Slot1/Star"));
		// Move with Dungeon1-2 selected is refused, naming the old key.
		Click ("UIDungeon(Clone)/Move");         // Dungeon1-2, selected first, needs the old key
		Refused ("nodungeonneeditem1", "Old key");
		Click ("UIDungeon(Clone)/List/Slot0");   // Dungeon1-1: selected, then moved into
		Click ("UIDungeon(Clone)/List/Slot0");
		Driver.Wait (3);
		Assert.Equal ("Dungeon1-1", P.dungeonID);
		Assert.Null (Driver.Find ("UIDungeon(Clone)"));
		// A tap after arriving, before the player menu is used.
		Driver.Tap ();
		Driver.Wait (1);
		// The return item is selected, then used; after 4 seconds the hero is in Town1 and the
		// item is spent.
		Give ("RETURN0");                        // in the dungeon: the item menu takes the hero home
		Click ("UIPlayer(Clone)/Action/Item");
		Click (Row ("RETURN0"));
		Click (Row ("RETURN0"));
		Driver.Wait (4);
		Assert.Equal ("Town1", P.dungeonID);
		Assert.Equal (0, P.getBagItemuNum ("RETURN0"));
	}

	[Fact]
	public void CheatPanelInDebugMode () {
		Town ();
		// Debug mode shows the Cheat button in the settings.
		gameManager.debugmode = true;
		Click ("UIPlayer(Clone)/Action/Chara");
		Click ("UIStatus(Clone)/Setting");
		Click ("UISetting(Clone)/Cheat");
		const string C = "UICheat(Clone)/";
		// The pass keys are pressed in this order; afterwards the pass panel is gone.
		foreach (char k in "5550000008C5550000009") Click (C + "Pass/Key" + k);
		Assert.Null (Driver.Find (C + "Pass"));
		// Text is typed into the fields and their buttons set gold, clear the SHOP flag and toggle
		// two switches.
		Driver.Type (C + "Cheat/Gold", "1234");
		Click (C + "Cheat/SetGold");
		Assert.Equal (1234, P.gold);
		P.setEventFlag ("SHOP", 3);
		Driver.Type (C + "Cheat/Event", "SHOP");
		Click (C + "Cheat/ResetFlag");
		Assert.Equal (0, P.getEventFlag (null, "SHOP"));
		Driver.Click (C + "Cheat/Noupdata");
		Driver.Click (C + "Cheat/Teamnoinaction");
		Assert.True (gameManager.noupdata && gameManager.team_noinaction);
		// The move goes to Dungeon1-1 at (12, 14) and closes the cheat panel.
		Driver.Type (C + "Cheat/Dungeonid", "Dungeon1-1");
		Driver.Type (C + "Cheat/X", "12");
		Driver.Type (C + "Cheat/Y", "14");
		Click (C + "Cheat/Move");
		Driver.Wait (2);
		Assert.Equal ("Dungeon1-1", P.dungeonID);
		Assert.Equal (12, Hero.getLocationX ());
		Assert.Null (Driver.Find ("UICheat(Clone)"));
	}
}
