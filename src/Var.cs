/*
 * Global game state kept in static fields: values for the current run, saved progress, tuning
 * constants, and remote-config values read from SayKit.gameConfig and clamped to fixed ranges.
 * Save and Load write and read a GameData snapshot with BinaryFormatter in a file under
 * Application.persistentDataPath. Load limits the types it deserializes through SaveDataBinder and
 * rebuilds the car lists against The.gameLogic.playerCars, so GameLogic must be registered before
 * Load runs. The score, speed and parking-space helpers change values only while
 * GameLogic.gameState is InGame.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class Var
{
    /// <summary>
    /// Not set here; GameOver compares Var.score against it to decide a win.
    /// </summary>
    static public float scoreToNextLevel;
    static public bool adsEnabled;

    static public bool tutorialComplete = false;
    static public float score = 0;
    static public float perfectStreak = 0;
    static public int bestScore = 0;
    static public int currentLevel = 1;
    static public int stars = 0;
    static public int luckyWheelCost = 3;
    static public bool firstRunInSession = true;
    static public bool initAnalytics = true;

    static public float roadWidth = 1.75f;

    static public int currentReviveCount = 0;
    public static float parkingSpotSize = 3.1f;
    static public int lossCount = 0;
    static public bool needsRateUs = false;

    static public bool holdToDrift = true;
    static public bool manualDirection = false;

    static public float policeOffset = 0;
    static public float carSpeed = 4;
    static public float parkingSpaceBuffer = 5;

    static public int newCarSpawnWeightBonus = 10000;

    static public float defaultCarSpeed = 10;
    static public float maxCarSpeed = 17;
    static public float defaultParkingSpaceBuffer = 1;
    
    static public float locationSpawnBonus = 2000;
    static public float currentLocationSpawnBonus = 2000;

    static public List<SaveCar> unlockedCars;
    static public List<SaveCar> selectedCars;
    /// <summary>
    /// Bar fractions for the first, second and third star, in ascending order, indexed in step with
    /// the star objects on the game-over screen.
    /// </summary>
    static public readonly float[] starPercentages = { 0.5f, 0.8f, 1f };

    /// <summary>
    /// Appended directly to Application.persistentDataPath, hence the leading slash.
    /// </summary>
    static public string dataPathString = "/GameSave.dat";

    static public float allowedParkingError = 0.4f;

    static public string iOSLeaderboard = "YOUR_LEADERBOARD_ID";
    static public string androidLeaderboard = string.Empty;

    public static string privacyPolicyLink = "https://legal.studio.example/privacypolicy";
    public static string instagramWebLink = "http://www.instagram.com/examplestudio/";
    public static string instagramAppLink = "instagram://user?username=examplestudio";

    public static string facebookWebLink = "http://www.facebook.com/examplestudio/";
    public static string facebookAppLink = "fb://page/YOUR_FACEBOOK_PAGE_ID";

    public static string facebookAppLinkAndroid = "fb://page/YOUR_FACEBOOK_PAGE_ID";
    public static string facebookAppLinkiOS = "fb://profile/YOUR_FACEBOOK_PAGE_ID";

    public static string twitterWebLink = "http://twitter.com/examplestudio";
    public static string twitterAppLink = "twitter://user?user_id=YOUR_TWITTER_USER_ID";

    public static float maxParkingPoints
    {
        // Two points per allowed parking beyond the first: 10 allowed gives 18, and the 10–50
        // clamp keeps it between 18 and 98.
        get { return (parkingsAllowed - 1) * 2; }
    }

    public static bool TutorialActive()
    {
        // The tutorial runs only while unfinished and switched on in the remote config.
        return (!tutorialComplete && inGameTutorialEnabled);
    }

    public static bool showTutorialPopup
    {
        get { return SayKit.gameConfig.showTutorialPopup; }
    }

    public static bool inGameTutorialEnabled
    {
        get { return SayKit.gameConfig.inGameTutorialEnabled; }
    }

    public static float parkingsAllowed
    {
        // Config values outside the range are pulled to the nearest bound, e.g. 60 becomes 50.
        get { return Mathf.Clamp(SayKit.gameConfig.parkingsAllowed, 10, 50); }
    }

    public static float locationCarMultiplier
    {
        get { return Mathf.Clamp(SayKit.gameConfig.locationCarMultiplier, 1, 5); }
    }

    public static float reviveTreshold
    {
        get { return Mathf.Clamp(SayKit.gameConfig.reviveTreshold, 0.1f, 1f); }
    }

    public static float revivePointsTreshold
    {
        get { return Mathf.Clamp(SayKit.gameConfig.revivePointsTreshold, 0f, 500f); }
    }

    public static int reviveAmount
    {
        get { return Mathf.Clamp(SayKit.gameConfig.reviveAmount, 1, 5); }
    }

    public static int rateLevel
    {
        get { return Mathf.Clamp(SayKit.gameConfig.rateLevel, 1, 20); }
    }

    public static int levelsInEnvironment
    {
        get { return Mathf.Clamp(SayKit.gameConfig.levelsInEnvironment, 1, 5); }
    }

    public static int luckyWheelStarsNeeded
    {
        get { return Mathf.Clamp(SayKit.gameConfig.luckyWheelStarsNeeded, 1, 10); }
    }

    public static float minParkingSpotDist
    {
        get { return Mathf.Clamp(SayKit.gameConfig.minParkingSpotDist, 5f, 50f); }
    }

    public static float firstParkingSpotDist
    {
        get { return Mathf.Clamp(SayKit.gameConfig.firstParkingSpotDist, 10f, 50f); }
    }

    public static float realSpotStartingChance
    {
        get { return Mathf.Clamp(SayKit.gameConfig.realSpotStartingChance, 0f, 1f); }
    }

    public static float realSpotChanceIncrease
    {
        get { return Mathf.Clamp(SayKit.gameConfig.realSpotChanceIncrease, 0f, 1f); }
    }

    public static float sideVehicleChance
    {
        get { return Mathf.Clamp(SayKit.gameConfig.sideVehicleChance, 0f, 1f); }
    }

    public static float mainMenuLuckyWheelChance
    {
        get { return Mathf.Clamp(SayKit.gameConfig.mainMenuLuckyWheelChance, 0f, 1f); }
    }

    public static int mainMenuLuckyWheelLossCount
    {
        get { return Mathf.Clamp(SayKit.gameConfig.mainMenuLuckyWheelLossCount, 0, 20); }
    }

    public static float GetPointsToBeatLevel(int currentLevel)
    {
        // 200 for level 1 plus 50 for each later level: level 5 needs 400.
        return 200 + ((currentLevel - 1) * 50);
    }

    public static void GetPerfectScore()
    {
        perfectStreak++;
    }

    public static void ResetStreak()
    {
        perfectStreak = 0;
    }

    public static void ReduceMaxParkingSpotCount(int amount)
    {
    }

    public static void AddScore(int amount)
    {
        // Points earned outside a running game are dropped, and the score label is not refreshed
        // during autoplay.
        if (GameLogic.gameState != GameState.InGame) return;
        score += amount;

        if (!GameLogic.autoPlay)
        {
            The.gameUI.UpdateScore();
        }
    }

    public static int GetParkingBonus(float baseVal, float level)
    {
        // Adds 30% of the base value per level above 1, truncated: base 100 at level 3 gives 100 *
        // 1.6 = 160.
        return (int)(baseVal * (1 + 0.3f * (level - 1)));
    }

    public static void AddSpeed(float amount)
    {
        if (GameLogic.gameState != GameState.InGame) return;
        carSpeed += amount;
        // Speed never exceeds maxCarSpeed (17 unless changed).
        carSpeed = Mathf.Min(maxCarSpeed, carSpeed);
    }

    public static void ReduceParkingSpace(float amount)
    {
        if (GameLogic.gameState != GameState.InGame) return;
        parkingSpaceBuffer -= amount;
        // The buffer never drops below 0.5.
        parkingSpaceBuffer = Mathf.Max(0.5f, parkingSpaceBuffer);
    }

    /// <summary>
    /// Overwrites the save file with the progress fields and both car lists; score and
    /// perfectStreak are not saved. unlockedCars and selectedCars must be non-null.
    /// </summary>
    public static void Save()
    {
        BinaryFormatter bf = new BinaryFormatter();
        FileStream file = File.Create(Application.persistentDataPath + dataPathString);

        GameData gameData = new GameData();
        gameData.tutorialComplete = tutorialComplete;
        gameData.stars = stars;
        gameData.currentLevel = currentLevel;
        gameData.bestScore = bestScore;
        gameData.currentLocationSpawnBonus = currentLocationSpawnBonus;
        gameData.SavedCars = unlockedCars.ToArray();
        gameData.selectedCars = selectedCars.ToArray();
        gameData.lossCount = lossCount;
        bf.Serialize(file, gameData);
        file.Close();
    }

    public static void Load()
    {
        if (File.Exists(Application.persistentDataPath + dataPathString))
        {
            BinaryFormatter bf = new BinaryFormatter();
            // The binder makes deserialization throw on any type it does not list.
            bf.Binder = new SaveDataBinder();
            using FileStream file = File.Open(Application.persistentDataPath + dataPathString, FileMode.OpenOrCreate);
            GameData gameData = (GameData)bf.Deserialize(file);

            file.Close();
            tutorialComplete = gameData.tutorialComplete;
            stars = gameData.stars;
            bestScore = gameData.bestScore;
            currentLevel = gameData.currentLevel;
            currentLocationSpawnBonus = gameData.currentLocationSpawnBonus;
            unlockedCars = new List<SaveCar>();

            unlockedCars = ValidateSavedCars(gameData.SavedCars);
            selectedCars = ValidateSavedCars(gameData.selectedCars);

            lossCount = gameData.lossCount;

            // The selected list is never left empty: it falls back to the first starting car with
            // a count of 1.
            if (selectedCars.Count == 0)
            {
                selectedCars.Add(new SaveCar(The.gameLogic.startingCars[0].carName, 1));
            }
        }
        else
        {
            // With no save file both lists are filled from the starting cars.
            ResetCarsList();
        }
    }

    /// <summary>
    /// Returns an empty list for null or empty input. Each kept entry is rebuilt with its saved
    /// carsOwned, which is also copied onto the matching VehicleSkin.
    /// </summary>
    static List<SaveCar> ValidateSavedCars(SaveCar[] cars)
    {
        List<SaveCar> list = new List<SaveCar>();

        if (cars != null && cars.Length > 0)
        {
            foreach (SaveCar savedCar in cars)
            {
                // Saved names missing from playerCars are dropped; a name saved twice is kept
                // twice.
                foreach (VehicleSkin car in The.gameLogic.playerCars)
                {
                    if (car.carName == savedCar.carName)
                    {
                        car.carsOwned = savedCar.carsOwned;
                        list.Add(new SaveCar(car.carName, car.carsOwned));
                        break;
                    }
                }
            }
        }

        return list;
    }

    public static void ClearSave()
    {
        // Writes a default GameData first; the Save at the end then replaces it with the reset
        // values and starting cars.
        using (Stream stream = File.Open(Application.persistentDataPath + dataPathString, FileMode.Create))
        {
            var bf = new BinaryFormatter();
            var gameData = new GameData();
            bf.Serialize(stream, gameData);
        }

        tutorialComplete = false;
        currentLevel = 1;
        stars = 0;
        bestScore = 0;
        lossCount = 0;
        currentLocationSpawnBonus = locationSpawnBonus;

        ResetCarsList();

        Var.Save();
    }

    public static void ResetCarsList()
    {		
        // Unlocked and selected lists both get every starting car with a count of 1, as separate
        // SaveCar instances.
        unlockedCars = new List<SaveCar>();

        foreach (VehicleSkin car in The.gameLogic.startingCars)
        {
            unlockedCars.Add(new SaveCar(car.carName, 1));
        }

        selectedCars = new List<SaveCar>();

        foreach (VehicleSkin car in The.gameLogic.startingCars)
        {
            selectedCars.Add(new SaveCar(car.carName, 1));
        }
    }

    public static VehicleSkin GetCar(string carName)
    {
        // Searches The.gameLogic.cars rather than playerCars and gives null when the name is
        // absent.
        foreach (var car in The.gameLogic.cars)
        {
            if (car.carName == carName)
            {
                return car;
            }
        }

        return null;
    }

    public static VehicleSkin GetCar(SaveCar saveCar)
    {
        foreach (VehicleSkin car in The.gameLogic.cars)
        {
            if (car.carName == saveCar.carName)
            {
                // Also copies the saved owned count onto the matching skin before returning it.
                car.carsOwned = saveCar.carsOwned;
                return car;
            }
        }

        return null;
    }

    sealed class SaveDataBinder : SerializationBinder
    {
        /// <summary>
        /// Only GameData, SaveCar and SaveCar[] resolve; any other type name throws and aborts
        /// Load.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            if (typeName == typeof(GameData).FullName) return typeof(GameData);
            if (typeName == typeof(SaveCar).FullName) return typeof(SaveCar);
            if (typeName == typeof(SaveCar[]).FullName) return typeof(SaveCar[]);

            throw new SerializationException("Unexpected type in save data: " + typeName);
        }
    }
}

/// <summary>
/// One saved car: the name that matches VehicleSkin.carName, plus how many are owned.
/// </summary>
[System.Serializable]
public class SaveCar
{
    public string carName;
    public int carsOwned;

    public SaveCar(string carName, int carsOwned)
    {
        this.carName = carName;
        this.carsOwned = carsOwned;
    }
}

/// <summary>
/// Snapshot written by Save; its defaults of level 1 and spawn bonus 2000 are what ClearSave writes
/// before the reset data is saved.
/// </summary>
[System.Serializable]
public class GameData
{
    public bool tutorialComplete;
    public int stars;
    public int bestScore;
    public int lossCount;
    public SaveCar[] SavedCars;
    public SaveCar[] selectedCars;
    public float currentLocationSpawnBonus = 2000;
    public int currentLevel = 1;
}
