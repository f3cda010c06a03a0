// Stand-in for UnityEngine.Events (Unity engine): events that keep a plain list of delegates and call them in order.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	[Serializable]
	public abstract class UnityEventBase
	{
		internal List<Delegate> calls = new List<Delegate>();

		public void RemoveAllListeners() => calls.Clear();

		internal UnityEventBase CloneWith(Func<object, object> map)
		{
			var clone = (UnityEventBase)Activator.CreateInstance(GetType());
			foreach (Delegate d in calls)
			{
				object target = d.Target is Object ? map(d.Target) : d.Target;
				clone.calls.Add(ReferenceEquals(target, d.Target) ? d : Delegate.CreateDelegate(d.GetType(), target, d.Method));
			}
			return clone;
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) => calls.Add(call);
		public void RemoveListener(UnityAction call) => calls.Remove(call);
		public void Invoke()
		{
			foreach (Delegate d in calls.ToArray()) ((UnityAction)d)();
		}
	}

	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) => calls.Add(call);
		public void Invoke(T0 arg0)
		{
			foreach (Delegate d in calls.ToArray()) ((UnityAction<T0>)d)(arg0);
		}
	}
}
