// Stands in for UnityEngine.UI.Toggle: isOn; a change runs onValueChanged, as in Unity.
namespace UnityEngine.UI
{
	public class Toggle : MonoBehaviour
	{
		[SerializeField] bool m_IsOn;
		[SerializeField] internal UICall onValueChanged = null;

		public bool isOn
		{
			get { return m_IsOn; }
			set { if (m_IsOn == value) return; m_IsOn = value; if (onValueChanged != null) onValueChanged.Invoke(this, null, value); }
		}
	}
}
