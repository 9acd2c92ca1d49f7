/*
 * Runs a prize wheel of two car lanes scrolling in opposite directions until the player stops it.
 * StartWheel clears old cars and starts one CarWheelSequence coroutine per lane, each spawning
 * random cars spaced by their lengths. StopWheel picks the car about to reach the middle, and
 * StopWheelCoroutine parks it, zooms it to the center and shows a new-car or upgrade popup.
 * TakePrize writes the car into the save data, and the rewarded-ad callbacks either spin again or
 * bank the prize and spin again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LuckyWheel : MenuScreen {

  public enum Type { Cars, Powerups };

  [Header("Lucky Wheel")]
  public Type type;

  /// <summary>
  /// Names of cars won through TakePrize; the garage stars cards whose names appear here.
  /// </summary>
  public static List<string> lastCars = new List<string>();

  public Text screenTitle;

  [Header("Cars")]
  public RectTransform carHolder;

  public RectTransform carWheelHolder;
  public RectTransform powerupWheelHolder;

  public GameObject spinUIHolder;
  public GameObject doneUIHolder;

  public UIVehicle carTemplate;
  internal UIVehicle chosenCar;

  [Header("Popups")]
  public Text topNameText;
  public Text bottomEarningsText;
  public Text bottomRarityText;
  public Image topImage;
  public Image bottomImage;

  public Sprite newCarSprite;
  public Sprite upgradeCarSprite;

  public Button spinAgainButton;
  public Button getAnotherButton;

  public CanvasGroup popupCanvasGroup;

  public Image bg;

  public Color commonColor;
  public Color rareColor;
  public Color epicColor;
  public Color legendaryColor;

  internal List<UIVehicle> cars = new List<UIVehicle>();

  /// <summary>
  /// Multiplier the wheel eases down to while the won car zooms in.
  /// </summary>
  const float carSpeedSlowMult = 0.15f;

  [Header("Animation")]
  public GameSound carSounds;
  /// <summary>
  /// Pixels per unit of vehicleLength, used to space cars in a lane.
  /// </summary>
  internal float carSize = 45;

  internal float carSpeed = 400f;

  internal float carSpeedMult = 1;

  public Image darkFade;
  public AnimationCurve carZoomCurve;
  /// <summary>
  /// Set only by the lookup in StopWheelCoroutine, cleared by Open and StartWheel, and read by
  /// TakePrize, which relies on that lookup having run.
  /// </summary>
  bool playerHasCar;

  /// <summary>
  /// True from StartWheel until StopWheel; while set, StartWheel is ignored and the engine loop
  /// plays.
  /// </summary>
  bool active = false;

  Coroutine leftCarSpawningCoroutine;
  Coroutine rightCarSpawningCoroutine;

  public override void Awake() {
    base.Awake();
    The.luckyWheel = this;
  }

  public override void Open(bool useAnimation = true, bool setPreviousMenu = true) {
    base.Open(useAnimation, setPreviousMenu);

    popupCanvasGroup.alpha = 0;
    spinAgainButton.gameObject.SetActive(false);
    // The bonus button shows in the editor or when a rewarded ad for that placement is ready.
    getAnotherButton.gameObject.SetActive(Application.isEditor || SayKit.isRewardedAvailable("ad_rewarded_luckywheel_bonus"));

    carWheelHolder.gameObject.SetActive(false);
    powerupWheelHolder.gameObject.SetActive(false);

    playerHasCar = false;

    carTemplate.gameObject.SetActive(false);
    spinUIHolder.gameObject.SetActive(false);

    doneUIHolder.gameObject.SetActive(false);
    Var.stars = 0;

    Var.Save();

    StartWheel(Type.Cars);
  }

  /// <summary>
  /// Volume rises 2 per unscaled second while spinning (0 to 1 in 0.5 s) and falls at the same rate
  /// after, stopping the source at 0.
  /// </summary>
  void Update() {

    if (active) {

      if (!carSounds.source.isPlaying) {
        carSounds.source.Play();
      }

      if (carSounds.volume < 1) {
        carSounds.volume += Time.unscaledDeltaTime * 2;
      }
    } else {
      if (carSounds.source.isPlaying) {
        carSounds.volume -= Time.unscaledDeltaTime * 2;
        if (carSounds.volume <= 0) {
          carSounds.source.Stop();
        }
      }
    }

  }

  /// <summary>
  /// An owned car's carsOwned goes up by one; a new car is added with a count of 1 and joins the
  /// selection if fewer than four are selected. shouldReset false keeps the screen open for another
  /// spin.
  /// </summary>
  public void TakePrize(bool shouldReset = true) {
    switch (type) {
      case Type.Cars:

        if (playerHasCar) {

          foreach (var savedCar in Var.unlockedCars) {
            if (chosenCar.skin.carName == savedCar.carName) {
              savedCar.carsOwned += 1;
              playerHasCar = true;
              break;
            }
          }

        } else {

          Var.unlockedCars.Add(new SaveCar(chosenCar.skin.carName, 1));
          if (Var.selectedCars.Count < 4) {
            Var.selectedCars.Add(new SaveCar(chosenCar.skin.carName, 1));
          }
        }

        lastCars.Add(chosenCar.skin.carName);
        Debug.LogError("COUNT: " + lastCars.Count);
        // A car from the current environment halves this location's spawn bonus, for example 1 to
        // 0.5.
        if (chosenCar.skin.homeLocation == The.world.currentEnvironment.locationType) {
          Var.currentLocationSpawnBonus /= 2f;
        }

        Garage.needsGarage = true;

        break;
      case Type.Powerups:

        GameLogic.powerUpGamesLeft = 3;

        break;
    }

    Var.Save();

    if (shouldReset) {
      // After game over the screen closes and a new game starts; otherwise it returns to the main
      // menu.
      if (GameLogic.gameState == GameState.GameOver) {
        Close(true);
        The.gameUI.RestartGame();
      } else {
        The.gameUI.OpenMainMenu();
      }

    }
  }

  /// <summary>
  /// The editor skips the ad and counts it as rewarded; on device the ad's result decides whether a
  /// new spin starts.
  /// </summary>
  public void StartAgainAd() {

    if (UnityEngine.Application.isEditor) {
      ResetWheelCallback(true);
    } else {
      SayKit.showRewarded("ad_rewarded_luckywheel", e => {
        ResetWheelCallback(e);
      });
    }

  }

  private void ResetWheelCallback(bool wasRewarded) {

    if (wasRewarded) {
      StartWheel(Type.Cars);

    } else {

    }
  }

  public void GetAnotherAd() {

    if (UnityEngine.Application.isEditor) {
      GetAnotherCallback(true);
    } else {
      SayKit.showRewarded("ad_rewarded_luckywheel_bonus", e => {
        GetAnotherCallback(e);
      });
    }
  }

  /// <summary>
  /// Banks the current prize without leaving, then spins again.
  /// </summary>
  private void GetAnotherCallback(bool wasRewarded) {
    if (wasRewarded) {

      TakePrize(false);
      StartWheel(Type.Cars);

    } else {

    }

  }

  public void StartWheel(Type targetType) {
    if (active) {
      return;
    }

    DestroyAllCars();

    screenTitle.text = "WIN A CAR";

    darkFade.gameObject.SetActive(false);
    carWheelHolder.gameObject.SetActive(false);
    powerupWheelHolder.gameObject.SetActive(false);
    doneUIHolder.gameObject.SetActive(false);
    spinUIHolder.SetActive(true);

    carSpeedMult = 1f;
    // A new spin finds out again whether its car is owned.
    playerHasCar = false;

    active = true;
    type = targetType;

    switch (type) {
      case Type.Cars:
        // Spawners keep running after StopWheel, so old ones are stopped here to leave one per
        // lane.
        StopCarSpawning();

        carWheelHolder.gameObject.SetActive(true);
        leftCarSpawningCoroutine = StartCoroutine(CarWheelSequence(ParkDirection.Left));
        rightCarSpawningCoroutine = StartCoroutine(CarWheelSequence(ParkDirection.Right));
        break;
      case Type.Powerups:
        powerupWheelHolder.gameObject.SetActive(true);
        break;
    }
  }

  /// <summary>
  /// Only cars still heading for the middle qualify: left-lane cars below y -200 and right-lane
  /// cars above y 200; the smallest |y| wins, so a left car at -250 beats one at -400.
  /// </summary>
  public void StopWheel() {
    active = false;
    switch (type) {
      case Type.Cars:
        UIVehicle closestCarToCenter = null;
        float dist = Mathf.Infinity;
        foreach (UIVehicle car in cars) {
          Vector3 pos = car.transform.localPosition;
          float dist1 = Mathf.Abs(pos.y);
          if (dist1 < dist && (pos.x < 0 && pos.y < -200 || pos.x > 0 && pos.y > 200)) {
            closestCarToCenter = car;
            dist = dist1;
          }
        }

        chosenCar = closestCarToCenter;

        StartCoroutine(StopWheelCoroutine());


        spinUIHolder.SetActive(false);
        break;
      case Type.Powerups:
        break;

    }
    The.gameUI.ClickFeedback();
  }

  /// <summary>
  /// Waits for the chosen car to enter the middle band (y above -100 on the left, below 100 on the
  /// right) and parks it, then zooms it forward over 0.5 s while the screen darkens and the wheel
  /// slows, and fades in the popup over 1 s.
  /// </summary>
  IEnumerator StopWheelCoroutine() {

    while (true) {

      Vector3 carPos = chosenCar.transform.localPosition;

      if (carPos.x < 0 && carPos.y > -100 || carPos.x > 0 && carPos.y < 100) {

        chosenCar.Park();
        Audio.PlayClip(The.resources.sounds.skid);
        break;
      }

      yield return null;
    }

    Audio.PlayClip(The.resources.sounds.getCarPrize);

    yield return new WaitForSecondsRealtime(.5f);

    // Reparented to the screen so the wheel holder no longer moves it.
    chosenCar.transform.SetParent(this.transform);

    float t = 0;

    Quaternion origRot = chosenCar.transform.localRotation;
    Vector3 origScale = chosenCar.transform.localScale;
    Vector3 origPos = chosenCar.transform.localPosition;
    origPos.z = -650;

    carSpeedMult = carSpeedSlowMult;

    Color darkColorTarget = new Color(0, 0, 0, .4f);
    darkFade.color = Color.clear;
    darkFade.gameObject.SetActive(true);

    while (t < 1) {
      t += Time.unscaledDeltaTime * 2;

      float et = carZoomCurve.Evaluate(t);

      darkFade.color = Color.Lerp(Color.clear, darkColorTarget, et);

      chosenCar.transform.rotation = Quaternion.Lerp(origRot, Quaternion.Euler(82, 6.5f, -150), et);
      chosenCar.transform.localPosition = Vector3.Lerp(origPos, new Vector3(0, 25f, -650), et);
      // Scale is 3.5 over vehicleLength so cars end near one size: length 5 ends at 0.7, length
      // 3.5 at 1.
      chosenCar.transform.localScale = Vector3.Lerp(origScale, Vector3.one * 3.5f / chosenCar.skin.vehicleLength, et);

      carSpeedMult = Mathf.Lerp(1f, carSpeedSlowMult, et);
      yield return null;
    }

    Audio.PlayClip(The.resources.sounds.rankUp);

    // One for a car not yet owned; an owned car takes its saved count and sets playerHasCar.
    int carsOwned = 1;

    foreach (var savedCar in Var.unlockedCars) {
      if (chosenCar.skin.carName == savedCar.carName) {
        carsOwned = savedCar.carsOwned;
        playerHasCar = true;
        break;
      }
    }

    CarRarity rarity = chosenCar.skin.GetCarRarity();

    bg.sprite = GameUI.GetCarRaritySprite(rarity, false);
    bottomImage.color = GetRarityColor(rarity);
    topImage.color = GetRarityColor(rarity);

    if (playerHasCar) {
      screenTitle.text = "UPGRADE";
      chosenCar.skin.carsOwned = carsOwned;
      // Shows current earnings plus the increase another copy gives.
      bottomEarningsText.text = "EARNS: <size=16>$" + chosenCar.skin.GetParkingBonus(-1) + "</size><size= 20> <color=#006202>+$" + chosenCar.skin.GetParkingBonusIncrease() + "</color> </size>";
    } else {
      screenTitle.text = "NEW CAR";
      chosenCar.skin.carsOwned = 1;
      bottomEarningsText.text = "EARNS: <size=18>$" + chosenCar.skin.GetParkingBonus(-1) + "</size>";
    }

    topNameText.text = chosenCar.skin.carName;
    bottomRarityText.text = rarity.ToString().ToUpper();

    t = 0;

    doneUIHolder.SetActive(true);

    while (t < 1) {
      t += Time.unscaledDeltaTime;

      popupCanvasGroup.alpha = carZoomCurve.Evaluate(t);


      yield return null;
    }

  }

  /// <summary>
  /// Common and any unlisted rarity share commonColor.
  /// </summary>
  private Color GetRarityColor(CarRarity rarity) {
    switch (rarity) {
      case CarRarity.Common:
      default:
        return commonColor;
      case CarRarity.Rare: return rareColor;
      case CarRarity.Epic: return epicColor;
      case CarRarity.Legendary: return legendaryColor;
    }
  }

  private void StopCarSpawning() {

    if (leftCarSpawningCoroutine != null) {
      StopCoroutine(leftCarSpawningCoroutine);
    }

    if (rightCarSpawningCoroutine != null) {
      StopCoroutine(rightCarSpawningCoroutine);
    }

  }

  private void DestroyAllCars() {
    foreach (UIVehicle uiVehicle in cars) {
      Destroy(uiVehicle.gameObject);
    }

    cars.Clear();
  }

  /// <summary>
  /// Listed in cars so StopWheel and DestroyAllCars see it.
  /// </summary>
  UIVehicle SpawnVehicle(Vector3 spawnPos, float rotation, VehicleSkin skin) {

    UIVehicle vehicle = Instantiate(carTemplate, carWheelHolder.position, carWheelHolder.rotation);
    vehicle.transform.SetParent(carWheelHolder);
    vehicle.transform.localScale = Vector3.one;
    vehicle.transform.localPosition = spawnPos;
    vehicle.transform.localRotation = Quaternion.Euler(0, 0, rotation);
    vehicle.rotation = rotation;
    vehicle.gameObject.SetActive(true);
    vehicle.speed = carSpeed;
    vehicle.GenerateSkin(skin);

    cars.Add(vehicle);

    return vehicle;
  }

  /// <summary>
  /// Left cars start at the holder's bottom-left corner facing 0 degrees, right cars at its
  /// top-right facing 180; each later spawn waits until the last car has moved one gap from the
  /// edge.
  /// </summary>
  IEnumerator CarWheelSequence(ParkDirection dir) {

    bool canSpawn = true;
    UIVehicle lastVehicle = null;
    VehicleSkin randomSkin = null;

    while (true) {

      Vector2 halfSize = carWheelHolder.sizeDelta * .5f;

      // Re-picked every frame, waiting frames included, so the gap is measured for the car that
      // actually spawns.
      randomSkin = The.gameLogic.GetNextCar(The.gameLogic.playerCars, true);

      float lastLength = 0;

      if (lastVehicle) {
        lastLength = lastVehicle.skin.vehicleLength * carSize * .5f;
      }

      // Half of each car's pixel length plus 32: lengths 4 and 5 with carSize 45 give 90 + 112.5 +
      // 32 = 234.5.
      float vehGapLength = lastLength + randomSkin.vehicleLength * carSize * .5f + 32f;

      if (!canSpawn) {
        if (lastVehicle != null) {
          switch (dir) {
            case ParkDirection.Left:
              if (lastVehicle.transform.localPosition.y > -halfSize.y + vehGapLength) {
                canSpawn = true;
              }
              break;
            case ParkDirection.Right:
              if (lastVehicle.transform.localPosition.y < halfSize.y - vehGapLength) {
                canSpawn = true;
              }
              break;
          }
        } else {
          // With no previous car, or a destroyed one, spawning goes ahead at once.
          canSpawn = true;
        }

        if (!canSpawn) {
          yield return null;
          continue;
        }
      }

      switch (dir) {
        case ParkDirection.Left:
          lastVehicle = SpawnVehicle(new Vector3(-halfSize.x, -halfSize.y), 0, randomSkin);
          break;
        case ParkDirection.Right:
          lastVehicle = SpawnVehicle(new Vector3(+halfSize.x, +halfSize.y), 180, randomSkin);
          break;
      }

      canSpawn = false;

      yield return null;
    }
  }

}
