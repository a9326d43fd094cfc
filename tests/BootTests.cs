using System.IO;
using UnityEngine;
using Xunit;

public class BootTests
{
	[Fact]
	public void FirstStartOpensTheMenuWithTheCreatePlayerDialogAndNoCancel()
	{
		using (GameRun run = new GameRun())
		{
			string show = run.Do("show");
			Assert.Contains("scene: mainmenu", show);
			Assert.Contains("dialogs: formCreatePlayer", show);
			Assert.Contains("MainMenu/Play/caption: Play", show);
			Assert.DoesNotContain("formCreatePlayer/Cancel", show.Substring(show.IndexOf("buttons:")));
			Assert.Contains("[Ads] Start", run.Log);
		}
	}
}
