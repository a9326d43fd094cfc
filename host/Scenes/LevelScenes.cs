// Placeholder: the level area's scenes and prefabs are registered here.
namespace GameHost
{
	public static partial class Scenes
	{
		static void RegisterLevelScenes() { }
		static void RegisterLevelPrefabs() { }
	}
}
