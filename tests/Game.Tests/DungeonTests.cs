using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

// The dungeon through UIPlayer's buttons: walking and turning, fights, skills, map events, chests
// and traps, death, a boss kill and the ending, and the rewarded videos.
public class DungeonTests {
	const string P = "UIPlayer(Clone)/";
	const string Yes = "UIDialog(Clone)/Dialog/Yes";
	const string Ok = "UIDialog(Clone)/Dialog/Ok";
	static PlayData pd { get { return gameManager.playData; } }
	static CharData hero { get { return gameManager.playData.getHeroData (); } }

	// A new game put straight into an area: the hero at (x, y) facing direct, the area built afresh.
	static void Enter (string dungeon, int x, int y, int direct, params string[] bag) {
		GameFixture.Boot ();
		Random.InitState (4);
		gameManager.playData = new PlayData ();
		pd.init ();
		pd.progressEvent ("TUTORIAL");
		pd.dungeonID = dungeon;
		hero.setLocationX (x);
		hero.setLocationY (y);
		hero.setDirect (direct);
		foreach (string id in bag) {
			Add (id);
		}
		Driver.LoadScene ("Dungeon");
		Driver.Wait (0.5f);
	}

	static string Add (string id) {
		ItemData item = dataManager.findItemDB (id);
		item.init (1, 1);
		return pd.addBagItemData (item);
	}

	// One press of a UIPlayer button, then time for the turn.
	static void Press (string button, float wait = 1) {
		Driver.Press (P + button);
		Driver.Step ();
		Driver.Release (P + button);
		Driver.Wait (wait);
	}

	static readonly string[] Dir = { "Up", "RightUp", "Right", "RightDown", "Down", "LeftDown", "Left", "LeftUp" };

	// Enter the area beside an event and press toward it.
	static void Meet (string dungeon, int x, int y, int direct, params string[] bag) {
		Enter (dungeon, x, y, direct, bag);
		Driver.Log.Clear ();
		Press ("Move/" + Dir[direct]);
	}

	static void Drive (EventData e) {
		gameManager.mainManager.GetComponent<eventManager> ().driveEvent (e);
		Driver.Wait (1);
	}

	static string Cell (string name) {
		foreach (string line in Driver.World ().Split ('\n')) {
			if (line.StartsWith (name + " (")) {
				return line.Substring (name.Length + 1);
			}
		}
		return null;
	}

	static CharData Enemy (string id) {
		return pd.activechardata.Find (c => c.getID () == id);
	}

	// 1. New game: the story, then Town1 with the panel and the area's banner.
	[Fact]
	public void NewGameReachesTownWithPanel () {
		GameFixture.Boot ();
		Driver.Click ("UITitle/buttonobj/buttonNewgame");
		Driver.Wait (3);
		Assert.Equal ("Story", Driver.scene);
		Driver.Click ("UIStory/Next");
		Driver.Wait (1);
		Assert.Equal ("Dungeon", Driver.scene);
		string screen = Driver.Screen ();
		Assert.Contains ("UIDungeonName(Clone)/Name: Town", screen);
		Assert.Contains ("UITutorial(Clone)/Text: ", screen);
		Assert.DoesNotContain (P, screen);
		Driver.Tap ();
		Driver.Wait (1);
		screen = Driver.Screen ();
		Assert.DoesNotContain ("UITutorial", screen);
		Assert.Contains ("HeroStatus/HP: HP 100/100", screen);
		Assert.Contains ("HeroStatus/Gold: 500 G", screen);
		Assert.Contains ("[button] " + P + "Action/Item", screen);
		Assert.Equal ("(15,10) 0", Cell ("Hero"));
	}

	// 1. Continue: the save the panel wrote brings back the area and the cell.
	[Fact]
	public void ContinueReachesSavedPlace () {
		string prefs = GameFixture.NewPrefs ();
		GameFixture.NewGame (prefs);
		Press ("Move/Up");
		Press ("Move/Up");
		Driver.Click (P + "Action/Chara");
		Driver.Wait (1);
		Driver.Click ("UIStatus(Clone)/Back");
		Driver.Wait (1);
		GameFixture.Boot (prefs);
		Driver.Click ("UITitle/buttonobj/buttonContinue");
		Driver.Wait (5);
		Assert.Equal ("Dungeon", Driver.scene);
		Assert.Equal ("(15,12) 0", Cell ("Hero"));
		Assert.Contains ("HeroStatus/HP: HP 100/100", Driver.Screen ());
	}

	// 2. The facing direction steps and a turn passes (food goes down); another direction only
	// turns, with no turn passing; a wall only bumps.
	[Fact]
	public void StepTurnAndBumpAWall () {
		Enter ("Dungeon1-1", 15, 9, 0);
		Press ("Move/Up");
		Assert.Equal ("(15,10) 0", Cell ("Hero"));
		Assert.Contains ("HeroStatus/Food: Food 999", Driver.Screen ());
		Press ("Move/Left");
		Assert.Equal ("(15,10) 6", Cell ("Hero"));
		Assert.Contains ("HeroStatus/Food: Food 999", Driver.Screen ());
		Driver.Log.Clear ();
		Press ("Move/Left");
		Assert.Equal ("(15,10) 6", Cell ("Hero"));
		Assert.Contains ("play hit", Driver.Log);
	}

