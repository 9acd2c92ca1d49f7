// Stand-in for SayKit, the ad and remote-config SDK: there is no ad network here, so no rewarded
// ad is ever available and every offer answers not rewarded; the remote config holds defaults.
using System;
using UnityEngine;

public static class SayKit
{
    public static GameConfig gameConfig = new GameConfig();
    public static bool gdprConsentRevoked;

    public static bool isRewardedAvailable(string place)
    {
        return false;
    }

    public static void showRewarded(string place, Action<bool> callback)
    {
        Debug.Log("No rewarded ad for " + place);
        callback(false);
    }

    public static void revokeGdprConsent()
    {
        gdprConsentRevoked = true;
    }

    public class GameConfig
    {
        public bool showTutorialPopup = true;
        public bool inGameTutorialEnabled = true;
        public float parkingsAllowed = 20;
        public float locationCarMultiplier = 2;
        public float reviveTreshold = 0.5f;
        public float revivePointsTreshold = 100;
        public int reviveAmount = 1;
        public int rateLevel = 3;
        public int levelsInEnvironment = 3;
        public int luckyWheelStarsNeeded = 3;
        public float minParkingSpotDist = 10;
        public float firstParkingSpotDist = 20;
        public float realSpotStartingChance = 0.5f;
        public float realSpotChanceIncrease = 0.1f;
        public float sideVehicleChance = 0.3f;
        public float mainMenuLuckyWheelChance = 0.5f;
        public int mainMenuLuckyWheelLossCount = 3;
    }
}
