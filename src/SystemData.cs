using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The settings kept apart from the save game (PlayerPrefs "systemdata").
/// </summary>
public class SystemData {
	public int bgm = 80;
	public int se = 80;
	public int buttontype;
	public int cameramode;
	public string userid;
	public string userpass;
}
