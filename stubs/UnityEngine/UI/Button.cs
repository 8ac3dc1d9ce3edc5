// Stands in for UnityEngine.UI.Button: onClick holds the call the prefab sets (Driver.Click runs it).
namespace UnityEngine.UI
{
	public class Button : MonoBehaviour
	{
		[SerializeField] internal UICall onClick = null;
	}
}