	// 2. A held button acts again each turn until it is let go.
	[Fact]
	public void HeldButtonRepeatsEachTurn () {
		Enter ("Town1", 15, 10, 0);
		Driver.Press (P + "Move/Up");
		Driver.Wait (1.5f);
		Driver.Release (P + "Move/Up");
		Driver.Wait (1);
		Assert.True (hero.getLocationY () > 12);
		int y = hero.getLocationY ();
		Driver.Wait (1);
		Assert.Equal (y, hero.getLocationY ());
		Assert.Contains ("HeroStatus/Food: Food " + (1000 - (y - 10)), Driver.Screen ());
	}

	// 2. Camera mode 1 turns every direction button one step clockwise; modes 0 and 2 use them as labelled.
	[Fact]
	public void DirectionButtonsFollowCameraMode () {
		Enter ("Town1", 15, 12, 0);
		foreach (int[] m in new[] { new[] { 0, 2 }, new[] { 1, 3 }, new[] { 1, 1 } }) {
			gameManager.systemData.cameramode = m[0];
			gameManager.mainManager.GetComponent<dungeonManager> ().startDungeon (false);
			Driver.Step ();
			Press (m[1] == 1 ? "Move/Up" : "Move/Right");
			Assert.Equal ("(15,12) " + m[1], Cell ("Hero"));
		}
	}

	// 2. Walking off the map edge enters the neighbouring area at the far side; the gate lists it from then on.
	[Fact]
	public void LeavingTheEdgeEntersTheNextArea () {
		Enter ("Dungeon1-1", 15, 22, 0);
		Press ("Move/Up", 3);
		Assert.Equal ("Dungeon1-2", pd.dungeonID);
		Assert.Equal ("(15,8) 0", Cell ("Hero"));
		Assert.Contains ("UIDungeonName(Clone)/Name: Old Labyrinth", Driver.Screen ());
		Assert.Contains ("Boss0 (15,19) 4", Driver.World ());
		Assert.Equal (new List<string> { "Dungeon1-1", "Dungeon1-2" }, pd.dungeon);
		Assert.Equal (2, pd.maxdungeonlevel);
	}

	// 2. Over the weight limit, or with more items than the bag holds, steps and auto are refused.
	[Fact]
	public void OverWeightOrFullBagRefusesSteps () {
		Enter ("Town1", 15, 10, 0, "AXE0", "AXE0", "AXE0", "AXE0", "AXE0", "AXE0", "AXE0");
		Assert.Contains ("HeroStatus/Comment: Too heavy to move.", Driver.Screen ());
		Driver.Log.Clear ();
		Press ("Move/Up");
		Assert.Contains ("play error", Driver.Log);
		Assert.Equal ("(15,10) 0", Cell ("Hero"));
		pd.bagitemdata.Clear ();
		for (int i = 0; i <= gameManager.maxbag; i++) {
			Add ("GEM");
		}
		foreach (string b in new[] { "Move/Up", "Action/Auto" }) {
			Driver.Log.Clear ();
			Press (b);
			Assert.Contains ("play error", Driver.Log);
			Assert.Contains ("HeroStatus/Comment: Too many items to move.", Driver.Screen ());
		}
		Assert.Equal ("(15,10) 0", Cell ("Hero"));
		pd.bagitemdata.RemoveAt (0);
		Press ("Move/Up");
		Assert.Equal ("(15,11) 0", Cell ("Hero"));
	}

	// The Boot scene's debug switches: the peddler forced, one lock and trap on every chest, one
	// enemy in every enemy's place, walls walked through.
	[Fact]
	public void DebugSwitchesTakeEffect () {
		Enter ("Dungeon1-1", 15, 9, 0);
		gameManager.peddler = gameManager.throughwall = true;
		gameManager.locklevel = 9;
		gameManager.trap = "BOM1";
		gameManager.enemy = "Enemy1";
		pd.mapID = "";
		gameManager.mainManager.GetComponent<dungeonManager> ().moveDungeon (false);
		gameManager.enemy = "";
		Driver.Step ();
		Assert.Contains ("Peddler (13,13) 4", Driver.World ());
		Assert.True (pd.activechardata.TrueForAll (c => c.getID () == "Enemy1"));
		Assert.True (System.Array.TrueForAll (pd.chestdata, c => c == null || (c.locklevel == 9 && c.trap == "BOM1")));
		Press ("Move/Left");
		Press ("Move/Left");
		Assert.Equal ("(14,9) 6", Cell ("Hero"));
	}

	// 3. A melee hit, the enemy hitting back, and its death with exp, gold and its drop.
	[Fact]
	public void MeleeKillsAnEnemyThatFightsBack () {
		Enter ("Dungeon1-1", 11, 15, 6);
		CharData slime = pd.activechardata.Find (c => c.getLocationX () == 10 && c.getLocationY () == 15);
		Press ("Attack/Action1");
		Assert.True (slime.getHp () < 20);
		Assert.Contains ("HeroStatus/Comment: Slime -", Driver.Screen ());
		Assert.True (hero.getHp () < 100);
		Driver.Log.Clear ();
		for (int i = 0; i < 10 && slime.getHp () > 0; i++) {
			Press ("Attack/Action1");
		}
		Assert.Contains ("play delchar", Driver.Log);
		Assert.DoesNotContain (slime, pd.activechardata);
		Assert.Contains ("DROPITEM(1015) (10,15)", Driver.World ());
		Assert.Contains ("HeroStatus/Gold: 510 G", Driver.Screen ());
		Assert.Equal (10, hero.exp);
	}

