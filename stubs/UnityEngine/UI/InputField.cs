// Stands in for UnityEngine.UI.InputField: the text typed in (Driver.Type sets it), shown in its textComponent.
namespace UnityEngine.UI
{
	public class InputField : MonoBehaviour
	{
		public Text textComponent;
		[SerializeField] string value = "";

		public string text {
			get { return value; }
			set { this.value = value; if (textComponent != null) textComponent.text = value; }
		}
	}
}
