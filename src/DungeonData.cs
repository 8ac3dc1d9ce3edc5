using UnityEngine;

/// <summary>
/// One area of dungeon.json: a town or a dungeon floor. Its map is Data/Map/id.json.
/// </summary>
public class DungeonData {
	public string id = string.Empty;
	public string[] name = {string.Empty,string.Empty};
	public string[] info = {string.Empty,string.Empty};
	public string floor = string.Empty;
	public string icon = string.Empty;
	public string need = string.Empty;
	public int posx;
	public int posy;
	public int showlv;
	public int lv;
	public string bgm = string.Empty;
	public int chestlv;
	// Areas next to this one, north, east, south and west ("" = none).
	public string[] nextto = {string.Empty,string.Empty,string.Empty,string.Empty};
	public int air;
	public string clearevent = string.Empty;
	public int flag;

	public string getName(){
		return name[gameManager.language];
	}
	public string getInfo(){
		return info[gameManager.language];
	}
	public string getFloor(){
		return floor;
	}
	public Sprite getIcon(){
		return Resources.Load<Sprite>("Image/"+icon);
	}
}
