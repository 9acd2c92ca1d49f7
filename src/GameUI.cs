using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The main menu, the in-game labels and the UI helpers the screens share.
/// </summary>
public class GameUI : MonoBehaviour
{
    public MenuScreen mainMenu;
    public MenuScreen gameScreen;
    public Text levelText;
    public Text scoreText;
    public Text parkingSpotsLeft;
    public LuckyWheelButton luckyWheelButton;
    public AnimationCurve speedCurve;

    void Awake()
    {
        The.gameUI = this;
    }

    public void UpdateScore()
    {
        scoreText.text = "$" + Var.score;
    }

    public void RefreshMainMenu()
    {
        levelText.text = "LEVEL " + Var.currentLevel;
        luckyWheelButton.Refresh(false);
    }

    public void OpenMainMenu()
    {
        mainMenu.Open();
        RefreshMainMenu();
    }

    public void RestartGame()
    {
        The.gameLogic.Reset(GameState.InGame);
    }

    public void ClickFeedback()
    {
        Audio.PlayClip(The.resources.sounds.click);
        Vibration.Vibrate();
    }

    /// <summary>
    /// After the delay, moves a copy of obj to the target at speed times per second along
    /// speedCurve, then removes the copy and calls back.
    /// </summary>
    public IEnumerator FlyToTarget(Transform target, Transform obj, float delay, float speed, Action callback)
    {
        Transform copy = Instantiate(obj, obj.parent);

        yield return new WaitForSecondsRealtime(delay);

        Vector3 startPos = copy.position;

        for (float t = 0; t < 1; t += Time.unscaledDeltaTime * speed)
        {
            copy.position = Vector3.Lerp(startPos, target.position, speedCurve.Evaluate(t));
            yield return null;
        }

        Destroy(copy.gameObject);
        callback();
    }

    /// <summary>
    /// There is no legendary sprite: legendary cars take the epic one.
    /// </summary>
    public static Sprite GetCarRaritySprite(CarRarity rarity, bool selected)
    {
        ResourceManager.Sprites sprites = The.resources.sprites;

        switch (rarity)
        {
            case CarRarity.Common:
                return selected ? sprites.buttonCommonSelected : sprites.buttonCommon;
            case CarRarity.Rare:
                return selected ? sprites.buttonRareSelected : sprites.buttonRare;
            default:
                return selected ? sprites.buttonEpicSelected : sprites.buttonEpic;
        }
    }
}
