using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A character: the hero, an enemy, a friend or a talker. Public fields are what char.json holds
/// and what the save keeps; the 3-D object and the turn's action stay in private fields.
/// </summary>
public class CharData {
	public string id = "";
	public string[] name = new string[]{ "", "" };
	public string type = "ENEMY";	//HERO, ENEMY, FRIEND, TALKER
	public int lv = 1;
	public int exp;		//主人公は経験値、敵は倒したときにくれる経験値
	public int gold;	//倒したときにくれるゴールド
	public string drop = "";	//倒したときに落とすアイテム
	public int hp;
	public int maxhp;
	public int sp;
	public int maxsp;
	public int str;
	public int itl;
	public int dex;
	public int x;
	public int y;
	public int direct;
	public int block = 1;
	public bool isboot;
	public string[] equipment = new string[]{ "", "", "", "", "" };	//バッグIDを持つ
	public string[] skill = new string[]{ "", "", "" };	//ショートカット
	public List<string> skilllist = new List<string> ();	//習得済みスキル
	public Dictionary<string, int> abilitydata = new Dictionary<string, int> ();	//ギルドで買ったレベル
	public Dictionary<string, int> skillCT = new Dictionary<string, int> ();
	public int meleect;
	public int indirectct;
	public Dictionary<string, int> status = new Dictionary<string, int> ();	//状態異常のレベル
	public Dictionary<string, int> statusturn = new Dictionary<string, int> ();	//状態異常の残りターン

	private GameObject link3Dobj;
	private int advance;
	private int meleeaction;
	private int indirectaction;
	private SkillData useskill;
	private int beforedamage;
	private bool isattacked;

	public void init (int x, int y, int direct, int lv) {
		this.x = x;
		this.y = y;
		this.direct = direct;
		// One level at a time, so each step adds its stats; a target at or below lv changes
		// nothing.
		while (this.lv < lv) {
			levelUp ();
		}
	}

	// One level: +10 max HP, +5 max SP, +1 STR/INT/DEX, HP and SP refilled.
	void levelUp () {
		lv++;
		maxhp += 10;
		maxsp += 5;
		str++;
		itl++;
		dex++;
		hp = maxhp;
		sp = maxsp;
	}

	// The next level needs level x 100 experience in total.
	public void addExp (int e) {
		exp += e;
		// Total experience, never reduced, and one gain can cross several levels: lv 1 with 250
		// exp reaches lv 3 (100, then 200; 300 stops it).
		while (exp >= lv * 100) {
			levelUp ();
		}
	}

	// Back to level 1 at the dungeon start; what the levels gave stays.
	public void retire (int x, int y, int direct) {
		lv = 1;
		exp = 0;
		// lv is already 1, so init's loop does not run and the stats from earlier levels stay.
		init (x, y, direct, 1);
		resetStatus ("RESET");
		hp = maxhp;
		sp = maxsp;
	}

	public string getID () { return id; }
	public string getName () { return name [gameManager.language]; }
	public void setType (string type) { this.type = type; }
	public int getTeamNo () {
		// 1 for the hero's side, -1 for enemies, 0 for talkers and any other type.
		if (type == "HERO" || type == "FRIEND") { return 1; }
		if (type == "ENEMY") { return -1; }
		return 0;
	}
	public int getLevel () { return lv; }
	public int getStr () { return str; }
	public int getInt () { return itl; }
	// Both arguments are unused: the callers pass nothing or (-1, null).
	public int getDex (int a = -1, CharData b = null) { return dex; }
	public int getHp () { return hp; }
	public int getMaxHp () { return maxhp; }
	/// <summary>
	/// Clamped to 0..maxhp: 120 on a maxhp of 100 stores 100.
	/// </summary>
	public void setHp (int hp) { this.hp = System.Math.Max (0, System.Math.Min (hp, maxhp)); }
	public int getSp () { return sp; }
	public int getMaxSp () { return maxsp; }
	public void setSp (int sp) { this.sp = System.Math.Max (0, System.Math.Min (sp, maxsp)); }
	/// <summary>
	/// Goes no lower than 0.
	/// </summary>
	public void decreseSp (int sp) { setSp (this.sp - sp); }
	public int getLocationX () { return x; }
	public int getLocationY () { return y; }
	public void setLocationX (int x) { this.x = x; }
	public void setLocationY (int y) { this.y = y; }
	public int getDirect () { return direct; }
	public void setDirect (int direct) { this.direct = direct; }
	public GameObject getLink3DObj () { return link3Dobj; }
	public void setLink3DObj (GameObject obj) { link3Dobj = obj; }
	public void setBeforeDamage (int damage) { beforedamage = damage; }
	public void setIsAttacked (bool attacked) { isattacked = attacked; }

