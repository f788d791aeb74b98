// Stand-in for the Unity engine's MonoBehaviour and coroutines (WaitForSeconds, WaitForEndOfFrame, Coroutine).
using System.Collections;

namespace UnityEngine {
	public class MonoBehaviour : Behaviour {
		internal bool awoken, started, live;

		internal override void Cloned() { awoken = started = live = false; }

		// Brings the script in line with its object's state: Awake once, then OnEnable/OnDisable.
		internal void Sync() {
			if (destroyed) return;
			bool act = go.activeInHierarchy;
			if (act && !awoken) {
				awoken = true;
				Host.Call(this, "Awake");
				if (destroyed) return;
				act = go.activeInHierarchy;
			}
			bool want = act && enabled;
			if (want && !live) { live = true; Host.Call(this, "OnEnable"); }
			else if (!want && live) { live = false; Host.Call(this, "OnDisable"); }
			if (!act) StopAllCoroutines();
		}

		public Coroutine StartCoroutine(IEnumerator routine) {
			if (!go.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = this, routine = routine };
			Host.routines.Add(co);
			co.Step();
			return co;
		}
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value) {
			var m = Host.Method(GetType(), methodName, 1);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) {
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return StartCoroutine((IEnumerator)Host.Invoke(m, this, m.GetParameters().Length == 1 ? new object[] { value } : null));
		}
		public void StopAllCoroutines() {
			foreach (Coroutine co in Host.routines.ToArray()) if (co.owner == this) co.Stop();
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done, over;
		object wait;
		int frame;
		double until;

		internal void Step() {
			bool more;
			// An exception inside the routine stops it and is rethrown to whoever stepped it,
			// which can abort the whole frame, whereas Unity logs it and goes on with the frame.
			try { more = routine.MoveNext(); }
			catch { Stop(); throw; }
			if (over) return;
			if (!more) {
				done = true;
				Stop();
				// Whoever waits on this coroutine goes on right away.
				foreach (Coroutine w in Host.routines.ToArray()) if (!w.over && ReferenceEquals(w.wait, this)) w.Step();
				return;
			}
			wait = routine.Current;
			frame = Host.frame;
			if (wait is WaitForEndOfFrame && !(Host.inFrame && !Host.inEndOfFrame)) frame++;
			if (wait is WaitForSeconds ws) until = Time.now + ws.seconds;
		}

		internal bool Ready(bool endOfFrame) {
			if (wait is WaitForEndOfFrame) return endOfFrame && Host.frame >= frame;
			if (endOfFrame) return false;
			if (wait is Coroutine c) return c.done;
			if (Host.frame <= frame) return false;
			return !(wait is WaitForSeconds) || Time.now + 1e-6 >= until;
		}

		internal void Stop() {
			over = true;
			Host.routines.Remove(this);
		}
	}
}