	// 3. Each blow as the status screen shows it: guard takes its % off (at least 1), evasion % and
	// true_miss miss, the critical rate (per mille) doubles it, getAch1 + 1 blows while the target stands.
	[Fact]
	public void BlowsFollowGuardEvasionCriticalAndCount () {
		Enter ("Dungeon1-1", 11, 15, 6);
		CharData slime = pd.activechardata.Find (c => c.getLocationX () == 10 && c.getLocationY () == 15);
		ItemData armor = pd.findBagItemData (hero.equipment[2] = Add ("ARMOR0"));
		armor.av = 0;
		hero.dex = 0;
		void Hit (string comment) {
			slime.setHp (20);
			Press ("Attack/Action1");
			Assert.Equal (comment, Driver.Find ("HeroStatus/Comment").GetComponent<Text> ().text);
		}
		Hit ("Slime -7 / Hero -3");                 // the slime's 4 less the armour's guard of 10 %
		armor.modify.Add (new Modifing { id = "MODIFY-HARD", level = 90 });
		Hit ("Slime -7 / Hero -1");                 // guard 100 %: at least 1
		armor.av = 100;
		Hit ("Slime -7 / Hero miss");               // evasion 100 %
		hero.dex = 20;
		gameManager.true_miss = true;
		Hit ("Slime miss / Slime miss / Hero miss"); // DEX 20: two blows
		gameManager.true_miss = false;
		hero.dex = 200;
		Hit ("Slime -14 / Slime -14");              // DEX 200: critical 1000 per mille, 11 blows till it falls
		Assert.Equal (0, slime.getHp ());
	}

	// 3. An item's blow from the item menu shows its damage.
	[Fact]
	public void ItemBlowShowsItsDamage () {
		Enter ("Dungeon1-1", 11, 15, 6, "BOMB0");
		hero.dex = 0;
		Driver.Click (P + "Action/Item");
		Driver.Step ();
		Driver.Click ("UIItem(Clone)/List/Slot1");
		Driver.Click ("UIItem(Clone)/buttonuse");
		Driver.Wait (1);
		Assert.Contains ("HeroStatus/Comment: Slime -14", Driver.Screen ());
	}

	// 3. A weapon's cooldown blocks the next blow and fills the bar; shooting needs a ranged
	// weapon, then hits the first one in line.
	[Fact]
	public void CooldownAndShooting () {
		Enter ("Dungeon1-1", 13, 15, 6);
		CharData slime = pd.activechardata.Find (c => c.getLocationX () == 10 && c.getLocationY () == 15);
		hero.equipment[0] = Add ("AXE0");
		gameManager.mainManager.GetComponent<dungeonManager> ().startDungeon (false);
		Driver.Step ();
		Driver.Log.Clear ();
		Press ("Attack/Action2");
		Assert.Contains ("play noequip", Driver.Log);
		Assert.Contains ("HeroStatus/Food: Food 1000", Driver.Screen ());
		Press ("Attack/Action1");               // the axe's cooldown of 2: 1 left after the turn
		Assert.Equal (0.5f, Driver.Find (P + "Attack/Action1/CT").transform.localScale.y);
		Press ("Attack/Action1");
		Assert.Contains ("HeroStatus/Comment: Not ready yet.", Driver.Screen ());
		Assert.Contains ("HeroStatus/Food: Food 999", Driver.Screen ());
		hero.equipment[1] = Add ("BOW0");
		gameManager.mainManager.GetComponent<dungeonManager> ().startDungeon (false);
		Driver.Step ();
		Assert.Contains (P + "Attack/Action2/Text: SHOOT", Driver.Screen ());
		Press ("Attack/Action2");
		Assert.True (slime.getHp () < 20);
		Assert.Equal (0.5f, Driver.Find (P + "Attack/Action2/CT").transform.localScale.y);
		Press ("Attack/Action2");
		Assert.Contains ("HeroStatus/Comment: Not ready yet.", Driver.Screen ());
		Press ("Move/Wait");
		Assert.Equal (0f, Driver.Find (P + "Attack/Action2/CT").transform.localScale.y);
	}

	// 3. Waiting passes a turn and an enemy nearby comes; auto walks the hero toward it and hits.
	[Fact]
	public void WaitLetsEnemiesComeAndAutoFights () {
		Enter ("Dungeon1-1", 13, 15, 6);
		CharData slime = pd.activechardata.Find (c => c.getLocationX () == 10 && c.getLocationY () == 15);
		Press ("Move/Wait");
		Assert.Equal (11, slime.getLocationX ());
		Assert.Contains ("HeroStatus/Food: Food 999", Driver.Screen ());
		Press ("Action/Auto");
		Assert.Equal ("(12,15) 6", Cell ("Hero"));
		Press ("Action/Auto");
		Assert.True (slime.getHp () < 20);
	}

