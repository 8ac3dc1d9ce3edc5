// Stands in for UnityEngine.UI.Outline: an outline text effect.
namespace UnityEngine.UI
{
	public class Outline : Shadow
	{
	}
}
