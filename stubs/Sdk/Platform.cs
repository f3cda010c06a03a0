// Stand-in for Game Center (GameCenterManager), Prime31 store types, ArabicSupport and Fungus: leaderboards take nothing, no subscription is ever listed.
public static class GameCenterManager
{
	public static void ReportScore(long score, string leaderboardId, long context = 0) { }
}

namespace Prime31
{
	public class SubscriptionInfo
	{
		public string ProductID;
	}

	public class SubscriptionInfoList
	{
		public SubscriptionInfo[] SubscriptionInfos = new SubscriptionInfo[0];
	}
}

namespace ArabicSupport
{
	internal static class ArabicFixerStandIn { }
}

namespace Fungus
{
	internal static class FungusStandIn { }
}
