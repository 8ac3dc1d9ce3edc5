// Stands in for UnityEngine.UI.Text: a text label (Driver.Screen prints it).
namespace UnityEngine.UI
{
	public class Text : Graphic
	{
		public string text = "";
		public int fontSize = 14;
	}
}
