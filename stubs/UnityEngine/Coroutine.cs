// Stands in for UnityEngine.Coroutine: a running IEnumerator and what it waits for.
using System.Collections;

namespace UnityEngine
{
	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal bool done;
		readonly IEnumerator routine;
		int resumeFrame;
		float resumeTime;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }

		internal bool Ready() { return Engine.frame >= resumeFrame && Engine.time >= resumeTime - 0.0001f; }

		// Runs to the next yield: null waits a frame, WaitForSeconds simulated time, a WWW is done already.
		internal void Advance()
		{
			try { done = !routine.MoveNext(); }
			catch (System.Exception e) { Debug.LogError("Exception: " + e); done = true; }
			if (done) return;
			resumeFrame = Engine.frame + 1;
			if (routine.Current is WaitForSeconds w) resumeTime = Engine.time + w.seconds;
		}
	}
}