	//装備：空きスロットは素手・裸（5番目はなし）
	public ItemData getEquipItem (int kind) {
		// A bag id that is no longer in the bag gives null.
		if (equipment [kind] != string.Empty) {
			return gameManager.playData.findBagItemData (equipment [kind]);
		}
		// An empty slot falls back to the bare-hand or naked item; a slot past that array gives
		// null.
		if (kind < gameManager.noequipitem.Length) {
			return gameManager.noequipitem [kind];
		}
		return null;
	}

	// Sum of one figure over the equipped items.
	int sumEquip (System.Func<ItemData, int> f) {
		int sum = 0;
		for (int i = 0; i < equipment.Length; i++) {
			ItemData item = getEquipItem (i);
			if (item != null) {
				sum += f (item);
			}
		}
		return sum;
	}

	/// <summary>
	/// Slot 0 is the melee weapon, slot 1 the shooting weapon.
	/// </summary>
	public int getAtk1 () { return getEquipItem (0).getAtkEquip (this); }
	public int getAtk2 () { return getEquipItem (1).getAtkEquip (this); }
	// Critical chance in per mille: 5 per DEX point.
	public int getChRate1 () { return dex * 5; }
	/// <summary>
	/// Same rate for the shooting weapon: 12 DEX gives 60, that is 6%.
	/// </summary>
	public int getChRate2 () { return dex * 5; }
	// Extra hits: one per 20 DEX.
	public int getAch1 () { return dex / 20; }
	/// <summary>
	/// Integer division: 45 DEX gives 2, 19 gives 0.
	/// </summary>
	public int getAch2 () { return dex / 20; }
	public int getDfRate () { return sumEquip (item => item.getGu (this)); }
	public int getMt () { return sumEquip (item => item.getMt (this)); }
	public int getAvRate () { return sumEquip (item => item.getAv (this)); }
	public int getEn () { return sumEquip (item => item.getEn (this)); }
	public int getCn () { return sumEquip (item => item.getCn (this)); }

	// The hero carries the bag; max weight is 20 + STR x 2.
	public int getWeight () {
		int sum = 0;
		// Only the hero counts the bag; any other character weighs 0.
		if (type == "HERO") {
			for (int i = 0; i < gameManager.playData.bagitemdata.Count; i++) {
				sum += gameManager.playData.bagitemdata [i].getWeight ();
			}
		}
		return sum;
	}
	/// <summary>
	/// STR 10 allows 40; only a weight above that, not equal to it, is over.
	/// </summary>
	public int getMaxWeight () { return 20 + str * 2; }
	public bool isWeightover () { return getWeight () > getMaxWeight (); }

	//クールタイム
	public int getMeleeCt () { return meleect; }
	public void setMeleeCT () { meleect = getEquipItem (0).ct; }
	public int getIndirectCT () { return indirectct; }
	public void setIndirectCT () { indirectct = getEquipItem (1).ct; }
	public int getSkillCT (string skillid) {
		int ct = 0;
		skillCT.TryGetValue (skillid, out ct);
		return ct;
	}
	public void setSkillCT (SkillData skill) { skillCT [skill.id] = skill.ct; }

	// One turn passes: cooldowns and status turns go down by one.
	public void countdown () {
		if (meleect > 0) { meleect--; }
		if (indirectct > 0) { indirectct--; }
		// The keys are copied first, because setting values while enumerating the dictionary's own
		// keys can throw.
		foreach (string key in new List<string> (skillCT.Keys)) {
			// Stops at 0, never negative.
			if (skillCT [key] > 0) { skillCT [key]--; }
		}
		foreach (string key in new List<string> (statusturn.Keys)) {
			if (statusturn [key] > 0) { statusturn [key]--; }
		}
	}