	// 4. A skill from the shortcut panel costs SP and starts its cooldown; refusals say why.
	[Fact]
	public void SkillFromShortcutPanel () {
		Enter ("Dungeon1-1", 11, 15, 6);
		CharData slime = pd.activechardata.Find (c => c.getLocationX () == 10 && c.getLocationY () == 15);
		Driver.Click (P + "Action/Skill");
		Driver.Step ();
		Assert.Contains ("[button] " + P + "Shortcut/Skill0", Driver.Screen ());
		Assert.Equal (0f, Driver.Find (P + "Shortcut/Skill2/ctimage").transform.localScale.y);   // empty: no bar
		Driver.Click (P + "Action/Skill");       // again: the panel closes, then opens once more
		Driver.Step ();
		Assert.DoesNotContain ("Shortcut", Driver.Screen ());
		Driver.Click (P + "Action/Skill");
		Driver.Step ();
		Driver.Click (P + "Shortcut/Skill0");
		Driver.Wait (1);
		Assert.Contains ("HeroStatus/SP: SP 25/30", Driver.Screen ());
		Assert.True (slime.getHp () < 20);
		Assert.DoesNotContain ("Shortcut", Driver.Screen ());
		Driver.Click (P + "Action/Skill");
		Driver.Step ();
		Assert.Equal (2f / 3f, Driver.Find (P + "Shortcut/Skill0/ctimage").transform.localScale.y, 3);
		Driver.Log.Clear ();
		Driver.Click (P + "Shortcut/Skill0");
		Driver.Step ();
		Assert.Contains ("play error", Driver.Log);
		Assert.Contains ("HeroStatus/Comment: Not ready yet.", Driver.Screen ());
		Driver.Wait (1);
		hero.setSp (0);
		Driver.Click (P + "Shortcut/Skill1");
		Driver.Step ();
		Assert.Contains ("HeroStatus/Comment: " + dataManager.findLocalText ("CANTSKILL-SHORTSP"), Driver.Screen ());
		Driver.Wait (1);
		Driver.Log.Clear ();
		Driver.Click (P + "Shortcut/Skill2");
		Driver.Wait (1);
		Assert.Contains ("play noequip", Driver.Log);
	}

	// 4. Holding block info shows the map, the area's name and a label over each other character.
	[Fact]
	public void BlockInfoOnAndOff () {
		Enter ("Dungeon1-1", 11, 15, 6);
		Driver.Press (P + "Action/Block");
		Driver.Step ();
		string screen = Driver.Screen ();
		Assert.Contains (P + "DungeonName: Old Labyrinth 1F", screen);
		Assert.Contains ("Hero/StatusBox/NameView(Clone)/Name: Slime", screen);
		Assert.Contains ("Hero/StatusBox/NameView(Clone)/Name: Goblin", screen);
		Assert.NotNull (Driver.Find ("UIMap(Clone)"));
		Driver.Release (P + "Action/Block");
		Driver.Step ();
		Assert.DoesNotContain ("NameView", Driver.Screen ());
		Assert.Null (Driver.Find ("UIMap(Clone)"));
	}

	// 5. Facing a townsperson, a sign, the road's end, the gate or a facility opens what it offers;
	// when it is closed the panel takes input again.
	[Theory]
	[InlineData (11, 12, 0, "UITalk(Clone)/Info: 「They say the door in the labyrinth is locked.」", "UITalk(Clone)/Back")]
	[InlineData (17, 14, 0, "UIDialog(Clone)/Dialog/Info: The labyrinth lies through the north gate.", Ok)]
	[InlineData (21, 15, 2, "UIDialog(Clone)/Dialog/Info: A landslide blocks the east road.", Ok)]
	[InlineData (15, 17, 0, "[button] UIDungeon(Clone)/", "UIDungeon(Clone)/Back")]
	[InlineData (10, 19, 0, "[button] UITalk(Clone)/Shop/Buy", "UITalk(Clone)/Back")]
	[InlineData (12, 19, 0, "[button] UITalk(Clone)/Peddler/Buy", "UITalk(Clone)/Back;UITalk(Clone)/PeddlerYesNo/Yes")]
	[InlineData (14, 19, 0, "[button] UITalk(Clone)/Blacksmith/Modify", "UITalk(Clone)/Back")]
	[InlineData (16, 19, 0, "[button] UITalk(Clone)/Inn/Stay", "UITalk(Clone)/Back")]
	[InlineData (18, 19, 0, "[button] UITalk(Clone)/Guild/Training", "UITalk(Clone)/Back")]
	[InlineData (20, 19, 0, "[button] UITalk(Clone)/Bank/Gold", "UITalk(Clone)/Back")]
	[InlineData (13, 17, 0, "[button] UITalk(Clone)/Gatekeeper/Help", "UITalk(Clone)/Back")]
	public void TownEventOpensAndCloses (int x, int y, int direct, string shown, string close) {
		Meet ("Town1", x, y, direct);
		Assert.Contains (shown, Driver.Screen ());
		foreach (string b in close.Split (';')) {
			Driver.Click (b);
			Driver.Wait (1.5f);
		}
		Press ("Move/Down");
		Assert.Equal ("(" + x + "," + y + ") 4", Cell ("Hero"));
	}

	// 5. SELL sells the asked item for its price; CHANGE trades it for another; each hands the turn back.
	[Fact]
	public void SellAndChange () {
		Meet ("Town1", 19, 12, 0);
		Assert.Contains ("UIDialog(Clone)/Dialog/Info: Will you sell me a potion?", Driver.Screen ());
		Driver.Click (Yes);
		Driver.Wait (1);
		Assert.Equal (550, pd.gold);
		Assert.Equal (0, pd.getBagItemuNum ("POTION0"));
		Press ("Move/Down");
		Assert.Equal ("(19,12) 4", Cell ("Hero"));
		Meet ("Town1", 9, 14, 0);
		Assert.Contains ("UIDialog(Clone)/Dialog/Info: Trade a potion for a bomb?", Driver.Screen ());
		Driver.Click (Yes);
		Driver.Wait (1);
		Assert.Equal (0, pd.getBagItemuNum ("POTION0"));
		Assert.Equal (1, pd.getBagItemuNum ("BOMB0"));
		Press ("Move/Down");
		Assert.Equal ("(9,14) 4", Cell ("Hero"));
	}

