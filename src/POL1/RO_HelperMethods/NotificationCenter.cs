using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

public class NotificationCenter {

	static NotificationCenter defaultCenter;

	public static NotificationCenter DefaultCenter {
		get {
			if (defaultCenter == null) {
				defaultCenter = new NotificationCenter();
			}
			return defaultCenter;
		}
	}

	public class Notification {
		public Component sender;
		public string name;
		public Hashtable data;

		public Notification(Component aSender, string aName, Hashtable aData) {
			sender = aSender;
			name = aName;
			data = aData;
		}
	}

	class Observer {
		public Component observer;
		public object sender;
	}

	Dictionary<string, List<Observer>> notifications = new Dictionary<string, List<Observer>>();

	// observer's method named aName is called on each such notification (only from aSender when one is given)
	public void AddObserver(Component observer, string aName, object aSender = null) {
		if (!notifications.ContainsKey(aName)) {
			notifications[aName] = new List<Observer>();
		}
		RemoveObserver(observer, aName);
		notifications[aName].Add(new Observer() { observer = observer, sender = aSender });
	}

	public void RemoveObserver(Component observer, string aName) {
		if (notifications.ContainsKey(aName)) {
			notifications[aName].RemoveAll(o => o.observer == observer);
		}
	}

	public void PostNotification(Component aSender, string aName, Hashtable aData = null) {
		PostNotification(new Notification(aSender, aName, aData));
	}

	// the object travels in data["object"]
	public void PostNotificationWithObject(Component aSender, string aName, object anObject) {
		Hashtable data = new Hashtable();
		data["object"] = anObject;
		PostNotification(new Notification(aSender, aName, data));
	}

	void PostNotification(Notification aNotification) {
		List<Observer> observers;
		if (!notifications.TryGetValue(aNotification.name, out observers)) {
			return;
		}
		observers.RemoveAll(o => o.observer == null);
		foreach (Observer o in observers.ToArray()) {
			if (o.observer == null || (o.sender != null && o.sender != (object)aNotification.sender)) {
				continue;
			}
			MethodInfo method = o.observer.GetType().GetMethod(aNotification.name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method == null) {
				continue;
			}
			try {
				method.Invoke(o.observer, method.GetParameters().Length == 1 ? new object[] { aNotification } : null);
			}
			catch (TargetInvocationException e) {
				Debug.LogError(e.InnerException);
			}
		}
	}
}
