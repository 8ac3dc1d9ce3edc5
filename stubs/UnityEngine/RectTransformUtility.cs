// Stands in for UnityEngine.RectTransformUtility: a plain top-down projection (x, z around the camera, 40 px a unit).
namespace UnityEngine
{
	public static class RectTransformUtility
	{
		public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
		{
			Vector3 c = cam.transform.position;
			return new Vector2(Screen.width / 2f + (worldPoint.x - c.x) * 40f, Screen.height / 2f + (worldPoint.z - c.z) * 40f);
		}
	}
}