	// 5. RETURN and MOVE ask first (no stays), NEXT goes at once, WARP goes with its own sound.
	[Fact]
	public void ReturnMoveNextWarp () {
		Meet ("Dungeon1-1", 15, 9, 4);
		Assert.Contains ("UIDialog(Clone)/Dialog/Info: Go back to the town?", Driver.Screen ());
		Driver.Click (Yes);
		Driver.Wait (3);
		Assert.Equal ("Town1", pd.dungeonID);
		Assert.Equal ("(15,17) 4", Cell ("Hero"));
		Meet ("Dungeon1-2", 9, 20, 0);
		Assert.Contains ("UIDialog(Clone)/Dialog/Info: Go down the stairs?", Driver.Screen ());
		Driver.Click ("UIDialog(Clone)/Dialog/No");
		Driver.Wait (1);
		Press ("Move/Right");
		Assert.Equal ("(9,21) 2", Cell ("Hero"));
		Meet ("Dungeon1-2", 21, 20, 0);
		Driver.Wait (3);
		Assert.Equal ("Dungeon1-1", pd.dungeonID);
		Assert.Equal ("(21,18) 0", Cell ("Hero"));
		Meet ("Dungeon1-1", 21, 12, 0);
		Driver.Wait (3);
		Assert.Contains ("play warp", Driver.Log);
		Assert.Equal ("Town1", pd.dungeonID);
		Assert.Equal ("(15,10) 0", Cell ("Hero"));
	}

	// 5. A locked door refuses without its key (the fixed CHEST gives it) and opens with it, once.
	[Fact]
	public void KeyChestAndDoor () {
		Meet ("Dungeon1-1", 15, 19, 0);
		Assert.Equal ("(21,19) 0", Cell ("Chest(CHEST-KEY0)"));
		Assert.Equal ("(15,20) 0", Cell ("Door(DOOR-KEY0)"));
		Assert.Contains ("play error", Driver.Log);
		Assert.Contains ("UIDialog(Clone)/Dialog/Info: It is locked.", Driver.Screen ());
		Driver.Click (Ok);
		Drive (dataManager.findEventDB ("CHEST-KEY0"));
		Driver.Wait (1);
		Assert.Contains ("UIDialog(Clone)/Getitem/Name: 「Old key」", Driver.Screen ());
		Assert.Null (Cell ("Chest(CHEST-KEY0)"));
		Driver.Tap ();
		Driver.Wait (1);
		Assert.Equal (1, pd.getBagItemuNum ("EVENT-KEY0"));
		Driver.Log.Clear ();
		Press ("Move/Up");
		Assert.Contains ("play open", Driver.Log);
		Assert.Contains ("UIDialog(Clone)/Dialog/Info: The key opens the door.", Driver.Screen ());
		Assert.Null (Cell ("Door(DOOR-KEY0)"));
		Driver.Click (Ok);
		Driver.Wait (1);
		Press ("Move/Up");
		Assert.Equal ("(15,20) 0", Cell ("Hero"));
	}

	// 5. Floor events: a fake wall vanishes, a pit drops the hero a floor, air refills, a wall
	// bumps, a switch records itself, drops are picked up (life and mind heal 9 to 11 % of HP and SP).
	[Fact]
	public void FloorEvents () {
		Enter ("Dungeon1-1", 9, 15, 0);
		Assert.Equal ("(9,16) 0", Cell ("Fakewall1"));
		Assert.Equal ("(15,12) 0", Cell ("DROPITEM(1512)"));
		Assert.Equal ("(19,15) 0", Cell ("DROPITEM(1915)"));
		Press ("Move/Up");
		Assert.Contains ("play delchar", Driver.Log);
		Assert.Null (Cell ("Fakewall1"));
		Assert.Equal (1, pd.getEventFlag (null, "FAKE1"));
		Meet ("Dungeon1-1", 20, 18, 4);
		Driver.Wait (3);
		Assert.Contains ("play pitfall", Driver.Log);
		Assert.Equal ("Dungeon1-2", pd.dungeonID);
		Assert.Equal ("(20,14) 4", Cell ("Hero"));
		Meet ("Dungeon1-1", 9, 12, 0);
		Assert.Equal (1000, pd.air);
		Meet ("Dungeon1-1", 21, 18, 2);
		Assert.Contains ("play hit", Driver.Log);
		Assert.Equal ("(21,18) 2", Cell ("Hero"));
		Meet ("Dungeon1-1", 9, 18, 7);
		Assert.Equal (1, pd.getEventFlag (null, "SWITCH1"));
		Press ("Move/Down");
		Assert.Equal ("(9,18) 4", Cell ("Hero"));
		Enter ("Dungeon1-1", 15, 11, 0);
		hero.setHp (50);
		Press ("Move/Up");
		Assert.InRange (hero.getHp (), 59, 61);
		Assert.Null (Cell ("DROPITEM(1512)"));
		Enter ("Dungeon1-1", 18, 15, 2);
		hero.setSp (0);
		Press ("Move/Right");
		Assert.InRange (hero.getSp (), 2, 3);
		Assert.Null (Cell ("DROPITEM(1915)"));
	}

