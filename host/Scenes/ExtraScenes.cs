// Placeholder: the extra area's scenes and prefabs are registered here.
namespace GameHost
{
	public static partial class Scenes
	{
		static void RegisterExtraScenes() { }
		static void RegisterExtraPrefabs() { }
	}
}
