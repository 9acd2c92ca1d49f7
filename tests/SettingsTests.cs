/*
 * Checks the options menu, the remote config values and the pooled effects. The first test toggles
 * sound and vibration off, then restarts on the same data folder to show both settings were saved,
 * and turns them back on. The others read clamped config values and the resource pool after a
 * start.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SettingsTests
{
    [Fact]
    public void ToggledSoundAndVibrationStayAcrossARestart()
    {
        TestGame.Start();
        OptionsMenu options = TestGame.Find<OptionsMenu>();
        options.Open();
        int vibrations = Handheld.vibrations;

        options.ToggleSound();
        options.ToggleVibration();
        Assert.False(options.soundCheckmark.activeSelf);
        // Turning vibration off does not vibrate, and with sound off PlayClip returns null.
        Assert.Equal(vibrations, Handheld.vibrations);
        Assert.Null(Audio.PlayClip(The.resources.sounds.click));

        TestGame.Start(Application.persistentDataPath);
        options = TestGame.Find<OptionsMenu>();
        options.Open();
        Assert.False(options.soundCheckmark.activeSelf);
        Assert.False(options.vibrationCheckmark.activeSelf);

        options.ToggleVibration();
        options.ToggleSound();
        // Turning vibration back on vibrates once.
        Assert.Equal(vibrations + 1, Handheld.vibrations);
        Assert.NotNull(Audio.PlayClip(The.resources.sounds.click));

        options.PrivacyButton();
        Var.adsEnabled = false;
        options.Refresh();
        Assert.True(SayKit.gdprConsentRevoked);
        Assert.False(options.removeAdsButton.interactable);
    }

    [Fact]
    public void RemoteConfigReadsAreClampedToTheirOwnRanges()
    {
        SayKit.gameConfig = new SayKit.GameConfig { parkingsAllowed = 500, reviveAmount = 0, firstParkingSpotDist = 30, realSpotStartingChance = 0.25f };

        // 500 is clamped down to 50 and 0 up to 1, while 0.25 lies inside its range and is kept.
        Assert.Equal(50, Var.parkingsAllowed);
        Assert.Equal(1, Var.reviveAmount);
        Assert.Equal(0.25f, Var.realSpotStartingChance);
    }

    [Fact]
    public void ResourcesPoolTheEffectsHidden()
    {
        TestGame.Start();

        Assert.Same(The.resources, TestGame.Find<ResourceManager>());
        Assert.Equal(new[] { "ParkEffect", "ParkNearMissEffect", "ParkPerfectEffect" }, The.pool.parkingEffects.Select(effect => effect.name));
        // Four pooled objects start hidden, and the score text effect is parented under the same
        // pool.
        Assert.Equal(4, GameEntity.pool.Cast<Transform>().Count(child => !child.gameObject.activeSelf));
        Assert.Same(GameEntity.pool, The.pool.scoreTextEffect.transform.parent);
    }
}