	// 5. GET gives the lamp unless one is held; KEYSWITCH opens the gate with the key; BIGHALL lights the hall
	// with the lamp and sets eight lids, once; each refuses without its item.
	[Fact]
	public void GetKeyswitchBighall () {
		Meet ("Dungeon1-2", 9, 12, 0);
		Assert.Contains ("UIDialog(Clone)/Dialog/Info: A lamp lies here. Take it?", Driver.Screen ());
		Driver.Click (Yes);
		Driver.Wait (2);
		Assert.Equal (1, pd.getBagItemuNum ("EVENT-LAMP0"));
		Assert.Contains ("UIDialog(Clone)/Getitem/Name: 「Unlit lamp」", Driver.Screen ());
		Meet ("Dungeon1-2", 9, 12, 0, "EVENT-LAMP0");
		Assert.Contains ("UIDialog(Clone)/Dialog/Info: Nothing is left.", Driver.Screen ());
		Meet ("Dungeon1-2", 20, 12, 2);
		Assert.Contains ("UIDialog(Clone)/Dialog/Info: There is a keyhole.", Driver.Screen ());
		Meet ("Dungeon1-2", 20, 12, 2, "EVENT-KEY0");
		Assert.Equal ("(22,12) 0", Cell ("Gate2"));
		Driver.Click (Yes);
		Driver.Wait (1);
		Assert.Contains ("play open", Driver.Log);
		Assert.Null (Cell ("Gate2"));
		Assert.Contains ("Gateopen(Clone) (22,12)", Driver.World ());
		Assert.Equal (0, pd.getBagItemuNum ("EVENT-KEY0"));
		Meet ("Dungeon1-2", 13, 12, 2);
		Assert.Contains ("UIDialog(Clone)/Dialog/Info: Too dark to see anything.", Driver.Screen ());
		Meet ("Dungeon1-2", 13, 12, 2, "EVENT-LAMP0");
		Driver.Click (Yes);
		Driver.Wait (6);
		Assert.Equal (8, Driver.World ().Split ("Stonelid(STONELID").Length - 1);
		Assert.Equal (1, pd.getEventFlag (null, "BIGHALL8"));
		Press ("Move/Right");                   // lit once: no second lighting
		Assert.DoesNotContain ("UIDialog", Driver.Screen ());
	}

	// 5. KEYMOVE and TALKEXCHANGE (no shipped event uses them): refused without the item, done with it.
	[Fact]
	public void KeymoveAndTalkexchange () {
		EventData door = new EventData { category = "KEYMOVE", needitem1 = "EVENT-KEY0", t_dungeon = "Dungeon1-1", t_x = 15, t_y = 9 };
		door.comment1 = new[] { "", "Locked." };
		door.comment2 = new[] { "", "Go in?" };
		EventData trade = new EventData { category = "TALKEXCHANGE", eventid = "TRADE1", needitem1 = "BOMB0", drop = "RING0", delitem1 = "BOMB0", cameraobj = "Villager" };
		trade.comment1 = new[] { "", "Bring a bomb." };
		trade.comment2 = new[] { "", "A ring for your bomb?" };
		Enter ("Town1", 11, 12, 0);
		Drive (door);
		Assert.Contains ("UIDialog(Clone)/Dialog/Info: Locked.", Driver.Screen ());
		Driver.Click (Ok);
		Drive (trade);
		Assert.Contains ("UITalk(Clone)/Info: 「Bring a bomb.」", Driver.Screen ());
		Driver.Click ("UITalk(Clone)/Back");
		Driver.Wait (1);
		Add ("BOMB0");
		Drive (trade);
		Driver.Click ("UITalk(Clone)/YesNo/Yes");
		Driver.Wait (1);
		Assert.Contains ("UIDialog(Clone)/Getitem/Name: 「Ring of saving」", Driver.Screen ());
		Assert.Equal (0, pd.getBagItemuNum ("BOMB0"));
		Assert.Equal (1, pd.getEventFlag (null, "TRADE1"));
		Add ("EVENT-KEY0");
		Drive (door);
		Driver.Click (Yes);
		Driver.Wait (3);
		Assert.Equal ("Dungeon1-1", pd.dungeonID);
	}

	// 6. An unlocked chest opens its item list; taking each item closes it and gives the panel back.
	[Fact]
	public void ChestLootTakenThroughList () {
		Meet ("Dungeon1-1", 10, 19, 6);
		Driver.Wait (1);
		string screen = Driver.Screen ();
		Assert.Contains ("UIItem(Clone)/List/Slot0/Name: Healing potion", screen);
		Assert.Contains ("UIItem(Clone)/List/Slot1/Name: Gold", screen);
		Assert.DoesNotContain (P, screen);
		Assert.Null (Cell ("Chest(CHESTRANDOM0)"));
		Driver.Click ("UIItem(Clone)/buttonget");
		Driver.Click ("UIItem(Clone)/buttonget");
		Driver.Wait (1);
		Assert.Equal (2, pd.getBagItemuNum ("POTION0"));
		Assert.Equal (600, pd.gold);
		Assert.DoesNotContain ("UIItem", Driver.Screen ());
		Assert.Null (pd.chestdata[0]);
		Press ("Move/Down");
		Assert.Equal ("(10,19) 4", Cell ("Hero"));
	}

