// Stand-in for UnityEngine.MonoBehaviour, its coroutines and Invoke: the engine (Engine.cs) calls the Unity messages by
// name; coroutines run to their first yield at once and then resume on the frame their yield instruction allows.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartByName(methodName, false, null); }
		public Coroutine StartCoroutine(string methodName, object value) { return StartByName(methodName, true, value); }

		Coroutine StartByName(string methodName, bool hasValue, object value)
		{
			MethodInfo m = Engine.FindMethod(GetType(), methodName);
			if (m == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			int count = m.GetParameters().Length;
			if (count != (hasValue ? 1 : 0))
			{
				Debug.LogError("Coroutine '" + methodName + "' of " + GetType().Name + " takes " + count +
					" parameter(s) and was started with " + (hasValue ? 1 : 0) + ": it is not started.");
				return null;
			}
			IEnumerator routine;
			try { routine = (IEnumerator)m.Invoke(this, hasValue ? new object[] { value } : null); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
			return Engine.StartCoroutine(this, routine, methodName);
		}

		public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, c => c.methodName == methodName); }
		public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(this, c => c.routine == routine); }
		public void StopCoroutine(Coroutine routine) { Engine.StopCoroutines(this, c => c == routine); }

		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time); }
	}

	public class YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done;
		// what the coroutine waits for before its next step
		internal object waitFor;
		internal float resumeTime;
		internal int resumeFrame;
	}
}
