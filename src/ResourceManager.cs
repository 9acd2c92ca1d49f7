/*
 * Inspector-filled registry of prefabs, sounds, textures and sprites, grouped into serializable
 * nested classes. Awake publishes this component and its pool through The, then instantiates one
 * score-number effect and three parking effects under GameEntity.pool and deactivates them. Other
 * code reads assets through The.resources and reuses pooled effects through The.pool, so this
 * Awake has to run before either is read.
 */
using UnityEngine;

public class ResourceManager : MonoBehaviour
{
    public Prefabs prefabs;
    public Sounds sounds;
    public Textures textures;
    public Sprites sprites;

    /// <summary>
    /// Created at field initialisation, so the pool exists when Awake hands it to The.pool.
    /// </summary>
    internal PooledPrefabs pool = new PooledPrefabs();

    [System.Serializable]
    public class Prefabs
    {
        [Header("Vehicles")]
        public Player player;
        public PoliceCar policeCar;
        public RoadsideVehicle roadsideVehicle;

        [Header("Misc")]
        public ParkingSpot parkingSpot;
        public Transform parkingTutorialArrow;

        [Header("Effects")]
        public GameEffect wheelSkidSmoke;
        public GameEffect vehicleSpawnEffect;
        public Skidmark skidmark;
        public ScoreNumberEffect scoreNumberEffect;
        public GameEffect crashParticles;
        public GameEffect parkEffect, parkPerfectEffect, parkNearMissEffect;
    }

    [System.Serializable]
    public class Sounds
    {
        public AudioGroup skid;
        public AudioGroup crash;       
        public AudioGroup park;
        public AudioGroup parkPerfect;
        public AudioGroup illegalParking;
        public AudioGroup missParking;
        public AudioGroup click;
        public AudioGroup countdownTick;
        public AudioGroup countTick;
        public AudioGroup policeSiren;
        public AudioGroup rankUp;
        public AudioGroup counterFill;
        public AudioClip getCarPrize, getStar;
    }

    [System.Serializable]
    public class Textures
    {
        public Texture2D unlockedVehicles;
        public Texture2D lockedVehicles;
    }

    [System.Serializable]
    public class Sprites
    {
        public Sprite buttonLocked;
        public Sprite buttonCommon, buttonCommonSelected;
        public Sprite buttonRare, buttonRareSelected;
        public Sprite buttonEpic, buttonEpicSelected;
    }

    private void Awake()
    {
        The.resources = this;
        The.pool = pool;
        PoolObjects();
    }

    private void PoolObjects()
    {
        pool.scoreTextEffect = Instantiate(prefabs.scoreNumberEffect, GameEntity.pool);

        // Slot order is normal, near miss, perfect, which differs from the order the prefabs are
        // declared in.
        pool.parkingEffects[0] = Instantiate(prefabs.parkEffect, GameEntity.pool);
        pool.parkingEffects[1] = Instantiate(prefabs.parkNearMissEffect, GameEntity.pool);
        pool.parkingEffects[2] = Instantiate(prefabs.parkPerfectEffect, GameEntity.pool);

        // Every pooled parking effect starts inactive until it is used.
        foreach (GameEffect effect in pool.parkingEffects)
        {
            effect.gameObject.SetActive(false);
        }

        
        pool.scoreTextEffect.gameObject.SetActive(false);
    }

    /// <summary>
    /// Holds the live instances made by PoolObjects; the parking array has exactly three slots,
    /// filled by index.
    /// </summary>
    public class PooledPrefabs
    {
        public ScoreNumberEffect scoreTextEffect;
        public GameEffect[] parkingEffects = new GameEffect[3];
    }
}
