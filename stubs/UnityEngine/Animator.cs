// Stands in for UnityEngine.Animator: Play logs "Animator STATE" (no animation runs).
namespace UnityEngine
{
	public class Animator : Behaviour
	{
		public void Play(string stateName) { Debug.Log("Animator " + stateName); }
	}
}
