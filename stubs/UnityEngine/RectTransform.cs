// Stands in for UnityEngine.RectTransform: every object's transform here, with UI placement values.
namespace UnityEngine
{
	public class RectTransform : Transform
	{
		Vector2 anchored, size;

		public Vector2 anchoredPosition { get { return anchored; } set { anchored = value; } }
		public Vector2 sizeDelta { get { return size; } set { size = value; } }
	}
}
