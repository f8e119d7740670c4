// Stands in for the Unity engine: what coroutines yield (WaitForSeconds, Coroutine, AsyncOperation).
using System.Collections;

namespace UnityEngine {
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string name;
		internal bool done;
		internal object waitFor;
		internal int waitFrame;
		internal double waitUntil;
	}

	public class AsyncOperation : YieldInstruction { }
}