	// 6. A locked chest shakes while the lock is tried; picked, it opens, else its trap goes off.
	[Fact]
	public void LockedChestOpensOrSetsOffItsTrap () {
		Meet ("Dungeon1-1", 12, 19, 2);
		Driver.Wait (3);
		Assert.Equal (4, Driver.Log.FindAll (l => l == "play unlock").Count);
		Assert.Contains ("UIItem(Clone)/List/Slot0/Name: Short sword", Driver.Screen ());
		Enter ("Dungeon1-1", 12, 19, 2);
		hero.dex = 0;
		Press ("Move/Right", 4);
		Assert.DoesNotContain ("UIItem", Driver.Screen ());
		Assert.Equal (1, hero.getStatusLevel ("POISON"));
		Assert.Null (Cell ("Chest(CHESTRANDOM1)"));
		// Poison takes its level each turn; team_noinaction keeps the hero at 1 HP.
		pd.activechardata.Clear ();
		Press ("Move/Wait");
		Assert.Equal (99, hero.getHp ());
		gameManager.team_noinaction = true;
		hero.setHp (1);
		Press ("Move/Wait");
		gameManager.team_noinaction = false;
		Assert.Equal (1, hero.getHp ());
	}

	// 6. Each trap of a chest whose lock was not picked: its sound and what it does to the hero.
	[Theory]
	[InlineData ("NOTRAP", "delete", "HP 100/100", 0)]
	[InlineData ("STATUSATTACK", "statusdown", "HP 100/100", 0)]
	[InlineData ("POISON2", "poison", "HP 100/100", 3)]
	[InlineData ("BOM1", "blast1", "HP 50/100", 0)]
	[InlineData ("BOM2", "blast2", "HP 1/100", 0)]
	[InlineData ("SPATTACK1", "poison", "SP 15/30", 0)]
	[InlineData ("SPATTACK2", "poison", "SP 0/30", 0)]
	[InlineData ("TELEPORTER", "landing", "HP 100/100", 0)]
	[InlineData ("MIMIC", "mimic", "HP 100/100", 0)]
	public void ChestTrap (string trap, string se, string status, int poison) {
		Enter ("Dungeon1-1", 10, 19, 6);
		pd.chestdata[0].trap = trap;
		Assert.Equal ("(9,19) 0", Cell ("Chest(CHESTRANDOM0)"));
		hero.dex = 0;
		Driver.Log.Clear ();
		Press ("Move/Left", 5);
		Assert.Contains ("play " + se, Driver.Log);
		Assert.Contains (status, Driver.Screen ());
		Assert.Equal (poison, hero.getStatusLevel ("POISON"));
		Assert.Null (Cell ("Chest(CHESTRANDOM0)"));
		Assert.Equal (0, pd.gold - 500);
		Assert.Equal (trap == "TELEPORTER", Cell ("Hero") != "(10,19) 6");
		Assert.Equal (trap == "MIMIC", Cell ("Mimic0") != null);
		Assert.Equal (trap == "STATUSATTACK", new List<string> { "SLEEP", "CONFUSION", "SMOKE", "WEAKENING", "SOFTENING", "BLUNTING", "PARALYSIS" }.Exists (k => hero.getStatusLevel (k) > 0));
	}

	// 6. A movie chest asks first: yes with the video watched opens it, no leaves it empty.
	[Fact]
	public void MovieChestYesAndNo () {
		Meet ("Dungeon1-1", 16, 19, 2);
		Assert.Contains ("UIDialog(Clone)/Dialog/Info: Watch a video to open the chest?", Driver.Screen ());
		GameFixture.Ad (ShowResult.Finished);
		Driver.Click (Yes);
		Driver.Wait (3);
		Assert.Contains ("interstitial CHEST (no ad shown)", Driver.Log);
		Assert.Contains ("UIItem(Clone)/List/Slot0/Name: Gems", Driver.Screen ());
		Meet ("Dungeon1-1", 16, 19, 2);
		Assert.Equal ("(17,19) 0", Cell ("Chest(CHESTMOVIE2)"));
		Driver.Click ("UIDialog(Clone)/Dialog/No");
		Driver.Wait (3);
		Assert.Contains ("play delete", Driver.Log);
		Assert.DoesNotContain ("UIItem", Driver.Screen ());
		Assert.Null (Cell ("Chest(CHESTMOVIE2)"));
		Assert.Null (pd.chestdata[2]);
	}

	// 7. The hero falls: UIGameover shrinks in, then offers the ad (the bag comes back) when the
	// last one is long enough ago, else only the way home (only what is worn stays).
	[Fact]
	public void DeathOffersAdOrGoesHome () {
		foreach (bool ad in new[] { true, false }) {
			Enter ("Dungeon1-1", 11, 15, 6, "ARMOR0");
			hero.setHp (1);
			pd.lastgameover = ad ? System.DateTime.MinValue : System.DateTime.Now;
			Press ("Move/Wait");
			PlayData saved = dataManager.LoadPlaydata ();   // saved as fallen: what Continue gives
			Assert.Equal ("Town1", saved.dungeonID);
			Assert.Equal (0, saved.getBagItemuNum ("ARMOR0"));
			string screen = Driver.Screen ();
			Assert.Contains ("play Gameover", Driver.Log);
			Assert.Contains ("UIGameover(Clone)/Text: You have fallen..." + (ad ? "\nWatch a video to keep your bag." : ""), screen);
			Assert.DoesNotContain ("[button]", screen);
			Assert.DoesNotContain (P, screen);
			Driver.Wait (2);
			screen = Driver.Screen ();
			Assert.Equal (ad, screen.Contains ("[button] UIGameover(Clone)/Movie/Watch"));
			Assert.Equal (!ad, screen.Contains ("[button] UIGameover(Clone)/Home"));
			if (ad) {
				Driver.Click ("UIGameover(Clone)/Movie/Watch");
				Driver.Step ();
				Assert.Contains ("UIDialog(Clone)/Dialog/Info: Watch a video to keep your bag?", Driver.Screen ());
				Driver.Click (Yes);
			} else {
				Driver.Click ("UIGameover(Clone)/Home");
			}
			Driver.Wait (3);
			Assert.Equal (ad, Driver.Log.Contains ("interstitial GAMEOVER (no ad shown)"));
			Assert.DoesNotContain ("UIGameover", Driver.Screen ());
			Assert.Contains ("HeroStatus/HP: HP 100/100", Driver.Screen ());
			Assert.Equal ("Town1", pd.dungeonID);
			Assert.Equal ("(15,10) 0", Cell ("Hero"));
			Assert.Equal (ad ? 1 : 0, pd.getBagItemuNum ("ARMOR0"));
		}
	}

