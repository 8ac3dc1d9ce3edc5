using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A help topic of tutorial.json, shown by UIHelp for the UITalk mode it names.
/// </summary>
public class TutorialData {
	public string mode = "";
	public string[] title = new string[]{ "", "" };
	public string[] text = new string[]{ "", "" };

	public string getTitle () { return title [gameManager.language]; }
	public string getText () { return text [gameManager.language]; }
}
