using UnityEngine;
using System.Collections.Generic;

public class POLCommandReceiver : MonoBehaviour {
	public enum POLCommand {
		BUTTON_MOON,
		BUTTON_STAR,
		BUTTON_UP_MOON,
		BUTTON_UP_STAR,
		CANCEL_INPUT
	}

	// the name of the notification and of the method that receives it
	public static string POST_COMMAND = "CommandPosted";

	public List<POLCommand> pendingCommands = new List<POLCommand>();

	void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, POST_COMMAND);
	}

	public void CommandPosted(NotificationCenter.Notification notification)
	{
		pendingCommands.Add((POLCommand)notification.data["type"]);
	}
}
