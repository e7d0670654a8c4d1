using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays a build through the start's scene list and the typed commands, as a person at the keyboard would.
public class Play : IDisposable
{
	public readonly StringWriter Output = new StringWriter();
	public readonly string Prefs;

	public Play(SceneDef[] build, int seed = 1, string prefs = null)
	{
		// Each run gets its own save file unless one is passed in, so no saved game carries over
		// from another test.
		Prefs = prefs ?? Path.Combine(Path.GetTempPath(), "templetour-" + Guid.NewGuid().ToString("N") + ".txt");
		Engine.PrefsPath = Prefs;
		Engine.Log = Output;
		// The seed is set before the build starts, so the same seed gives the same level.
		UnityEngine.Random.seed = seed;
		Engine.Start(build);
	}

	// a new start of the program on the same save file
	public Play Restart(SceneDef[] build, int seed = 2)
	{
		return new Play(build, seed, Prefs);
	}

	// runs typed commands, one a line, and gives back what they printed
	public string Do(params string[] commands)
	{
		// Only what these commands print is returned, not the output of earlier calls.
		int start = Output.GetStringBuilder().Length;
		foreach (string c in commands) Engine.Command(c);
		return Output.ToString().Substring(start);
	}

	public string Screen() { return Do("screen"); }

	public void Dispose()
	{
		// A test fails if the engine recorded any error, even when all its asserts held.
		Assert.Empty(Engine.Errors);
	}
}
