// Stands in for UnityEngine.UI.Image: a picture (nothing is drawn).
namespace UnityEngine.UI
{
	public class Image : Graphic
	{
		public Sprite sprite;
	}
}
