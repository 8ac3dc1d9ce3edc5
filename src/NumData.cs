using System.Collections.Generic;

/// <summary>
/// The hits shown together at one moment.
/// </summary>
public class NumData {
	public List<ShowData> showdata = new List<ShowData>();

	public void addShowdata(ShowData showdata){
		this.showdata.Add(showdata);
	}
}
