using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A skill of skill.json. type[0] says what it does: ATTACK, HEAL, RETURN. power1[0] is its
/// strength (attack percent or HP healed), power2[0] a second figure (tools lore raises both).
/// </summary>
public class SkillData {
	public string id = "";
	public string[] name = new string[]{ "", "" };
	public string icon = "";
	public string[] type = new string[]{ "" };
	public int sp;
	public int ct;
	public int[] power1 = new int[]{ 0 };
	public int[] power2 = new int[]{ 0 };

	public string getSkillType (int index) { return type [index]; }
	public int getSp () { return sp; }
	public Sprite getIcon () { return Resources.Load<Sprite> ("Image/Skill/" + icon); }
	public string getName () { return name [gameManager.language]; }
}
