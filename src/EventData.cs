using UnityEngine;

/// <summary>
/// One map event of event.json (or one placed by dungeonManager: chests, drops). driven 1 fires
/// when the hero faces it and tries to step, 0 when the hero stands on it, -1 never.
/// </summary>
public class EventData {
	public string eventid = string.Empty;
	public string category = string.Empty;
	public int driven;
	public string[] title = {string.Empty,string.Empty};
	public string[] comment1 = {string.Empty,string.Empty};
	public string[] comment2 = {string.Empty,string.Empty};
	public string obj = string.Empty;
	public string obj2 = string.Empty;
	public string searchname = string.Empty;
	public string searchname2 = string.Empty;
	public string cameraobj = string.Empty;
	public string needitem1 = string.Empty;
	public string needitem2 = string.Empty;
	public string ngitem = string.Empty;
	public string delitem1 = string.Empty;
	public string delitem2 = string.Empty;
	public string drop = string.Empty;
	public string se = string.Empty;
	public string t_dungeon = string.Empty;
	public int t_x;
	public int t_y;
	public int chestno;
	public int x;
	public int y;

	//話し相手のオブジェクト(cameraobjの名前でマップに置かれる)
	public GameObject getInstObj(){
		return GameObject.Find(cameraobj);
	}
}
