using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the game as the program does: a fresh engine, the example's scenes, the commands a player types.
public static class Play
{
	public static string NewSaveDir() => Path.Combine(Path.GetTempPath(), "pol_tests", Guid.NewGuid().ToString("N"));

	// Starts the game on a save folder (a new empty one by default), as `dotnet run --project example` does.
	public static string Start(string saveDir = null)
	{
		saveDir ??= NewSaveDir();
		Game.Start(saveDir);
		return saveDir;
	}

	// Runs typed commands; returns what they printed.
	public static string Do(params string[] commands)
	{
		StringWriter output = new StringWriter();
		foreach (string c in commands) Game.Command(c, output);
		return output.ToString();
	}

	public static string Show() => Do("show");

	public static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();
}
