using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// How far an event has gone (PlayData.eventFlag); 0 = not yet.
/// </summary>
public class EventFlagData {
	public int flag;
}
