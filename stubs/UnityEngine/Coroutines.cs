// Stand-in for the Unity engine's coroutine types: YieldInstruction, Coroutine, WaitForSeconds, WaitForFixedUpdate,
// WaitForEndOfFrame. Host schedules them.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		internal int frame, kind; // kind: 0 after Update, 1 WaitForFixedUpdate, 2 WaitForEndOfFrame
		internal double time;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
}
