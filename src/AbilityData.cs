using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An ability of ability.json, bought level by level (1 to 5) at the guild. Per level (index =
/// level - 1): nameskill, info, gold (its price), needequip (an item id shown as needed, or ""),
/// power (what the level gives: percent for SP saving and trap removal, points for tools lore).
/// guildlevel: the guild level from which it is offered.
/// </summary>
public class AbilityData {
	public string id = "";
	public string[] name = new string[]{ "", "" };
	public string icon = "";
	public int guildlevel;
	public string[][] nameskill = new string[0][];
	public string[][] info = new string[0][];
	public int[] gold = new int[0];
	public string[] needequip = new string[0];
	public int[] power = new int[0];

	public string getID () { return id; }
	public string getName () { return name [gameManager.language]; }
	public Sprite getIcon () { return Resources.Load<Sprite> ("Image/Ability/" + icon); }
	// level: the level shown (UIAbility passes the next one to learn, up to 5); flag is always true.
	public string getNameskill (int level, bool flag) { return nameskill [System.Math.Min (level, 4)] [gameManager.language]; }
	public string getInfo (int level) { return info [System.Math.Min (level, 4)] [gameManager.language]; }
	public Color getNameColor (int level) {
		return level >= 5 ? gameManager.color_uniqueskill : gameManager.color_passiveskill;
	}
	public Sprite getNeedequip (int level) {
		if (level >= 5 || needequip [level] == string.Empty) {
			return null;
		}
		return dataManager.findItemDB (needequip [level]).getIcon ();
	}
	// The price of the next level; -1 at the top level (5 stars).
	public int getNeedGold (CharData chardata) {
		int level = chardata.getAbilityLevel (id);
		return level >= 5 ? -1 : gold [level];
	}
}
