// Stand-in for the Unity engine's MonoBehaviour, coroutines and yield instructions (UnityEngine), written for this project.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Drives the life cycle through StubEngine: activation sends Awake once and then OnEnable,
	/// while deactivation and destruction send OnDisable and stop coroutines. Coroutines and Invoke
	/// calls go into StubEngine lists that it advances, keyed by the behaviour that owns them.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		internal void activated()
		{
			if (!awoken)
			{
				awoken = true;
				StubEngine.SendMessageToBehaviour(this, "Awake");
			}
			if (enabled && !destroyed && gameObject.activeInHierarchy) StubEngine.SendMessageToBehaviour(this, "OnEnable");
		}
		internal void deactivated()
		{
			if (enabled && awoken) StubEngine.SendMessageToBehaviour(this, "OnDisable");
			StopAllCoroutines();
		}
		internal void enabledChanged()
		{
			if (!awoken || !gameObject.activeInHierarchy) return;
			StubEngine.SendMessageToBehaviour(this, enabled ? "OnEnable" : "OnDisable");
		}
		internal void destroying(bool wasActive)
		{
			if (wasActive && enabled && awoken) StubEngine.SendMessageToBehaviour(this, "OnDisable");
			StopAllCoroutines();
			CancelInvoke();
			if (awoken) StubEngine.SendMessageToBehaviour(this, "OnDestroy");
		}

		public Coroutine StartCoroutine(IEnumerator routine) { return startCoroutine(routine, null); }
		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo method = StubEngine.FindMethod(GetType(), methodName, 0);
			if (method == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return startCoroutine((IEnumerator)method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null), methodName);
		}
		Coroutine startCoroutine(IEnumerator routine, string methodName)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			var coroutine = new Coroutine { owner = this, methodName = methodName, routine = routine };
			coroutine.stack.Push(routine);
			StubEngine.coroutines.Add(coroutine);
			StubEngine.Advance(coroutine);
			return coroutine;
		}
		public void StopCoroutine(string methodName) { stopWhere(c => c.methodName == methodName); }
		public void StopCoroutine(IEnumerator routine) { stopWhere(c => c.routine == routine); }
		public void StopAllCoroutines() { stopWhere(c => true); }
		void stopWhere(Func<Coroutine, bool> match)
		{
			foreach (Coroutine c in StubEngine.coroutines.ToList())
				if (c.owner == (object)this && match(c)) StubEngine.Finish(c);
		}

		public void Invoke(string methodName, float time)
		{
			if (StubEngine.FindMethod(GetType(), methodName, 0) == null)
			{
				Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
				return;
			}
			StubEngine.invokes.Add(new StubEngine.Invocation { owner = this, methodName = methodName, time = Time.time + time });
		}
		public void CancelInvoke() { StubEngine.invokes.RemoveAll(i => i.owner == (object)this); }
		public void CancelInvoke(string methodName) { StubEngine.invokes.RemoveAll(i => i.owner == (object)this && i.methodName == methodName); }

		public static void print(object message) { Debug.Log(message); }
	}

	public class YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string methodName;
		internal IEnumerator routine;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitingFor;
		internal float resumeAt;
		internal int yieldFrame;
		internal bool done;
	}
}
