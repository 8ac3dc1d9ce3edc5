// Stands in for UnityEngine.Camera: Camera.main is the first active camera (nothing is rendered).
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				foreach (GameObject g in Engine.All(true))
					foreach (Component c in g.components) if (c is Camera cam && cam.enabled) return cam;
				return null;
			}
		}
	}
}
