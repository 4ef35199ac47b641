using System;
using System.IO;
using UnityEngine;

// The base of the job tests: each test starts the game from the host in a fresh save folder, as a new player would,
// and drives it with the host's typed commands.
public abstract class GameTest : IDisposable
{
	protected readonly string Data = Path.Combine(Path.GetTempPath(), "evnedor-tests", Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		Boot();
	}

	// Starts (or restarts) the game on the same save folder and waits for the main menu; the random numbers start
	// from the same seed each time, so a test's run does not depend on the tests before it.
	protected void Boot()
	{
		Host.Start("--data", Data);
		UnityEngine.Random.InitState(1);
		Run("wait 8");
	}

	protected string Run(string command)
	{
		return Host.Run(command);
	}

	protected T Live<T>() where T : Component
	{
		return (T)Host.Live(typeof(T));
	}

	public void Dispose()
	{
		Host.Stop();
	}
}
