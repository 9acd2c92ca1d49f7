/*
 * Renders one garage card for a vehicle skin as an empty slot, a locked card or an unlocked card
 * with a spawned model, and routes taps to the garage. Setup picks the state and background.
 * CheckIfSelected marks pool cards whose car is already in Var.selectedCars. Click either starts a
 * selection in the garage or, on a top-row card, swaps the held car into the selected list. Cards
 * share state through The.garage.clickedCar and the static Var lists, so The.garage and
 * The.resources must be assigned before cards are set up or tapped.
 */
using UnityEngine;
using UnityEngine.UI;

public class CarListObject : MonoBehaviour
{
    public GameObject unlockedContent;
    public GameObject lockedContent;
    public GameObject emptyContent;
    public Text parkingBonusText;
    public Image[] backgroundImages;
    public Transform carParent;
    public RectTransform contents;
    public GameObject openContents;

    /// <summary>
    /// Model instance owned by this card; Setup destroys it before spawning a new one, so a reused
    /// card shows a single model.
    /// </summary>
    private GameObject carObj;
    private RectTransform rect;

    [HideInInspector]
    public VehicleSkin data;

    public GameObject stars;

    /// <summary>
    /// Set for cards in the top row of selected cars; such cards skip the star depth update and
    /// CheckIfSelected, and Click only lets them take a swap.
    /// </summary>
    [HideInInspector]
    public bool inTopSelection;
    [HideInInspector]
    public bool inPoolSelected;

    /// <summary>
    /// Written by Setup; Click and CheckIfSelected do nothing while it is false.
    /// </summary>
    internal bool unlocked;

    void Start()
    {
        rect = GetComponent<RectTransform>();
    }

    void Update()
    {
        // Pushes the stars to z -100 while the card is above the garage bottom line and to -600
        // while below; a card exactly on the line keeps its current z.
        if (stars.activeSelf && !inTopSelection)
        {
            Debug.Log("pos: " + transform.position.y);
            if (transform.position.y > The.garage.bottomLine.transform.position.y)
            {
                stars.transform.localPosition = new Vector3(stars.transform.localPosition.x, stars.transform.localPosition.y, -100);
            }

            if (transform.position.y < The.garage.bottomLine.transform.position.y)
            {
                stars.transform.localPosition = new Vector3(stars.transform.localPosition.x, stars.transform.localPosition.y, -600);
            }
        }
    }

    public void Setup(VehicleSkin data, bool isUnlocked)
    {
        // The three content objects never show together: unlocked wins whatever the data,
        // otherwise a null skin gives the empty slot and a real skin the locked card.
        emptyContent.SetActive(!isUnlocked && data == null);
        lockedContent.gameObject.SetActive(!isUnlocked && data != null);
        unlockedContent.gameObject.SetActive(isUnlocked);

        this.data = data;

        unlocked = isUnlocked;

        // A null skin only gets the locked sprite and returns before any model, text or layer
        // work.
        if (data == null)
        {
            foreach (Image image in backgroundImages)
            {
                image.sprite = The.resources.sprites.buttonLocked;
            }
            return;
        }

        int count = 0;

        foreach (SaveCar car in Var.unlockedCars)
        {
            if (data.carName == car.carName)
            {
                count = car.carsOwned;
                break;
            }
        }

        CarRarity carRarity = data.GetCarRarity();

        if (carObj != null) Destroy(carObj);
        // Locked cards keep the locked sprite; only unlocked cards switch to their rarity sprite.
        Sprite backgroundSprite = The.resources.sprites.buttonLocked;

        if (isUnlocked)
        {
            backgroundSprite = GameUI.GetCarRaritySprite(carRarity, false);
            carObj = Instantiate(data.model, carParent);
            // Scales the parent by 1 / vehicleLength, so a reused card keeps the same size.
            carParent.localScale = Vector3.one / data.vehicleLength;

            // The amount sits inside a rich-text size tag, e.g. a bonus of 160 reads "EARNS: $160"
            // with the number at size 12.
            parkingBonusText.text = "EARNS: <size=12>$" + data.GetParkingBonus() + "</size>";
        }

        foreach (Image image in backgroundImages)
        {
            image.sprite = backgroundSprite;
        }

        // Runs after Instantiate so the newly spawned model is moved onto layer 5 along with the
        // rest of the card.
        GameLogic.SetLayerRecursively(gameObject, 5);
    }

    public void CheckIfSelected()
    {
        // The flag is left untouched on top-row and locked cards.
        if (inTopSelection) return;
        if (!unlocked) return;

        bool selected = false;

        foreach (SaveCar car in Var.selectedCars)
        {
            if (data.carName == car.carName)
            {
                selected = true;
                break;
            }
        }

        inPoolSelected = selected;
    }

    public void Click()
    {
        if (!unlocked) return;

        stars.SetActive(false);
        // A pool card can be picked only when it is not already selected and no other card is
        // held; it then becomes The.garage.clickedCar until the garage clears it.
        if (!inTopSelection && !inPoolSelected && The.garage.clickedCar == null)
        {
            StartCoroutine(The.garage.SelectCard(this));
            The.garage.clickedCar = this;
        }

        // A top-row tap only acts while a pool card is held, and then swaps that card in.
        if (inTopSelection && The.garage.clickedCar != null)
        {
            ChangeSelectedCar();
        }
    }

    public void ChangeSelectedCar()
    {
        // Taps during a garage fade are ignored.
        if (!The.garage.fading)
        {
            SaveCar selectedRemoveCar = null;
            int i = 0;

            // Searches the first four selected entries for this card's name; i keeps the index of
            // the match.
            for (i = 0; i < 4; i++)
            {
                if (data.carName == Var.selectedCars[i].carName)
                {
                    selectedRemoveCar = Var.selectedCars[i];
                    break;
                }
            }

            // With no match nothing changes. With a match that slot takes the held car's name and
            // count, the garage animates the swap, and the save is written.
            if (selectedRemoveCar != null)
            {
                Var.selectedCars[i] = new SaveCar(The.garage.clickedCar.data.carName, The.garage.clickedCar.data.carsOwned);
                StartCoroutine(The.garage.ChangeSelectedCards(this));
                Var.Save();
            }
        }
    }

    public CarRarity GetRarity()
    {
        // Falls back to Common when reading the skin throws, for example on an empty slot whose
        // data is null.
        try
        {
            return data.GetCarRarity();
        }
        catch
        {
            return CarRarity.Common;
        }
    }

    public string GetName()
    {
        // Gives an empty string when the skin can't be read, as on an empty slot.
        try
        {
            return data.carName;
        }
        catch
        {
            return string.Empty;
        }
    }
}
