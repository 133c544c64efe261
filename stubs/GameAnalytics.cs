// Stand-in for the GameAnalytics SDK: each call is recorded in Engine.log and printed, nothing is sent.
using UnityEngine;

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus { Complete, Fail, Rate }

    public static class GameAnalytics
    {
        public static void Initialize() => Debug.Log("GameAnalytics.Initialize");
        public static void StartSession() => Debug.Log("GameAnalytics.StartSession");
        public static void EndSession() => Debug.Log("GameAnalytics.EndSession");

        public static void NewProgressionEvent(GAProgressionStatus status, string progression01, string progression02, string progression03 = null) =>
            Debug.Log($"GameAnalytics.NewProgressionEvent {status} {progression01} {progression02} {progression03}".TrimEnd());
    }
}
