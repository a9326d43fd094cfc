// The scene list of the build: one builder per scene name, and the Resources prefabs.
using UnityEngine;

namespace GameHost
{
	public static partial class Scenes
	{
		public static void RegisterAll()
		{
			Engine.RegisterScene("loading", BuildLoading);
			Engine.RegisterScene("mainmenu", BuildMainMenu);
			RegisterVillageScenes();
			RegisterLevelScenes();
			RegisterExtraScenes();
			Engine.Suspend();
			try
			{
				RegisterBootPrefabs();
				RegisterVillagePrefabs();
				RegisterLevelPrefabs();
				RegisterExtraPrefabs();
			}
			finally { Engine.Resume(); }
		}
	}
}
