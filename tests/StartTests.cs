/*
 * Starts the scene on a saved folder and checks that the main menu shows the loaded level and
 * stars. It then runs the debug menu's jobs and reloads to show which of them changed the save.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartShowsTheMainMenuWithTheLoadedSave()
    {
        TestGame.Start();
        Var.currentLevel = 3;
        Var.stars = 2;
        Var.Save();

        TestGame.Start(Application.persistentDataPath);

        Assert.Equal(new[] { "MainMenu" }, Object.FindObjectsOfType<MenuScreen>().Select(screen => screen.name));
        Assert.Equal("LEVEL 3", The.gameUI.levelText.text);
        Assert.Equal("2/3", The.gameUI.luckyWheelButton.starsText.text);
    }

    [Fact]
    public void DebugMenuJobsChangeTheSaveAndTheLevel()
    {
        TestGame.Start();
        DebugMenu debugMenu = TestGame.Find<DebugMenu>();

        debugMenu.GetAllCars();
        // Resetting the list before loading shows that the eight cars and four selections came
        // from the save.
        Var.ResetCarsList();
        Var.Load();
        Assert.Equal(8, Var.unlockedCars.Count);
        Assert.Equal(4, Var.selectedCars.Count);

        Var.currentLevel = 3;
        debugMenu.SkipLevel();
        Assert.Equal("LEVEL 4", The.gameUI.levelText.text);
        Assert.Equal("Times Square", The.world.currentEnvironment.levelName);

        // After ClearSave, a load falls back to level 1 and the two starting cars.
        debugMenu.ClearSave();
        Var.currentLevel = 9;
        Var.Load();
        Assert.Equal(1, Var.currentLevel);
        Assert.Equal(2, Var.unlockedCars.Count);
    }
}
