// Drives the game as the start does: its scene builders, the engine stand-in's frames and its input.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Console output is captured from before boot until Dispose, so Output holds every line printed in
/// that span. Engine state is static, which is why the assembly turns off parallel tests.
/// </summary>
public abstract class Play : IDisposable {
	readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;

	protected Play() {
		// The writer is swapped before Boot so that the first level line is captured too.
		Console.SetOut(output);
		Program.Boot();
	}

	public void Dispose() { Console.SetOut(console); }

	protected string Output { get { return output.ToString(); } }
	protected static string Level { get { return Application.loadedLevelName; } }

	protected static void Do(params string[] lines) {
		foreach (string line in lines)
			Program.Do(line);
	}

	protected static T Get<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }

	/// <summary>
	/// Public or private fields are read by reflection. A name with no such field makes GetField
	/// return null, and the call then throws.
	/// </summary>
	protected static T Field<T>(object o, string name) {
		return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
	}

	protected static void ToTracing() { Do("tap PlayButton", "tap ProceedButton", "tap NextButton"); }

	protected static void ToRace() {
		ToTracing();
		Do("drag 1 2 3 4 5 6 7 8 1", "up", "tap ConfirmButton", "tap BackGround");
	}

	// Runs frames until done, for at most that many seconds.
	protected static void Until(Func<bool> done, float seconds) {
		// Time.deltaTime is 1/60, so 2 seconds allows at most 120 frames. If done is still false
		// after those frames, the assert fails.
		for (int i = 0; i < seconds * 60 && !done(); i++)
			Engine.Frame();
		Assert.True(done());
	}
}
