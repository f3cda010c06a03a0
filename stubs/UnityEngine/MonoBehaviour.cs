// Stand-in for UnityEngine (Unity engine): MonoBehaviour coroutines, Invoke timers and print, run by EngineHost's frame loop.
using System;
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) => StartCoroutine(routine, null);
		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			var routine = EngineHost.Invoke(this, methodName, value, value != null) as IEnumerator;
			return routine == null ? null : StartCoroutine(routine, methodName);
		}
		Coroutine StartCoroutine(IEnumerator routine, string method)
		{
			if (routine == null) return null;
			if (go == null || destroyed || go.isPrefab || !go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = this, routine = routine, method = method };
			EngineHost.coroutines.Add(co);
			EngineHost.Step(co);
			return co;
		}
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
		public void StopCoroutine(IEnumerator routine) => EngineHost.coroutines.ForEach(c => { if (c.owner == (object)this && c.routine == routine) c.done = true; });
		public void StopCoroutine(string methodName) => EngineHost.coroutines.ForEach(c => { if (c.owner == (object)this && c.method == methodName) c.done = true; });
		public void StopAllCoroutines() => EngineHost.coroutines.ForEach(c => { if (c.owner == (object)this) c.done = true; });

		public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0f);
		public void InvokeRepeating(string methodName, float time, float repeatRate) =>
			EngineHost.invokes.Add(new EngineHost.Invocation { owner = this, method = methodName, at = Time.time + time, rate = repeatRate });
		public void CancelInvoke() => EngineHost.invokes.ForEach(i => { if (i.owner == (object)this) i.done = true; });
		public void CancelInvoke(string methodName) => EngineHost.invokes.ForEach(i => { if (i.owner == (object)this && i.method == methodName) i.done = true; });
		public bool IsInvoking(string methodName) => EngineHost.invokes.Exists(i => !i.done && i.owner == (object)this && i.method == methodName);
		public bool IsInvoking() => EngineHost.invokes.Exists(i => !i.done && i.owner == (object)this);

		public static void print(object message) => Console.WriteLine(message);
	}
}
