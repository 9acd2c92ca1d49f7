/*
 * Debug panel that pauses the game while open and offers cheats: flip the drift and direction
 * settings in Var, add stars, unlock every player car, skip a level or clear the save. Refresh
 * keeps the two labels in step with the Var flags after each toggle. Awake closes the panel, so it
 * starts hidden with time scale 1.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DebugMenu : MonoBehaviour
{
    public GameObject menu;
    public Text controlTypeText;
    public Text directionText;

    /// <summary>
    /// Static, so other code can see whether the panel is open.
    /// </summary>
    public static bool menuEnabled;

    private void Awake()
    {
        Disable();
    }

    public void Enable()
    {
        menuEnabled = true;
        menu.SetActive(true);

        Refresh();

        // Scaled time stays frozen until Disable sets it back to 1.
        Time.timeScale = 0;
    }

    public void Disable()
    {
        menuEnabled = false;
        menu.SetActive(false);
        Time.timeScale = 1;
    }

    public void ToggleControl()
    {
        Var.holdToDrift = !Var.holdToDrift;
        Refresh();
    }

    public void ToggleDirection()
    {
        Var.manualDirection = !Var.manualDirection;
        Refresh();
    }

    public void GiveStars()
    {
        Var.stars += 10;
        The.gameUI.RefreshMainMenu();
    }

    /// <summary>
    /// Replaces both lists: every player car is unlocked with a count of 1 and the first four, in
    /// array order, are also selected. The same SaveCar instance goes into both lists.
    /// </summary>
    public void GetAllCars()
    {
        Var.selectedCars = new List<SaveCar>();
        Var.unlockedCars = new List<SaveCar>();

        foreach (var car in The.gameLogic.playerCars)
        {
            SaveCar carFull = new SaveCar(car.carName, 1);

            Var.unlockedCars.Add(carFull);

            if (Var.selectedCars.Count < 4)
            {
                Var.selectedCars.Add(carFull);
            }

            Var.Save();
        }

        Debug.LogError("PlayerCars: " + The.gameLogic.playerCars.Length + " unlocked cars: " + Var.unlockedCars.Count + " selected: " + Var.selectedCars.Count);
    }

    public void SkipLevel()
    {
        // The level change is not saved here.
        Var.currentLevel++;
        The.gameLogic.Reset(GameState.MainMenu);
    }

    void Refresh()
    {
        if (Var.holdToDrift)
        {
            controlTypeText.text = "Hold to Drift";
        }
        else
        {
            controlTypeText.text = "Tap to Drift";
        }

        if (Var.manualDirection)
        {
            directionText.text = "Manual direction";
        }
        else
        {
            directionText.text = "Automatic direction";
        }
    }

    public void ClearSave()
    {
        Var.ClearSave();
        The.gameLogic.Reset(GameState.MainMenu);
    }
}
