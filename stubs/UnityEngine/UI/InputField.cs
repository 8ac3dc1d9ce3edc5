// Stands in for UnityEngine.UI.InputField: the text typed in (Driver.Type sets it).
namespace UnityEngine.UI
{
	public class InputField : MonoBehaviour
	{
		public string text = "";
	}
}
