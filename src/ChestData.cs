using System.Collections.Generic;

/// <summary>
/// A chest on the map: where it stands, its lock, its trap and its loot.
/// </summary>
public class ChestData {
	public int no;
	public int x;
	public int y;
	public int locklevel;
	public string trap = "NOTRAP";
	public List<ItemData> itemdata = new List<ItemData>();
}
