/// <summary>
/// One hit to show on a character: damage number, hit marks and sound.
/// </summary>
public class ShowData {
	public CharData chardata;
	public int damage;
	public string hitimage1;
	public string hitimage2;
	public string criticalimage;
	public string hitsound;
	// 0 hit, 1 critical, 2 miss or no number.
	public int criticalandmiss;
}