	//状態異常：hitrate は命中率(%、100以上で必中)、turns はターン数
	public void attackStatus (string status, int hitrate, int turns, int level, CharData attacker) {
		// Range gives 0..99, so a hitrate of 0 or less never hits; a new hit replaces both level
		// and turns.
		if (Random.Range (0, 100) < hitrate) {
			this.status [status] = level;
			statusturn [status] = turns;
		}
	}
	public int getStatusLevel (string status) {
		int turn = 0;
		statusturn.TryGetValue (status, out turn);
		// The level counts only while turns remain; a status whose turns ran out reads 0.
		return turn > 0 ? this.status [status] : 0;
	}
	public void resetStatus (string mode) {
		// mode is not read; every call clears all statuses.
		status = new Dictionary<string, int> ();
		statusturn = new Dictionary<string, int> ();
	}

	//アビリティ
	public int getAbilityLevel (string abilityid) {
		int level = 0;
		abilitydata.TryGetValue (abilityid, out level);
		return level;
	}
	// Bought levels plus the levels the equipped items give.
	public int getAbilitiedLevel (string abilityid) {
		// 2 bought plus an item with abilitylv 1 gives 3.
		return getAbilityLevel (abilityid) + sumEquip (item => item.ability == abilityid ? item.abilitylv : 0);
	}
	// Every bought level takes one of the hero's ability points; one point per hero level.
	public int getAbilityNum () {
		int num = 0;
		foreach (int level in abilitydata.Values) {
			num += level;
		}
		return num;
	}
	public int getAbilityMaxnum () { return lv; }
	public int setAbilityLevel (string abilityid) {
		// Adds one level; no cap is checked here.
		abilitydata [abilityid] = getAbilityLevel (abilityid) + 1;
		return abilitydata [abilityid];
	}
	// What the ability gives at its level (ability.json power, level 5 at most).
	int getAbilityPower (string abilityid) {
		// Capped because power holds five levels, while items can push the sum past 5.
		int level = System.Math.Min (getAbilitiedLevel (abilityid), 5);
		if (level == 0) {
			return 0;
		}
		// Level 1 reads power[0].
		return dataManager.getAbilityDB (99, -99).Find (a => a.getID () == abilityid).power [level - 1];
	}
	public int getAbilitySaving () { return getAbilityPower ("ABILITY-SAVING"); }
	public bool getAbilityUnlock () { return getAbilitiedLevel ("ABILITY-UNLOCK") > 0; }
	public int getAbilityRemovetrap () { return getAbilityPower ("ABILITY-REMOVETRAP"); }
	public int getAbilityToolslore () { return getAbilityPower ("ABILITY-TOOLSLORE"); }
	public bool isFloat () { return getAbilitiedLevel ("ABILITY-MAGIC") >= 5; }

	//スキル
	public List<string> getSkill () { return skilllist; }
	public string isUsableSkill (SkillData skill) {
		// SP is checked first, so a skill short on both reports SP.
		if (sp < skill.getSp ()) {
			return "CANTSKILL-SHORTSP";
		}
		if (getSkillCT (skill.id) > 0) {
			return "CANTSKILL-SHORTCT";
		}
		return string.Empty;
	}

	//行動
	public void setAdvance (int advance) { this.advance = advance; }
	public int getAdvance () { return advance; }
	public void setMeleeAction (int action) { meleeaction = action; }
	public int getMeleeAction () { return meleeaction; }
	public void setIndirectAction (int action) { indirectaction = action; }
	public int getIndirectAction () { return indirectaction; }
	public void setUseSkill (SkillData skill) { useskill = skill; }
	public SkillData getUseSkill () { return useskill; }
	public void resetAction () {
		// Clears the planned action: no advance, no attacks, no skill.
		advance = 0;
		meleeaction = 0;
		indirectaction = 0;
		useskill = null;
	}
}
