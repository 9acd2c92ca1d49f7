/*
 * Checks the save file round trip through Var.Save and Var.Load. Level, stars and owned cars come
 * back, unknown car names are dropped, and an empty selection is refilled. A file holding another
 * serialized type makes Load throw.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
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
        // The two starting cars come first, and the added Van follows with its three copies.
        Assert.Equal(new[] { "Hatchback", "Pickup", "Van" }, Var.unlockedCars.ConvertAll(car => car.carName));
        Assert.Equal(3, Var.unlockedCars[2].carsOwned);
    }

    [Fact]
    public void LoadDropsUnknownCarsFillsAnEmptySelectionAndRefusesOtherTypes()
    {
        TestGame.Start();
        Var.unlockedCars.Add(new SaveCar("Hovercraft", 1));
        Var.selectedCars = new List<SaveCar> { new SaveCar("Hovercraft", 1) };
        Var.Save();

        Var.Load();
        Assert.Equal(new[] { "Hatchback", "Pickup" }, Var.unlockedCars.ConvertAll(car => car.carName));
        Assert.Equal(new[] { "Hatchback" }, Var.selectedCars.ConvertAll(car => car.carName));

        // The save is overwritten with a BinaryFormatter stream of a List<int> at the same path
        // Var uses.
        using (FileStream file = File.Create(Application.persistentDataPath + Var.dataPathString))
        {
            new BinaryFormatter().Serialize(file, new List<int>());
        }
        Assert.Throws<SerializationException>(() => Var.Load());
    }
}
