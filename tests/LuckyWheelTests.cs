/*
 * Drives the lucky wheel from spin to prize, with the passing cars fixed to one car so the result
 * is known. The tests check the prize screen, what TakePrize and the ads grant and save, the
 * weighting of GetNextCar, and a single wheel slot. SpinAndStop opens and stops the wheel with
 * three stars, and Owned counts the owned copies of a car.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LuckyWheelTests
{
    /// <summary>
    /// Opens the wheel with only the given car driving past, lets it run, stops it and waits for
    /// the popup.
    /// </summary>
    static LuckyWheel SpinAndStop(string carName)
    {
        TestGame.Start();
        // With one car in playerCars the wheel can land only on that car.
        The.gameLogic.playerCars = new[] { Var.GetCar(carName) };
        Var.stars = 3;

        LuckyWheel wheel = TestGame.Find<LuckyWheel>();
        wheel.Open();
        EngineLoop.Run(1);
        Assert.True(wheel.carSounds.source.isPlaying);
        // While spinning, the car sounds play at full volume; after the stop they are off.
        Assert.Equal(1, wheel.carSounds.volume);

        wheel.StopWheel();
        EngineLoop.Run(3);
        return wheel;
    }

    static int Owned(string carName)
    {
        // Summing over every entry with the name counts copies held in duplicate entries too, and
        // gives 0 when the car is not owned.
        return Var.unlockedCars.Where(car => car.carName == carName).Sum(car => car.carsOwned);
    }

    [Fact]
    public void StoppedNewCarIsTakenSelectedAndSaved()
    {
        LuckyWheel wheel = SpinAndStop("Coupe");

        Assert.False(wheel.carSounds.source.isPlaying);
        Assert.Equal("NEW CAR", wheel.screenTitle.text);
        Assert.Equal("Coupe", wheel.topNameText.text);
        Assert.Equal("RARE", wheel.bottomRarityText.text);
        Assert.Equal("EARNS: <size=18>$15</size>", wheel.bottomEarningsText.text);

        wheel.TakePrize();
        Assert.True(The.gameUI.mainMenu.gameObject.activeSelf);

        // Changing the stars and cars in memory before loading proves that the spent stars and the
        // new car came from the save.
        Var.stars = 5;
        Var.ResetCarsList();
        Var.Load();
        Assert.Equal(0, Var.stars);
        Assert.Equal(1, Owned("Coupe"));
        Assert.Contains(Var.selectedCars, car => car.carName == "Coupe");
    }

    [Fact]
    public void OwnedCarIsAnUpgradeAndTheBonusSpinGrantsItAndSpinsForANewCar()
    {
        // The spawn bonus is read before the spin so its halving by the granted bonus spin can be
        // checked.
        float locationBonus = Var.currentLocationSpawnBonus;
        LuckyWheel wheel = SpinAndStop("Hatchback");

        Assert.Equal("UPGRADE", wheel.screenTitle.text);
        Assert.Contains("+$3", wheel.bottomEarningsText.text);

        // In the editor the ad counts as watched, so the upgrade is granted, the selection stays
        // at two cars, and the wheel returns to its spin layout.
        wheel.GetAnotherAd();
        Assert.Equal(2, Owned("Hatchback"));
        Assert.Equal(2, Var.selectedCars.Count);
        Assert.Equal(locationBonus / 2, Var.currentLocationSpawnBonus);
        Assert.True(wheel.spinUIHolder.activeSelf);
        Assert.False(wheel.doneUIHolder.activeSelf);

        The.gameLogic.playerCars = new[] { Var.GetCar("Coupe") };
        EngineLoop.Run(1);
        wheel.StopWheel();
        EngineLoop.Run(3);
        Assert.Equal("NEW CAR", wheel.screenTitle.text);
        wheel.TakePrize();
        Assert.Equal(1, Owned("Coupe"));
    }

    [Fact]
    public void DeclinedAdsOutsideTheEditorChangeNothing()
    {
        LuckyWheel wheel = SpinAndStop("Coupe");
        // Outside the editor neither ad is granted, so the car stays unowned and the done layout
        // stays up; reopening then hides the another-car button.
        Application.isEditor = false;

        wheel.GetAnotherAd();
        wheel.StartAgainAd();

        Assert.Equal(0, Owned("Coupe"));
        Assert.True(wheel.doneUIHolder.activeSelf);

        wheel.Open();
        Assert.False(wheel.getAnotherButton.gameObject.activeSelf);
    }

    [Fact]
    public void NextCarFavoursCarsNotOwned()
    {
        TestGame.Start();
        VehicleSkin[] cars = { Var.GetCar("Hatchback"), Var.GetCar("Pickup"), Var.GetCar("Supercar") };

        // Over 1000 draws from three cars, a uniform pick would land on the Supercar about 333
        // times. The wide ranges allow for randomness while showing that the bonus favours the
        // unowned car and that without it the car is rare.
        int withBonus = Enumerable.Range(0, 1000).Count(i => The.gameLogic.GetNextCar(cars, true) == cars[2]);
        int without = Enumerable.Range(0, 1000).Count(i => The.gameLogic.GetNextCar(cars, false) == cars[2]);

        Assert.InRange(withBonus, 250, 500);
        Assert.InRange(without, 10, 150);
    }

    [Fact]
    public void WheelSlotShowsACarOrAPowerUpAndAnimates()
    {
        TestGame.Start();
        LuckyWheel wheel = TestGame.Find<LuckyWheel>();
        wheel.Open();
        wheel.powerupWheelHolder.gameObject.SetActive(true);
        LuckyWheelElement slot = TestGame.Find<LuckyWheelElement>();

        slot.Setup(Var.GetCar("Van"));
        Transform model = slot.carParent.Cast<Transform>().Single();
        Assert.Equal("Van", slot.text.text);
        Assert.Equal(5, model.gameObject.layer);

        slot.ClearModel();
        // The loop runs before the check, so the model's removal only has to be done by the next
        // tick.
        EngineLoop.Run(0.1f);
        Assert.Empty(slot.carParent.Cast<Transform>());

        slot.Setup(PowerUp.WideSpots);
        slot.Activate();
        slot.Deactivate();
        Assert.Equal("WideSpots", slot.text.text);
        // Both animator flags stay set after the pair of calls, so Deactivate does not clear
        // activate.
        Assert.True(slot.GetComponent<Animator>().GetBool("activate"));
        Assert.True(slot.GetComponent<Animator>().GetBool("deactivate"));
    }
}
