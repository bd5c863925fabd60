// Test helper: each test starts from a clean world, as the host starts the program.
using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public static class World
{
	/// <summary>Resets the engine (every object destroyed, time zero, PlayerPrefs in a fresh folder) and registers the scenes.</summary>
	public static string Fresh()
	{
		string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		EngineLoop.Reset(dir);
		Scenes.Register();
		return dir;
	}

	/// <summary>Loads a scene through the host's builder and runs its first frame.</summary>
	public static void Load(string scene)
	{
		EngineLoop.LoadScene(scene);
		EngineLoop.Frame();
	}

	/// <summary>Runs typed host lines, as a player types them; returns what they printed.</summary>
	public static string Do(params string[] lines)
	{
		var output = new StringWriter();
		foreach (string line in lines) Program.Command(line, output);
		return output.ToString();
	}
}
