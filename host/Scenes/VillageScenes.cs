// Placeholder: the village area's scenes and prefabs are registered here.
namespace GameHost
{
	public static partial class Scenes
	{
		static void RegisterVillageScenes() { }
		static void RegisterVillagePrefabs() { }
	}
}
