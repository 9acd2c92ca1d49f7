/*
 * Builds and animates the garage screen, where the player fills four top slots from the cars they
 * own. Setup sorts the game's car list into owned-by-rarity and locked lists, rebuilds the top
 * slots from Var.selectedCars, then fills the pool below, leaving out any car already selected.
 * SelectCard raises a clone of a card, DeselectCard lowers it again, and ChangeSelectedCards swaps
 * it into a top slot. The shared fading flag stops a second animation from starting mid-run, and
 * tempCard holds the raised clone between coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Garage : MenuScreen {

  [Header("Garage")]

  public CarListObject carObjectTemplate;
  public GameObject[] carListTitles;
  /// <summary>
  /// Indexed by GetIndex's location number (0 to 5), so it needs six entries for those locations;
  /// PopulateCarList puts every pool card under entry 0.
  /// </summary>
  public Transform[] carListParents;
  public Transform selectedCarParent;
  public Transform clickedCardTarget;
  /// <summary>
  /// Set by LuckyWheel.TakePrize after a car prize; nothing in this file reads or clears it.
  /// </summary>
  static public bool needsGarage = false;
  public Image selectFadeBG;

  public GameObject bottomLine;

  [HideInInspector]
  public CarListObject clickedCar;
  private CarListObject tempCard;
  [HideInInspector]
  public bool fading;

  private List<CarListObject> carListObjects;
  /// <summary>
  /// Only the four top-slot cards, rebuilt by SetSelectedCars and shaken by ShakeSelectedCars.
  /// </summary>
  private List<CarListObject> selectedCarListObjects;

  public RectTransform content;

  List<VehicleSkin> commonCars = new List<VehicleSkin>();
  List<VehicleSkin> rareCars = new List<VehicleSkin>();
  List<VehicleSkin> epicCars = new List<VehicleSkin>();
  List<VehicleSkin> legendaryCars = new List<VehicleSkin>();

  List<VehicleSkin> lockedCars = new List<VehicleSkin>();

  public override void Awake() {
    base.Awake();
    The.garage = this;
    // Hidden so only the clones AddCar activates are shown.
    carObjectTemplate.gameObject.SetActive(false);
  }

  public override void Start() {
    base.Start();
  }

  /// <summary>
  /// Rebuilds the whole screen; SortCars must run before PopulateCarList, which reads the rarity
  /// lists it fills.
  /// </summary>
  public void Setup() {

    fading = false;
    Debug.LogError("COUNT: " + LuckyWheel.lastCars.Count);
    clickedCar = null;

    // Starts the dimmer at zero alpha so the next SelectCard fades up from transparent.
    selectFadeBG.color = new Color(selectFadeBG.color.r, selectFadeBG.color.g, selectFadeBG.color.b, 0);
    selectFadeBG.gameObject.SetActive(false);

    SortCars();
    // SetSelectedCars and PopulateCarList both append to this list, so it has to exist before
    // either runs.
    carListObjects = new List<CarListObject>();

    SetSelectedCars();

    PopulateCarList();

  }

  public void SetSelectedPoolCars() {
    foreach (var item in carListObjects) {
      item.CheckIfSelected();
    }
  }

  public void PopulateCarList() {

    // Destroy takes effect at the end of the frame, so the old cards still exist while the new
    // ones are added.
    foreach (Transform item in carListParents) {
      foreach (Transform child in item) {
        Destroy(child.gameObject);
      }
    }

    // Pool order is legendary, epic, rare, common, then locked, all under section 0.
    AddCars(legendaryCars, carListParents[0], true);
    AddCars(epicCars, carListParents[0], true);
    AddCars(rareCars, carListParents[0], true);
    AddCars(commonCars, carListParents[0], true);

    AddCars(lockedCars, carListParents[0], false);
  }

  /// <summary>
  /// Skips any skin whose name matches an entry in Var.selectedCars, so a selected car never
  /// appears twice.
  /// </summary>
  private void AddCars(List<VehicleSkin> skins, Transform parent, bool hasCar) {

    foreach (VehicleSkin skin in skins) {

      bool shouldAdd = true;

      foreach (var car in Var.selectedCars) {
        if (skin.carName == car.carName) {
          shouldAdd = false;
        }
      }

      if (shouldAdd) {
        AddCar(skin, hasCar, false, parent);
      }

    }
  }

  /// <summary>
  /// Matches The.gameLogic.playerCars against Var.unlockedCars by carName; an owned car whose
  /// rarity is none of the four checked lands in no list and gets no card, while locked cars are
  /// kept whatever their rarity.
  /// </summary>
  private void SortCars() {

    commonCars = new List<VehicleSkin>();
    rareCars = new List<VehicleSkin>();
    epicCars = new List<VehicleSkin>();
    legendaryCars = new List<VehicleSkin>();

    lockedCars = new List<VehicleSkin>();

    foreach (var carData in The.gameLogic.playerCars) {

      bool hasCar = false;

      foreach (var ownedCar in Var.unlockedCars) {
        if (ownedCar.carName == carData.carName) {
          hasCar = true;
          break;
        }
      }

      if (hasCar) {
        if (carData.rarity == CarRarity.Common) {
          commonCars.Add(carData);
        } else if (carData.rarity == CarRarity.Rare) {
          rareCars.Add(carData);
        } else if (carData.rarity == CarRarity.Epic) {
          epicCars.Add(carData);
        } else if (carData.rarity == CarRarity.Legendary) {
          legendaryCars.Add(carData);
        }
      } else {
        lockedCars.Add(carData);
      }
    }

  }

  /// <summary>
  /// t grows by 2.5 per unscaled second, so the raise takes about 0.4 s and still runs while time
  /// scale is zero.
  /// </summary>
  public IEnumerator SelectCard(CarListObject obj) {

    if (!fading) {

      ShakeSelectedCars(true);

      fading = true;
      selectFadeBG.gameObject.SetActive(true);

      tempCard = Instantiate(obj, clickedCardTarget);

      // Keeps the card's screen x and y but takes the target's z, so the clone starts over the
      // original card.
      Vector3 startPos = new Vector3(obj.transform.position.x, obj.transform.position.y, clickedCardTarget.transform.position.z);

      tempCard.transform.position = startPos;

      Color color = selectFadeBG.color;

      float t = 0;
      while (t < 1) {

        // One speedCurve value drives both position and dimmer alpha, so they finish together.
        tempCard.transform.position = Vector3.Lerp(startPos, clickedCardTarget.position, The.gameUI.speedCurve.Evaluate(t));

        color.a = The.gameUI.speedCurve.Evaluate(t);
        selectFadeBG.color = color;

        t += (Time.unscaledDeltaTime * 2.5f);
        yield return null;
      }

      fading = false;

    }
  }

  public void DeselectCardBtn() {
    StartCoroutine(DeselectCard());
  }

  /// <summary>
  /// Needs tempCard and clickedCar set; the dimmer fades out along speedCurve(1 - t) while the
  /// clone flies back, then both references are cleared.
  /// </summary>
  public IEnumerator DeselectCard() {

    if (!fading) {

      ShakeSelectedCars(false);

      fading = true;
      selectFadeBG.gameObject.SetActive(true);

      Vector3 startPos = tempCard.transform.position;
      Vector3 targetPos = new Vector3(clickedCar.transform.position.x, clickedCar.transform.position.y, tempCard.transform.position.z);

      tempCard.transform.position = startPos;

      Color color = selectFadeBG.color;

      float t = 0;
      while (t < 1) {

        tempCard.transform.position = Vector3.Lerp(startPos, targetPos, The.gameUI.speedCurve.Evaluate(t));

        color.a = The.gameUI.speedCurve.Evaluate(1 - t);
        selectFadeBG.color = color;

        t += (Time.unscaledDeltaTime * 2.5f);
        yield return null;
      }

      selectFadeBG.gameObject.SetActive(false);

      Destroy(tempCard.gameObject);

      clickedCar = null;
      tempCard = null;

      fading = false;

    }

  }

  /// <summary>
  /// obj is the top-slot card being replaced: a clone of it flies to its car in the rebuilt pool
  /// while tempCard flies to obj's place over about 0.5 s.
  /// </summary>
  public IEnumerator ChangeSelectedCards(CarListObject obj) {

    if (!fading) {

      ShakeSelectedCars(false);

      fading = true;

      // The pool is rebuilt from the current Var.selectedCars, so obj's car gets a pool card to
      // land on only if its name is no longer selected; otherwise the clone flies to (0, 0).
      carListObjects = new List<CarListObject>();

      PopulateCarList();

      CarListObject cardToRemove = Instantiate(obj, clickedCardTarget);
      cardToRemove.transform.SetAsLastSibling();

      cardToRemove.transform.position = new Vector3(obj.transform.position.x, obj.transform.position.y, clickedCardTarget.transform.position.z - 2);

      Vector3 toRemoveStartPos = cardToRemove.transform.position;
      Vector3 toRemoveTarget = new Vector3(0, 0, clickedCardTarget.transform.position.z - 2);

      // Waits a frame so the old pool cards are gone and the new ones are placed before their
      // positions are read.
      yield return null;

      foreach (var item in carListObjects) {
        if (item.data.carName == obj.data.carName && item.unlocked) {
          toRemoveTarget = new Vector3(item.transform.position.x, item.transform.position.y, toRemoveTarget.z);
          break;
        }
      }

      Vector3 tempCardStartPos = tempCard.transform.position;
      Vector3 tempCardTarget = toRemoveStartPos;

      cardToRemove.transform.position = toRemoveStartPos;

      // Shows the slot empty while the two clones cross.
      obj.Setup(null, false);

      Color color = selectFadeBG.color;

      float t = 0;
      while (t < 1) {

        cardToRemove.transform.position = Vector3.Lerp(toRemoveStartPos, toRemoveTarget, The.gameUI.speedCurve.Evaluate(t));
        tempCard.transform.position = Vector3.Lerp(tempCardStartPos, tempCardTarget, The.gameUI.speedCurve.Evaluate(t));

        color.a = The.gameUI.speedCurve.Evaluate(1 - t);
        selectFadeBG.color = color;

        t += (Time.unscaledDeltaTime * 2f);
        yield return null;
      }

      SetSelectedCars();

      Destroy(tempCard.gameObject);
      Destroy(cardToRemove.gameObject);

      selectFadeBG.gameObject.SetActive(false);

      obj.Setup(tempCard.data, true);

      clickedCar = null;
      tempCard = null;

      fading = false;

    }
  }

  public void BackBtn() {

    if (fading) {
      return;
    }

    // A raised card is lowered first; only with none raised does Back leave the screen.
    if (clickedCar) {
      StartCoroutine(DeselectCard());
    } else {
      The.gameUI.OpenMainMenu();
    }

  }

  private void ShakeSelectedCars(bool shake) {
    foreach (var item in selectedCarListObjects) {
      item.GetComponent<Animator>().SetBool("shake", shake);
    }
  }

  /// <summary>
  /// Always makes four slots: slot i shows Var.selectedCars[i] when that index exists and is not
  /// null, else an empty card. With two cars selected, slots 2 and 3 are empty.
  /// </summary>
  public void SetSelectedCars() {
    foreach (Transform item in selectedCarParent) {
      carListObjects.Remove(item.GetComponent<CarListObject>());
      Destroy(item.gameObject);
    }

    selectedCarListObjects = new List<CarListObject>();

    for (int i = 0; i < 4; i++) {
      if (Var.selectedCars.Count > i && Var.selectedCars[i] != null) {
        AddCar(Var.GetCar(Var.selectedCars[i]), true, true, selectedCarParent);
      } else {
        AddCar(null, false, true, selectedCarParent);
      }
    }
  }

  /// <summary>
  /// With no parent, the card goes under its home-location section, which is switched on with its
  /// title the first time.
  /// </summary>
  private void AddCar(VehicleSkin skin, bool hasCar, bool isSelected = false, Transform parent = null) {

    Transform targetParent;

    if (parent) {
      targetParent = parent;
    } else {
      int index = GetIndex(skin);

      if (!carListParents[index].gameObject.activeSelf) {
        carListTitles[index].SetActive(true);
        carListParents[index].gameObject.SetActive(true);
      }

      targetParent = carListParents[index];
    }


    CarListObject card = Instantiate(carObjectTemplate, targetParent);
    card.Setup(skin, hasCar);
    card.gameObject.SetActive(true);
    card.inTopSelection = isSelected;
    carListObjects.Add(card);

    if (isSelected) {
      selectedCarListObjects.Add(card);
    }

    // Stars cards for prizes TakePrize recorded; empty slots have no skin and skip the check.
    if (skin && LuckyWheel.lastCars.Contains(skin.carName)) {
      card.stars.SetActive(true);
    }
  }

  /// <summary>
  /// LosAngeles 0, NewYork 1, Tokyo 2, London 3, Cairo 4, Berlin 5; any other location is logged
  /// and falls back to 0.
  /// </summary>
  private int GetIndex(VehicleSkin skin) {

    if (skin.homeLocation == Location.LosAngeles) {
      return 0;
    }

    switch (skin.homeLocation) {
      case Location.NewYork:
        return 1;
      case Location.Tokyo:
        return 2;
      case Location.London:
        return 3;
      case Location.Cairo:
        return 4;
      case Location.Berlin:
        return 5;

      default:
        Debug.Log("LOCATION NOT ADDED " + skin.homeLocation);
        return 0;

    }
  }

  public void CloseGarage() {

    foreach (var item in carListObjects) {
      item.carParent.gameObject.SetActive(false);
    }

    The.gameUI.OpenMainMenu();
  }

}
