using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One modification on an item: its ModifyData id and level.
/// </summary>
public class Modifing {
	public string id = "";
	public int level;
}