	// 7. Killing the boss: UIClear with its reward, the boss chest, then the last dungeon's ending
	// pages, the staff roll and back to the title; Continue plays the dungeon's music again.
	[Fact]
	public void BossKillClearsAndEnds () {
		Enter ("Dungeon1-2", 15, 18, 0);
		Enemy ("Boss0").setHp (1);
		Press ("Attack/Action1", 7);
		string screen = Driver.Screen ();
		Assert.Contains ("UIClear(Clone)/Text0: Old Labyrinth", screen);
		Assert.Contains ("UIClear(Clone)/Reward/Text: Ring of saving", screen);
		Assert.Contains ("[button] UIClear(Clone)/Button", screen);
		Assert.Equal ("(15,19) 0", Cell ("Bosschest(CHESTBOSS)"));
		Drive (pd.chestevent[pd.bosschestno]);
		Driver.Wait (1);
		Assert.Contains ("UIItem(Clone)/List/Slot0/Name: Ring of saving", Driver.Screen ());
		Driver.Click ("UIItem(Clone)/buttonget");
		Driver.Step ();
		Assert.Equal (1, pd.getBagItemuNum ("RING0"));
		Assert.Null (Cell ("Bosschest(CHESTBOSS)"));
		Driver.Click ("UIClear(Clone)/Button");
		Driver.Wait (4);
		Assert.DoesNotContain ("UIClear", Driver.Screen ());
		Assert.Contains ("UIEvent(Clone)/Info: The ogre has fallen and the labyrinth is quiet again.", Driver.Screen ());
		Driver.Click ("UIEvent(Clone)/Next");
		Driver.Step ();
		Assert.Contains ("UIEvent(Clone)/Info: The town will tell of its hero for years to come.", Driver.Screen ());
		Driver.Click ("UIEvent(Clone)/Next");
		Driver.Wait (2);
		Assert.Equal ("Ending", Driver.scene);
		Assert.DoesNotContain ("UIEnding/Roll", Driver.Screen ());
		Driver.Wait (3);
		Assert.Contains ("UIEnding/Roll: Thank you for playing!", Driver.Screen ());
		Assert.DoesNotContain ("[button]", Driver.Screen ());
		Driver.Wait (101);
		Driver.Click ("UIEnding/Button");
		Driver.Step ();
		Assert.Equal ("Title", Driver.scene);
		Driver.Log.Clear ();
		Driver.Click ("UITitle/buttonobj/buttonContinue");
		Driver.Wait (4);
		Assert.Contains ("play Dungeon1", Driver.Log);
	}

	// 8. The rewarded videos behind the blacksmith's, the movie chest's and the fallen hero's yes:
	// with no ad ready each gives its fail result, a skipped one its skip result, a finished one the
	// reward (gems, the chest opened, the whole bag kept).
	[Fact]
	public void RewardedVideosGiveTheirResults () {
		foreach (ShowResult r in new[] { ShowResult.Failed, ShowResult.Skipped, ShowResult.Finished }) {
			Enter ("Town1", 15, 10, 0);
			string error = dataManager.findLocalText (r == ShowResult.Failed ? "errormovie1" : "errormovie0");
			Drive (dataManager.findEventDB ("BLACKSMITH"));
			GameFixture.Ad (r);
			Driver.Click ("UITalk(Clone)/Movie/Movie");
			Driver.Step ();
			Driver.Click (Yes);
			Driver.Step ();
			Assert.Equal (r == ShowResult.Finished ? 200 : 0, pd.gem);
			Assert.Equal (r != ShowResult.Finished, Driver.Screen ().Contains (error));
			Meet ("Dungeon1-1", 16, 19, 2);
			GameFixture.Ad (r);
			Driver.Click (Yes);
			Driver.Wait (3);
			Assert.Equal (r == ShowResult.Finished, Driver.Screen ().Contains ("UIItem(Clone)/List/Slot0/Name: Gems"));
			Assert.Equal (r != ShowResult.Finished, Driver.Screen ().Contains (error));
			Enter ("Dungeon1-1", 11, 15, 6, "ARMOR0");
			hero.setHp (1);
			Press ("Move/Wait", 3);
			GameFixture.Ad (r);
			Driver.Click ("UIGameover(Clone)/Movie/Watch");
			Driver.Step ();
			Driver.Click (Yes);
			Driver.Wait (3);
			Assert.Equal ("Town1", pd.dungeonID);
			Assert.Equal (r == ShowResult.Skipped ? 0 : 1, pd.getBagItemuNum ("ARMOR0"));
		}
	}
}
