// Stands in for UnityEngine.Coroutine: a running IEnumerator and what it waits for.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal bool done;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		int resumeFrame;
		float resumeTime;
		Coroutine waitFor;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }

		internal bool Ready() { return Engine.frame >= resumeFrame && Engine.time >= resumeTime - 0.0001f && (waitFor == null || waitFor.done); }

		// Runs to the next yield: null waits a frame, WaitForSeconds simulated time, a WWW is done already,
		// a Coroutine until it ends, an IEnumerator runs nested.
		internal void Advance()
		{
			waitFor = null;
			while (stack.Count > 0)
			{
				IEnumerator top = stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (System.Exception e) { Debug.LogError("Exception: " + e); done = true; return; }
				if (!more) { stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator nested) { stack.Push(nested); continue; }
				resumeFrame = Engine.frame + 1;
				if (y is WaitForSeconds w) resumeTime = Engine.time + w.seconds;
				else if (y is Coroutine c) waitFor = c;
				return;
			}
			done = true;
		}
	}
}
