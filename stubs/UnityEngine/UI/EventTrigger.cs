// Stands in for UnityEngine.EventSystems.EventTrigger: the pointer down and up calls the prefab sets.
namespace UnityEngine.UI
{
	public class EventTrigger : MonoBehaviour
	{
		[SerializeField] internal UICall down = null, up = null;
	}
}
