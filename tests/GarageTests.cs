/*
 * Drives the garage's card clicks. Clicking an owned car in the list and then a top slot puts that
 * car in the slot, saves the selection and refreshes the labels, while locked or already selected
 * cards start nothing. OpenGarage builds the state both tests share, and Card picks a card by name
 * and row.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GarageTests
{
    /// <summary>
    /// Opens the garage as the main menu's button does, with the Van owned and not selected.
    /// </summary>
    static Garage OpenGarage()
    {
        TestGame.Start();
        Var.unlockedCars.Add(new SaveCar("Van", 1));
        Garage garage = TestGame.Find<Garage>();
        garage.Open();
        garage.Setup();
        EngineLoop.Run(0.5f);
        return garage;
    }

    static CarListObject Card(string carName, bool inTopSelection)
    {
        // First throws when no card matches, so a missing card fails the test here.
        return Object.FindObjectsOfType<CarListObject>().First(card => card.GetName() == carName && card.inTopSelection == inTopSelection);
    }

    [Fact]
    public void ClickingAnOwnedCarThenASlotSwapsItInAndSaves()
    {
        OpenGarage();

        Card("Van", false).Click();
        EngineLoop.Run(0.5f);
        // The Van replaces the Pickup in its slot, leaving Hatchback and Van selected and the
        // other two of the four slots empty.
        Card("Pickup", true).Click();
        EngineLoop.Run(1);

        Assert.Equal(new[] { "Hatchback", "Van" }, Var.selectedCars.Select(car => car.carName));
        Assert.Equal(new[] { "Hatchback", "Van", "", "" }, Object.FindObjectsOfType<CarListObject>().Where(card => card.inTopSelection).Select(card => card.GetName()));
        string earns = "EARNS: <size=12>$";
        string[] locked = Enumerable.Repeat("LOCKED", 5).ToArray();
        // The expected labels are compared in sequence, so the order of the found Text objects
        // matters as well as their text.
        Assert.Equal(new[] { earns + "10</size>", earns + "16</size>", "EMPTY", "EMPTY", "CARS", earns + "10</size>" }.Concat(locked).Append("BACK"), Object.FindObjectsOfType<Text>().Select(text => text.text));

        Var.selectedCars = null;
        Var.Load();
        Assert.Equal(new[] { "Hatchback", "Van" }, Var.selectedCars.Select(car => car.carName));

        // Setting up a slot again with its own data is expected to leave the model's scale
        // unchanged.
        CarListObject slot = Card("Van", true);
        Vector3 scale = slot.carParent.localScale;
        slot.Setup(slot.data, true);
        Assert.Equal(scale, slot.carParent.localScale);
    }

    [Fact]
    public void LockedOrSelectedCardsStartNoSelectionAndBackWaitsForTheFlight()
    {
        Garage garage = OpenGarage();

        Card("Supercar", false).Click();
        Card("Hatchback", true).Click();
        Assert.Null(garage.clickedCar);

        Card("Van", false).Click();
        // A Back pressed right after the click does not clear the pending car; the next Back
        // clears it while the garage stays open, and only the third closes it.
        garage.BackBtn();
        EngineLoop.Run(0.5f);
        Assert.NotNull(garage.clickedCar);

        garage.BackBtn();
        EngineLoop.Run(0.5f);
        Assert.Null(garage.clickedCar);
        Assert.True(garage.gameObject.activeSelf);

        garage.BackBtn();
        Assert.False(garage.gameObject.activeSelf);
    }
}
