// Stands in for UnityEngine.Vector3.
namespace UnityEngine
{
	/// <summary>
	/// Only + and - exist here, while Unity's Vector3 also has scaling, magnitude and many other
	/// members.
	/// </summary>
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
	}
}
