// Stands in for UnityEngine.Sprite: a picture under Resources (nothing is drawn).
namespace UnityEngine
{
	public class Sprite : Object
	{
	}
}
