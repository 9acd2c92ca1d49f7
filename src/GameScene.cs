/*
 * Builds the whole game hierarchy in code under a root that starts inactive. While it is inactive,
 * AddComponent does not run Awake, so every reference a script needs is set before any script
 * wakes. The small helpers at the bottom create RectTransform nodes, components, labels and
 * buttons. The Build methods use those helpers to assemble each screen. Sprites, clips and car
 * models are empty placeholders named after their fields.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Rennotra.UI;

/// <summary>
/// The start: builds in code what the game's scene holds, inactive, sets the fields the scripts
/// read, then activates it so that Awake runs, and Start on the next frame. Art and sounds are
/// blank placeholders.
/// </summary>
public static class GameScene
{
    public static GameObject Load()
    {
        GameObject scene = new GameObject("Scene");
        // Awake is deferred for every component added below until the SetActive(true) at the end
        // of Load.
        scene.SetActive(false);
        Transform root = scene.transform;

        Transform prefabs = Node("Prefabs", root);
        // Stays inactive after the root activates, so car models and effect templates under it
        // never wake.
        prefabs.gameObject.SetActive(false);
        GameEntity.pool = Node("Pool", root);

        GameLogic gameLogic = Add<GameLogic>("GameLogic", root);
        // With no bonuses, GetNextCar's weights total 3·8000 + 2·4000 + 2·2000 + 1000 = 37000, so
        // each common car comes up 8000/37000 ≈ 21.6% of the time and the Supercar 1000/37000 ≈
        // 2.7%.
        gameLogic.playerCars = new[]
        {
            Car("Hatchback", CarRarity.Common, Location.LosAngeles, 2f, 10, prefabs),
            Car("Pickup", CarRarity.Common, Location.NewYork, 2.4f, 10, prefabs),
            Car("Taxi", CarRarity.Common, Location.NewYork, 2.2f, 12, prefabs),
            Car("Coupe", CarRarity.Rare, Location.LosAngeles, 2.1f, 15, prefabs),
            Car("Van", CarRarity.Rare, Location.Tokyo, 2.6f, 16, prefabs),
            Car("Roadster", CarRarity.Epic, Location.Tokyo, 2f, 25, prefabs),
            Car("Limousine", CarRarity.Epic, Location.London, 3f, 28, prefabs),
            Car("Supercar", CarRarity.Legendary, Location.London, 2.2f, 40, prefabs),
        };
        // Both fields refer to the same array, so a change through either one is seen by both.
        gameLogic.cars = gameLogic.playerCars;
        // Hatchback and Pickup, the first two entries.
        gameLogic.startingCars = new[] { gameLogic.playerCars[0], gameLogic.playerCars[1] };

        World world = Add<World>("World", root);
        // One environment for each of the first four locations; no car has Cairo or Berlin as its
        // home location.
        world.environments = new[]
        {
            new World.Environment { levelName = "Sunset Boulevard", locationType = Location.LosAngeles },
            new World.Environment { levelName = "Times Square", locationType = Location.NewYork },
            new World.Environment { levelName = "Shibuya", locationType = Location.Tokyo },
            new World.Environment { levelName = "Piccadilly", locationType = Location.London },
        };

        ResourceManager resources = Add<ResourceManager>("Resources", root);
        resources.prefabs = new ResourceManager.Prefabs
        {
            scoreNumberEffect = Add<ScoreNumberEffect>("ScoreNumberEffect", prefabs),
            parkEffect = Add<GameEffect>("ParkEffect", prefabs),
            parkNearMissEffect = Add<GameEffect>("ParkNearMissEffect", prefabs),
            parkPerfectEffect = Add<GameEffect>("ParkPerfectEffect", prefabs),
        };
        // Must come before BuildGameOver, which reads resources.sounds.countTick.
        resources.sounds = Placeholders<ResourceManager.Sounds>();
        resources.sprites = Placeholders<ResourceManager.Sprites>();

        Transform ui = Node("UI", root);
        GameUI gameUI = ui.gameObject.AddComponent<GameUI>();
        gameUI.speedCurve = EaseInOut();
        gameUI.mainMenu = Add<MenuScreen>("MainMenu", ui);
        // GameUI.RefreshMainMenu writes "LEVEL n" into this label on the main menu.
        gameUI.levelText = Label("Level", gameUI.mainMenu.transform);
        gameUI.luckyWheelButton = WheelButton(gameUI.mainMenu.transform);
        gameUI.gameScreen = Add<MenuScreen>("GameScreen", ui);
        gameUI.scoreText = Label("Score", gameUI.gameScreen.transform);
        gameUI.parkingSpotsLeft = Label("ParkingsLeft", gameUI.gameScreen.transform);

        BuildGameOver(ui, resources);
        BuildGarage(ui);
        BuildLuckyWheel(ui);
        BuildOptions(ui);
        BuildDebugMenu(ui);

        // Every Awake runs now. MenuScreen.Awake hides each screen, since none is shown yet. Start
        // waits for the next frame.
        scene.SetActive(true);
        return scene;
    }

    static void BuildGameOver(Transform ui, ResourceManager resources)
    {
        GameOver gameOver = Add<GameOver>("GameOver", ui);
        Transform screen = gameOver.transform;

        gameOver.reviveHeader = Holder("ReviveHeader", screen, "SECOND CHANCE?");
        gameOver.gameOverHeader = Holder("GameOverHeader", screen, "GAME OVER");
        gameOver.dayText = Label("Day", screen);
        gameOver.levelText = Label("Level", screen);
        gameOver.levelCompleteObj = Holder("LevelComplete", screen, "LEVEL COMPLETE");
        gameOver.levelCompleteCheck = Node("Check", gameOver.levelCompleteObj.transform).gameObject;
        gameOver.scoreNumberText = Label("Score", screen);
        gameOver.scoreBar = Add<FillBar>("ScoreBar", screen);
        gameOver.scoreBar.fill = Add<Image>("Fill", gameOver.scoreBar.transform);
        gameOver.goalTextComplete = Label("GoalComplete", screen).gameObject.AddComponent<LocalizedText>();
        gameOver.goalText = Label("Goal", screen);
        gameOver.scoreInfoText = Node("ScoreInfo", screen).gameObject;
        gameOver.counterAudioSource = screen.gameObject.AddComponent<AudioSource>();
        // Placeholders gives every group exactly one clip, so index 0 exists.
        gameOver.counterAudioSource.clip = resources.sounds.countTick.clips[0];
        gameOver.luckyWheelButton = WheelButton(screen);

        gameOver.starEmpty = new Sprite { name = "starEmpty" };
        gameOver.starFull = new Sprite { name = "starFull" };
        // Three star slots, each an Image holding a "Star" label.
        gameOver.stars = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            gameOver.stars[i] = Holder("Star", Add<Image>("StarSlot" + i, screen).transform, "STAR");
        }

        gameOver.starsButtonsHolder = Node("StarsButtons", screen);
        Button("Spin", gameOver.starsButtonsHolder, "SPIN THE WHEEL");
        gameOver.notEnoughStarsHolder = Node("NotEnoughStars", screen);
        Label("Label", gameOver.notEnoughStarsHolder, "NOT ENOUGH STARS");

        Transform reviveButtons = Node("ReviveButtons", screen);
        gameOver.reviveButtons = reviveButtons.gameObject;
        gameOver.reviveAdBtn = Button("Revive", reviveButtons, "REVIVE");
        gameOver.extraParkingAdButton = Button("ExtraParkings", reviveButtons, "+5 PARKINGS");
        gameOver.reviveNoThanksBtn = Button("NoThanks", reviveButtons, "NO THANKS");
        // The Continue button's own object serves as the holder for the game-over buttons.
        gameOver.gameOverButtons = Button("Continue", screen, "CONTINUE").gameObject;
        gameOver.noThanksWinCarButton = Button("NoThanksWinCar", screen, "NO THANKS").gameObject;
    }

    static void BuildGarage(Transform ui)
    {
        Garage garage = Add<Garage>("Garage", ui);
        Transform screen = garage.transform;

        garage.content = Node("Content", screen);
        garage.selectedCarParent = Node("Selected", garage.content);
        garage.selectedCarParent.localPosition = new Vector3(0, 300);
        garage.carListTitles = new[] { Holder("Title", garage.content, "CARS") };
        garage.carListParents = new Transform[] { Node("List", garage.content) };
        garage.carListParents[0].localPosition = new Vector3(0, -200);
        garage.bottomLine = Node("BottomLine", screen).gameObject;
        garage.selectFadeBG = Add<Image>("Fade", screen);
        garage.clickedCardTarget = Node("ClickedCard", screen);
        garage.clickedCardTarget.localPosition = new Vector3(0, 0, -10);
        Button("Back", screen, "BACK");

        // One card is built as carObjectTemplate. It sits under the Garage screen, so
        // FindObjectsOfType sees it only while that screen is open.
        CarListObject card = Add<CarListObject>("Card", screen);
        card.gameObject.AddComponent<Animator>();
        card.contents = Node("Contents", card.transform);
        card.openContents = Node("Open", card.contents).gameObject;
        card.backgroundImages = new[] { Add<Image>("Background", card.contents) };
        card.emptyContent = Holder("Empty", card.contents, "EMPTY");
        card.lockedContent = Holder("Locked", card.contents, "LOCKED");
        card.unlockedContent = Node("Unlocked", card.contents).gameObject;
        card.parkingBonusText = Label("Earns", card.unlockedContent.transform);
        card.carParent = Node("Car", card.unlockedContent.transform);
        card.stars = Holder("Stars", card.transform, "WON");
        // Hidden from the start; only the card object itself stays visible.
        card.stars.SetActive(false);
        garage.carObjectTemplate = card;
    }

    static void BuildLuckyWheel(Transform ui)
    {
        LuckyWheel wheel = Add<LuckyWheel>("LuckyWheel", ui);
        Transform screen = wheel.transform;

        wheel.bg = Add<Image>("Background", screen);
        wheel.screenTitle = Label("Title", screen);
        wheel.carHolder = Node("Cars", screen);
        wheel.carWheelHolder = Node("CarWheel", wheel.carHolder);
        // Gives the car wheel a 300 by 800 rect.
        wheel.carWheelHolder.sizeDelta = new Vector2(300, 800);
        wheel.carTemplate = Add<UIVehicle>("Car", wheel.carHolder);
        wheel.powerupWheelHolder = Node("PowerupWheel", wheel.carHolder);

        // The single slot template of the power-up wheel, with an Animator, a name label and a car
        // parent.
        LuckyWheelElement slot = Add<LuckyWheelElement>("Slot", wheel.powerupWheelHolder);
        slot.gameObject.AddComponent<Animator>();
        slot.text = Label("Name", slot.transform);
        slot.carParent = Node("Car", slot.transform);

        wheel.darkFade = Add<Image>("DarkFade", screen);
        wheel.spinUIHolder = Button("Stop", screen, "STOP").gameObject;

        Transform done = Node("Done", screen);
        wheel.doneUIHolder = done.gameObject;
        wheel.popupCanvasGroup = done.gameObject.AddComponent<CanvasGroup>();
        wheel.topImage = Add<Image>("Top", done);
        wheel.topNameText = Label("Name", wheel.topImage.transform);
        wheel.bottomImage = Add<Image>("Bottom", done);
        wheel.bottomRarityText = Label("Rarity", wheel.bottomImage.transform);
        wheel.bottomEarningsText = Label("Earnings", wheel.bottomImage.transform);
        Button("Take", done, "TAKE");
        wheel.spinAgainButton = Button("SpinAgain", done, "SPIN AGAIN");
        wheel.getAnotherButton = Button("GetAnother", done, "GET ANOTHER");

        wheel.newCarSprite = new Sprite { name = "newCar" };
        wheel.upgradeCarSprite = new Sprite { name = "upgradeCar" };
        wheel.commonColor = new Color(0.6f, 0.6f, 0.6f);
        wheel.rareColor = new Color(0.2f, 0.5f, 1f);
        wheel.epicColor = new Color(0.6f, 0.2f, 0.9f);
        wheel.legendaryColor = new Color(1f, 0.7f, 0.1f);
        wheel.carZoomCurve = EaseInOut();

        wheel.carSounds = Add<GameSound>("CarSounds", screen);
        wheel.carSounds.source = wheel.carSounds.gameObject.AddComponent<AudioSource>();
        // loop is set so that GameSound.Update, which destroys non-looping sources that aren't
        // playing, keeps this never-started source. Volume 0 keeps it silent.
        wheel.carSounds.source.clip = new AudioClip { name = "carEngine", length = 1 };
        wheel.carSounds.source.loop = true;
        wheel.carSounds.source.volume = 0;
    }

    static void BuildOptions(Transform ui)
    {
        OptionsMenu options = Add<OptionsMenu>("Options", ui);
        Transform screen = options.transform;

        options.soundButton = Button("Sound", screen, "SOUND");
        // Each toggle has an "ON" label under its button as the checkmark.
        options.soundCheckmark = Holder("Check", options.soundButton.transform, "ON");
        options.vibrationButton = Button("Vibration", screen, "VIBRATION");
        options.vibrationCheckmark = Holder("Check", options.vibrationButton.transform, "ON");
        options.removeAdsButton = Button("RemoveAds", screen, "REMOVE ADS");
    }

    static void BuildDebugMenu(Transform ui)
    {
        DebugMenu debugMenu = Add<DebugMenu>("DebugMenu", ui);
        debugMenu.menu = Node("Menu", debugMenu.transform).gameObject;
        debugMenu.controlTypeText = Label("ControlType", debugMenu.menu.transform);
        debugMenu.directionText = Label("Direction", debugMenu.menu.transform);
    }

    /// <summary>
    /// LuckyWheelButton.Refresh reads both the Button (for interactable) and the Animator (for the
    /// "pop" trigger) from this same object.
    /// </summary>
    static LuckyWheelButton WheelButton(Transform parent)
    {
        Button button = Button("LuckyWheelButton", parent, "LUCKY WHEEL");
        button.gameObject.AddComponent<Animator>();
        LuckyWheelButton wheelButton = button.gameObject.AddComponent<LuckyWheelButton>();
        wheelButton.starsText = Label("Stars", button.transform);
        return wheelButton;
    }

    static VehicleSkin Car(string carName, CarRarity rarity, Location homeLocation, float length, float parkingBonus, Transform prefabs)
    {
        VehicleSkin car = ScriptableObject.CreateInstance<VehicleSkin>();
        // The object name and carName are the same string.
        car.name = car.carName = carName;
        car.rarity = rarity;
        car.homeLocation = homeLocation;
        car.vehicleLength = length;
        car.parkingBonus = parkingBonus;
        // The model is an empty node under the inactive Prefabs node.
        car.model = Node(carName, prefabs).gameObject;
        return car;
    }

    /// <summary>
    /// Fills every field of the holder with a blank sprite, clip, or group of one clip, named after
    /// the field.
    /// </summary>
    static T Placeholders<T>() where T : new()
    {
        // Covers every public field of T. A Sprite field gets a sprite, an AudioClip field gets a
        // clip, and any other field gets a one-clip AudioGroup.
        T holder = new T();

        foreach (FieldInfo field in typeof(T).GetFields())
        {
            if (field.FieldType == typeof(Sprite))
            {
                field.SetValue(holder, new Sprite { name = field.Name });
                continue;
            }

            var clip = new AudioClip { name = field.Name, length = 0.2f };
            field.SetValue(holder, field.FieldType == typeof(AudioClip) ? clip : new AudioGroup { clips = new[] { clip } });
        }

        return holder;
    }

    static AnimationCurve EaseInOut()
    {
        // Keyframes given only time and value have zero tangents, so the curve is flat at both
        // ends: slow start, slow finish.
        return new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
    }

    static RectTransform Node(string name, Transform parent)
    {
        // Created with a RectTransform, so the cast below always holds.
        GameObject obj = new GameObject(name, typeof(RectTransform));
        // worldPositionStays false keeps the default local position, rotation and scale under the
        // new parent.
        obj.transform.SetParent(parent, false);
        return (RectTransform)obj.transform;
    }

    static T Add<T>(string name, Transform parent) where T : Component
    {
        return Node(name, parent).gameObject.AddComponent<T>();
    }

    static Text Label(string name, Transform parent, string text = "")
    {
        Text label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    static GameObject Holder(string name, Transform parent, string text)
    {
        return Label(name, parent, text).gameObject;
    }

    static Button Button(string name, Transform parent, string text)
    {
        Button button = Add<Button>(name, parent);
        // Each button's text sits on a child named "Label".
        Label("Label", button.transform, text);
        return button;
    }
}
