using System;
using System.IO;
using UnityEngine;

// The base of the job tests: each test starts the game from the host in a fresh save folder, as a new player would,
// and drives it with the host's typed commands.
public abstract class GameTest : IDisposable
{
	// The test's own folder, deleted when it ends; Data is the save folder in it (a test may use others beside it).
	readonly string m_Folder = Path.Combine(Path.GetTempPath(), "evnedor-tests-" + Guid.NewGuid().ToString("N"));
	protected string Data { get { return Path.Combine(m_Folder, "save"); } }

	protected GameTest()
	{
		Boot();
	}

	// Starts (or restarts) the game on the same save folder and waits for the main menu; the random numbers start
	// from the same seed each time, so a test's run does not depend on the tests before it.
	protected void Boot()
	{
		UnityEngine.Random.InitState(1);
		Host.Start("--data", Data);
		Run("wait 8");
	}

	protected string Run(string command)
	{
		return Host.Run(command);
	}

	// What the game prints while lAction runs.
	protected static string Logged(Action lAction)
	{
		TextWriter lOut = Console.Out;
		StringWriter lLog = new StringWriter();
		Console.SetOut(lLog);
		try
		{
			lAction();
		}
		finally
		{
			Console.SetOut(lOut);
		}
		return lLog.ToString();
	}

	protected T Live<T>() where T : Component
	{
		return (T)Host.Live(typeof(T));
	}

	public void Dispose()
	{
		Host.Stop();
		if (Directory.Exists(m_Folder)) Directory.Delete(m_Folder, true);
	}
}
