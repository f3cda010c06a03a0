// Stand-in for UnityEngine (Unity engine): MonoBehaviour coroutines, Invoke timers and print, run by EngineHost's frame loop.
using System;
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) return null;
			if (go == null || destroyed || go.isPrefab || !go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = this, routine = routine };
			EngineHost.coroutines.Add(co);
			EngineHost.Step(co);
			return co;
		}
		public void StopAllCoroutines() => EngineHost.coroutines.ForEach(c => { if (c.owner == (object)this) c.done = true; });

		public void InvokeRepeating(string methodName, float time, float repeatRate) =>
			EngineHost.invokes.Add(new EngineHost.Invocation { owner = this, method = methodName, at = Time.time + time, rate = repeatRate });
		public void CancelInvoke() => EngineHost.invokes.ForEach(i => { if (i.owner == (object)this) i.done = true; });

		public static void print(object message) => Console.WriteLine(message);
	}
}
