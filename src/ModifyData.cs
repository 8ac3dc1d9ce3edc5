using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A kind of modification of modify.json (what ItemData.modify entries name).
/// </summary>
public class ModifyData {
	public string id = "";
	public string[] name = new string[]{ "", "" };

	public string getName () { return name [gameManager.language]; }
	public int gem;	//一段階の鍛錬に要るジェム
	public List<int> category = new List<int> ();	//鍛錬できる装備の種類
}
