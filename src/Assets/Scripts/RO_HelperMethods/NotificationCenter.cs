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
		public string name;
		public Hashtable data;

		public Notification(string aName, Hashtable aData) {
			name = aName;
			data = aData;
		}
	}

	Dictionary<string, List<Component>> notifications = new Dictionary<string, List<Component>>();

	// observer's method named aName is called on each such notification
	public void AddObserver(Component observer, string aName) {
		if (!notifications.ContainsKey(aName)) {
			notifications[aName] = new List<Component>();
		}
		if (!notifications[aName].Contains(observer)) {
			notifications[aName].Add(observer);
		}
	}

	public void PostNotification(Component aSender, string aName, Hashtable aData = null) {
		PostNotification(new Notification(aName, aData));
	}

	// the object travels in data["object"]
	public void PostNotificationWithObject(Component aSender, string aName, object anObject) {
		Hashtable data = new Hashtable();
		data["object"] = anObject;
		PostNotification(new Notification(aName, data));
	}

	void PostNotification(Notification aNotification) {
		List<Component> observers;
		if (!notifications.TryGetValue(aNotification.name, out observers)) {
			return;
		}
		observers.RemoveAll(o => o == null);
		foreach (Component o in observers.ToArray()) {
			if (o == null) {
				continue;
			}
			MethodInfo method = o.GetType().GetMethod(aNotification.name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method == null) {
				continue;
			}
			try {
				method.Invoke(o, method.GetParameters().Length == 1 ? new object[] { aNotification } : null);
			}
			catch (TargetInvocationException e) {
				Debug.LogError(e.InnerException);
			}
		}
	}
}
