using System.Linq;
using Match3Board;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class BoardTests
{
	readonly ITestOutputHelper output;
	public BoardTests(ITestOutputHelper o) { output = o; }

	[Fact]
	public void Explore()
	{
		using (GameRun run = new GameRun().WithPlayer())
		{
			Main.main.player.MatchMode = MatchMode.mmSwap;
			Main.main.player.Messages.helpmatchmode = true;
			Loading.instance.LoadLevel("scene1");
			Engine.Run(4f);
			run.Do("click Start", "wait 2.6", "board");
			output.WriteLine(run.Log);
			run.Do("drag 4 4 4 5", "wait 1", "board", "tap 5 5", "tap 5 6", "wait 1", "board","show");
			output.WriteLine(run.Log.Substring(run.Log.IndexOf("[Scene] scene1")));
		}
	}
}
