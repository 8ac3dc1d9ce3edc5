// Stands in for UnityEngine.UI.Shadow: a text effect with a colour.
namespace UnityEngine.UI
{
	public class Shadow : MonoBehaviour
	{
		public Color effectColor = new Color(0f, 0f, 0f, 0.5f);
	}
}
