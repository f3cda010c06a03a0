using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// The host program: does the engine's part (scenes and prefabs built in code, the frame loop) and reads typed commands.
public static class Program
{
	public static void Main(string[] args)
	{
		Game.Start(Environment.GetEnvironmentVariable("POL_SAVE_DIR") ?? "save");
		Console.WriteLine("commands: tap NAME | key a|d|esc | aim X Y | wait SECONDS | show | quit");
		string line;
		while ((line = Console.ReadLine()) != null && Game.Command(line, Console.Out)) { }
	}
}

public static class Game
{
	public const float FrameTime = 1f / 30f;

	// Resets the engine, registers the scenes and prefabs and loads the first scene, saving progress under saveDir.
	public static void Start(string saveDir)
	{
		EngineHost.Reset();
		EngineHost.PersistentDataPath = Path.GetFullPath(saveDir);
		Scenes.Register();
		Prefabs.Register();
		EngineHost.StartScene(Scenes.First);
		EngineHost.Frame(FrameTime);
	}

	// Runs one typed command; false on quit.
	public static bool Command(string line, TextWriter output)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return true;
		string arg = words.Length > 1 ? words[1].Trim() : "";
		switch (words[0])
		{
		case "quit":
			return false;
		case "wait":
			if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) { output.WriteLine("wait needs SECONDS: " + arg); break; }
			EngineHost.Run(seconds, FrameTime);
			break;
		case "key":
			KeyCode key = arg == "a" ? KeyCode.A : arg == "d" ? KeyCode.D : arg == "esc" ? KeyCode.Escape : KeyCode.None;
			if (key == KeyCode.None) { output.WriteLine("unknown key: " + arg); break; }
			EngineHost.PressKey(key);
			EngineHost.Frame(FrameTime);
			EngineHost.Frame(FrameTime);
			break;
		case "aim":
			// the mouse held down at a screen point for a frame, released the next
			string[] xy = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (xy.Length < 2 || !float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
				|| !float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float y)) { output.WriteLine("aim needs X Y: " + arg); break; }
			Vector3 point = new Vector3(x, y, 0);
			EngineHost.SetMouse(true, point);
			EngineHost.Frame(FrameTime);
			EngineHost.SetMouse(false, point);
			EngineHost.Frame(FrameTime);
			break;
		case "tap":
			GameObject target = UIHost.FindTappable(arg);
			if (target == null || !UIHost.Tap(target)) { output.WriteLine("nothing to tap named " + arg); break; }
			EngineHost.Frame(FrameTime);
			break;
		case "show":
			output.WriteLine("scene " + EngineHost.ActiveSceneName);
			foreach (string s in UIHost.Describe()) output.WriteLine(s);
			// the stones a player sees lit as the next to tap
			if (POLGameController.Instance != null)
				foreach (POLStoneStep step in POLGameController.Instance.focusingSteps)
					if (step != null) output.WriteLine("next stone " + (step.type == POLStoneStep.StepType.TYPE_MOON ? "MOON" : "STAR"));
			break;
		default:
			output.WriteLine("unknown command: " + words[0]);
			break;
		}
		return true;
	}
}
