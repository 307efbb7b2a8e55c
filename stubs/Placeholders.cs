// Placeholders for GameAnalyticsSDK and PlayMaker (HutongGames.PlayMaker.Actions): src/ only imports them.
namespace GameAnalyticsSDK
{
    public class GameAnalytics
    {
    }
}

namespace HutongGames.PlayMaker.Actions
{
    public class ActionPlaceholder
    {
    }
}
