// Host commands for the match-3 board (tap, drag, board and the device gestures); filled in with scene "scene1".
namespace GameHost
{
	public static class BoardCommands
	{
		public static bool Execute(string[] words) { return false; }
	}
}
