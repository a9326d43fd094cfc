// Stand-in for Unity's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms.ILocalUser):
// there is no game service; the local user is an anonymous, unauthenticated one and the
// achievements screen is only printed.
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		string userName { get; }
		string id { get; }
		bool underage { get; }
	}

	class StandInLocalUser : ILocalUser
	{
		public string userName { get { return string.Empty; } }
		public string id { get { return "0"; } }
		public bool underage { get { return false; } }
	}
}

namespace UnityEngine
{
	public static class Social
	{
		static readonly ILocalUser user = new StandInLocalUser();

		public static ILocalUser localUser { get { return user; } }

		public static void ShowAchievementsUI()
		{
			Engine.Log("[Social] ShowAchievementsUI (no game service)");
		}
	}
}
