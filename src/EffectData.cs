using System.Collections.Generic;

/// <summary>
/// What dungeonManager.startTrap shows after a trap, one NumData after another.
/// </summary>
public class EffectData {
	public List<NumData> numdata = new List<NumData>();

	public void addChar(NumData numdata){
		this.numdata.Add(numdata);
	}
}
