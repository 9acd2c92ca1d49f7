using Xunit;

public class SaveTests
{
    [Fact]
    public void SaveThenLoadBringsBackLevelStarsAndCars()
    {
        TestGame.Start();
        Var.currentLevel = 4;
        Var.stars = 2;
        Var.unlockedCars.Add(new SaveCar("Van", 3));
        Var.Save();

        Var.currentLevel = 1;
        Var.stars = 0;
        Var.ResetCarsList();
        Var.Load();

        Assert.Equal(4, Var.currentLevel);
        Assert.Equal(2, Var.stars);
        Assert.Equal(new[] { "Hatchback", "Pickup", "Van" }, Var.unlockedCars.ConvertAll(car => car.carName));
        Assert.Equal(3, Var.unlockedCars[2].carsOwned);
    }
}
