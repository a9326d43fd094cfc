// Test helper: starts the game in process through the host's own scene setup, on a fresh data folder, and runs the
// host's typed commands; the log is captured so a test can read what the game printed.
using System;
using System.IO;
using System.Linq;
using System.Text;
using GameHost;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class GameRun : IDisposable
{
	public readonly string DataDir;
	readonly StringBuilder log = new StringBuilder();
	readonly bool ownsDir;

	/// <summary>Starts the game as `host ARGS --data DIR`; with no folder, a new empty one.</summary>
	public GameRun(string args = "", string dataDir = null)
	{
		ownsDir = dataDir == null;
		DataDir = dataDir ?? Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));
		Engine.Output = line => { lock (log) log.AppendLine(line); };
		string[] argv = args.Split(' ', StringSplitOptions.RemoveEmptyEntries).Concat(new[] { "--data", DataDir }).ToArray();
		Game.Start(Options.Parse(argv));
	}

	public string Log { get { return log.ToString(); } }

	/// <summary>Runs host commands; returns what was printed meanwhile.</summary>
	public string Do(params string[] commands)
	{
		int mark = log.Length;
		foreach (string c in commands) Game.Execute(c);
		return log.ToString(mark, log.Length - mark);
	}

	/// <summary>Runs host commands and returns what `show` prints after them.</summary>
	public string Show(params string[] commands)
	{
		Do(commands);
		return Do("show");
	}

	/// <summary>A new game started on the same data folder (the next start of the program).</summary>
	public GameRun Restart(string args = "") { return new GameRun(args, DataDir); }

	/// <summary>Creates a player from the first-start dialog and closes the game-mode dialog.</summary>
	public GameRun WithPlayer(string name = "Ana")
	{
		Do("type " + name, "click OK", "click OK");
		return this;
	}

	public void Dispose()
	{
		if (ownsDir && Directory.Exists(DataDir)) Directory.Delete(DataDir, true);
	}
}
