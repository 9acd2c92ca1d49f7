using UnityEngine;

/// <summary>
/// Owns the round: the game's cars, the round state and the moves between main menu, round,
/// revive offer and game over.
/// </summary>
public class GameLogic : MonoBehaviour
{
    public VehicleSkin[] playerCars;
    public VehicleSkin[] startingCars;
    public VehicleSkin[] cars;

    public static GameState gameState;
    public static GameOverType gameOverType;
    public static LoseType loseType;
    public static int parkingsLeft;
    public static bool autoPlay;
    public static int powerUpGamesLeft;

    public bool shouldShowGameOverInterstitial;

    /// <summary>
    /// Base spawn weight of each rarity, common first.
    /// </summary>
    static readonly float[] rarityWeights = { 8000, 4000, 2000, 1000 };

    void Awake()
    {
        The.gameLogic = this;
    }

    void Start()
    {
        Rennotra.Prefs.LoadGameSettings();
        Var.Load();
        Reset(GameState.MainMenu);
    }

    public static void SetLayerRecursively(GameObject obj, int layer)
    {
        obj.layer = layer;

        foreach (Transform child in obj.transform)
        {
            SetLayerRecursively(child.gameObject, layer);
        }
    }

    /// <summary>
    /// A random car weighted by rarity; with the bonuses, cars not yet owned and cars of the
    /// current location weigh more.
    /// </summary>
    public VehicleSkin GetNextCar(VehicleSkin[] cars, bool useBonuses)
    {
        float[] weights = new float[cars.Length];
        float total = 0;

        for (int i = 0; i < cars.Length; i++)
        {
            string carName = cars[i].carName;
            weights[i] = rarityWeights[(int)cars[i].GetCarRarity()];

            if (useBonuses)
            {
                if (!Var.unlockedCars.Exists(car => car.carName == carName))
                {
                    weights[i] += Var.newCarSpawnWeightBonus;
                }

                if (cars[i].homeLocation == The.world.currentEnvironment.locationType)
                {
                    weights[i] += Var.currentLocationSpawnBonus;
                }
            }

            total += weights[i];
        }

        float pick = Random.Range(0f, total);

        for (int i = 0; i < cars.Length; i++)
        {
            pick -= weights[i];
            if (pick < 0)
            {
                return cars[i];
            }
        }

        return cars[cars.Length - 1];
    }

    /// <summary>
    /// Starts the round values over for the current level and shows the screen of the state.
    /// </summary>
    public void Reset(GameState state)
    {
        Var.score = 0;
        Var.scoreToNextLevel = Var.GetPointsToBeatLevel(Var.currentLevel);
        Var.carSpeed = Var.defaultCarSpeed;
        Var.parkingSpaceBuffer = Var.defaultParkingSpaceBuffer;
        Var.currentReviveCount = 0;
        parkingsLeft = (int)Var.parkingsAllowed;

        The.world.SetLevel(Var.currentLevel);
        gameState = state;

        The.gameUI.UpdateScore();
        The.gameUI.parkingSpotsLeft.text = parkingsLeft.ToString();

        if (state == GameState.MainMenu)
        {
            The.gameUI.OpenMainMenu();
        }
        else
        {
            The.gameUI.gameScreen.Open();
        }
    }

    /// <summary>
    /// Offers a revive while revives are left, unless final or the offer on screen was declined;
    /// otherwise the round ends, and a won round advances the level.
    /// </summary>
    public void GameOver(LoseType lose, GameOverType type, bool final)
    {
        loseType = lose;
        gameOverType = type;

        if (!final && gameState != GameState.Revive && Var.currentReviveCount < Var.reviveAmount)
        {
            gameState = GameState.Revive;
        }
        else
        {
            gameState = GameState.GameOver;

            if (Var.score >= Var.scoreToNextLevel)
            {
                Var.currentLevel++;
                Var.Save();
            }
        }

        The.gameOver.Open();
        The.gameOver.DoGameOver();
    }

    public void Revive()
    {
        Var.currentReviveCount++;
        gameState = GameState.InGame;
        The.gameUI.gameScreen.Open();
    }
}
