/*
 * Drives the revive offer and the final game-over screen. DoGameOver decides win or lose by
 * comparing Var.score with Var.scoreToNextLevel, fills the labels, clears the stars and starts
 * GameOverCoroutine, which fills the score bar and counter, lights stars at the
 * Var.starPercentages thresholds and flies them to the lucky-wheel button. Refresh shows the
 * revive buttons until GameLogic.gameState reaches GameOver, then the final buttons. The
 * rewarded-ad handlers either revive through GameLogic or pass on to GameLogic.GameOver, and
 * buttonsPressed stops repeated taps until the next revive offer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Rennotra.UI;

public class GameOver : MenuScreen
{
    public Text scoreNumberText;
    public Text levelText;
    public FillBar scoreBar;
    public GameObject levelCompleteObj;
    public LocalizedText goalTextComplete;
    public Text goalText;
    public Text dayText;
    public GameObject noThanksWinCarButton;
    public GameObject scoreInfoText;
    public GameObject levelCompleteCheck;
    public AudioSource counterAudioSource;
    public LuckyWheelButton luckyWheelButton;

    public Button reviveAdBtn, extraParkingAdButton;

    [Header("Stars")]
    public GameObject[] stars;
    public RectTransform starsButtonsHolder, notEnoughStarsHolder;

    public Button reviveNoThanksBtn;
    public GameObject reviveHeader, gameOverHeader;
    public GameObject reviveButtons, gameOverButtons;
    public Sprite starEmpty, starFull;

    /// <summary>
    /// Set once a revive choice is taken; only Refresh clears it, when a revive offer is shown
    /// again.
    /// </summary>
    private bool buttonsPressed = false;

    public override void Awake()
    {
        base.Awake();

        // Registers this screen as The.gameOver so other code can reach it.
        The.gameOver = this;
    }

    public override void Start()
    {
        base.Start();

        luckyWheelButton.Refresh(false);
    }

    public void DoGameOver()
    {
        LuckyWheel.lastCars = new List<string>();

        scoreBar.SetValue(0);
        Refresh();

        // A score equal to the goal already counts as a win.
        if (Var.score >= Var.scoreToNextLevel)
        {
            GameLogic.gameOverType = GameOverType.Win;
            levelCompleteObj.SetActive(true);

            dayText.text = "LEVEL " + (Var.currentLevel + 1);
        }
        else
        {
            GameLogic.gameOverType = GameOverType.Lose;
            levelCompleteObj.SetActive(false);

            dayText.text = "LEVEL " + Var.currentLevel;
        }

        noThanksWinCarButton.SetActive(false);

        levelText.text = The.world.currentEnvironment.levelName.ToUpper();

        // The goal comes from Var.GetPointsToBeatLevel: at level 3 it is 200 + 2 * 50 = 300, shown
        // as "EARN $300".
        string[] args = { Var.GetPointsToBeatLevel(Var.currentLevel).ToString() };

        goalTextComplete.SetText("GOAL", args);
        goalText.text = "EARN $" + args[0];

        dayText.text = "LEVEL " + Var.currentLevel;

        // Hides every star and resets its parent frame to the empty sprite before the animation
        // lights them again.
        foreach (GameObject star in stars)
        {
            star.SetActive(false);
            star.transform.parent.GetComponent<Image>().sprite = starEmpty;
        }

        StartCoroutine(GameOverCoroutine());
    }

    public void ReviveBtn()
    {
        if (buttonsPressed) return;

        // In the editor the reward is granted at once without showing an ad.
        if (Application.isEditor)
        {
            Continue(true);
        }
        else
        {
            SayKit.showRewarded("ad_rewarded_continue", wasRewarded =>
            {
                Continue(wasRewarded);
            });
        }
    }

    public void ExtraParkingsBtn()
    {
        if (buttonsPressed) return;

        if (Application.isEditor)
        {
            GiveExtraParkings(true);
        }
        else
        {
            SayKit.showRewarded("ad_rewarded_extrapark", wasRewarded =>
            {
                GiveExtraParkings(wasRewarded);
            });
        }
    }

    /// <summary>
    /// On reward adds five parkings, shows the new count and revives; on refusal ends the run with
    /// the stored lose and game-over types.
    /// </summary>
    public void GiveExtraParkings(bool wasRewarded)
    {
        if (wasRewarded)
        {
            buttonsPressed = true;

            Close(true);

            GameLogic.parkingsLeft += 5;
            The.gameUI.parkingSpotsLeft.text = GameLogic.parkingsLeft.ToString();
            The.gameLogic.Revive();
        }
        else
        {
            The.gameLogic.GameOver(GameLogic.loseType, GameLogic.gameOverType, true);
        }
    }

    /// <summary>
    /// Unlike GiveExtraParkings, a refused ad here always ends the run as a Lose.
    /// </summary>
    public void Continue(bool wasRewarded)
    {
        if (wasRewarded)
        {
            buttonsPressed = true;
            Close(true);
            The.gameLogic.Revive();
        }
        else
        {
            The.gameLogic.GameOver(GameLogic.loseType, GameOverType.Lose, false);
        }
    }

    /// <summary>
    /// Ends the run and flags the game to show an interstitial.
    /// </summary>
    public void CancelRevive()
    {
        if (buttonsPressed) return;

        buttonsPressed = true;
        The.gameLogic.shouldShowGameOverInterstitial = true;
        The.gameLogic.GameOver(GameLogic.loseType, GameLogic.gameOverType, true);
    }

    IEnumerator GameOverCoroutine()
    {
        scoreNumberText.text = "$0";

        notEnoughStarsHolder.gameObject.SetActive(false);
        starsButtonsHolder.gameObject.SetActive(false);

        // Realtime wait, so it runs out even with Time.timeScale at 0.
        yield return new WaitForSecondsRealtime(0.3f);

        float barPos = 0;
        // Fraction of the goal reached, and the bar's target fill: score 150 with goal 200 gives
        // 0.75, and a beaten goal gives more than 1.
        float completionPercent = Var.score / Var.scoreToNextLevel;
        int oldScoreNumber = 0;
        int scoreNumber = 0;
        int starsReceived = 0;

        Audio.PlayClip(The.resources.sounds.counterFill, 1);

        // Var.stars is set outright, 3 on a win and 0 otherwise, not added to.
        if (Var.score >= Var.scoreToNextLevel)
        {
            Var.stars = 3;
        }
        else
        {
            Var.stars = 0;
        }

        // barPos grows by 0.8 per scaled second, so the fill takes about 1.25 seconds at normal
        // time scale.
        while (barPos <= 1)
        {
            scoreBar.SetValue(Mathf.Lerp(0, completionPercent, barPos));
            // The counter shows the score scaled by progress and rounded up, e.g. score 150 at
            // barPos 0.5 shows $75.
            scoreNumber = Mathf.CeilToInt(Var.score * barPos);

            if (oldScoreNumber != scoreNumber)
            {
                // The tick is restarted only when idle or more than 0.04 s into playback, so
                // counter changes don't cut it off every frame.
                if (!counterAudioSource.isPlaying || counterAudioSource.time > 0.04f)
                {
                    counterAudioSource.Play();
                }

                oldScoreNumber = scoreNumber;
            }

            scoreNumberText.text = "$" + scoreNumber;
            barPos += Time.deltaTime * 0.8f;

            for (int i = 0; i < stars.Length; i++)
            {
                // Stars light strictly in order, since only the index equal to starsReceived can
                // qualify. With completion 0.75 star 0 lights once barPos reaches about 0.67,
                // while star 1 needs 0.8 and stays dark.
                if (completionPercent * barPos >= Var.starPercentages[i] && i == starsReceived && !stars[i].activeSelf)
                {
                    stars[i].SetActive(true);
                    starsReceived++;
                    
                    // Sound, full frame and flight happen only on the final screen; during the
                    // revive offer stars just switch on.
                    if (GameLogic.gameState == GameState.GameOver)
                    {
                        var snd = Audio.PlayClip(The.resources.sounds.getStar, 1);

                        if (snd)
                        {
                            // Pitch climbs 0.15 per star: 1.15, 1.3, 1.45.
                            snd.source.pitch = 1f + (starsReceived * 0.15f);
                        }

                        stars[i].transform.parent.GetComponent<Image>().sprite = starFull;

                        // The flight ends by calling AddStar.
                        StartCoroutine(The.gameUI.FlyToTarget(luckyWheelButton.GetStarTarget(), stars[i].transform, 0.3f, 2f, AddStar));
                    }
                }
            }

            yield return null;
        }

        scoreNumberText.text = "$" + Mathf.Ceil(Var.score);

        ResetStarsButtonHolders();

        yield return null;
    }

    void ResetStarsButtonHolders()
    {
        Debug.Log("Stars: " + Var.stars);
        starsButtonsHolder.anchoredPosition = Vector2.zero;
        notEnoughStarsHolder.anchoredPosition = Vector2.zero;

        notEnoughStarsHolder.gameObject.SetActive(true);
        // The star buttons appear only at exactly three stars; any other count shows the
        // not-enough-stars holder.
        starsButtonsHolder.gameObject.SetActive(Var.stars == 3);
        notEnoughStarsHolder.gameObject.SetActive(Var.stars != 3);
    }

    public void AddStar()
    {
        luckyWheelButton.Refresh(true);

        // The extra sound plays when Var.stars equals the lucky-wheel threshold.
        if (Var.stars == Var.luckyWheelStarsNeeded)
        {
            Audio.PlayClip(The.resources.sounds.parkPerfect, 1);
        }
    }

    public void Refresh()
    {
        ResetStarsButtonHolders();
        
        if (GameLogic.gameState == GameState.GameOver)
        {
            gameOverHeader.SetActive(true);
            gameOverButtons.SetActive(true);
            reviveButtons.SetActive(false);
            reviveHeader.SetActive(false);
        }
        else
        {
            // A new offer takes a choice again.
            buttonsPressed = false;

            // Time-up losses get the extra-parkings ad; every other lose type gets the revive ad.
            reviveAdBtn.gameObject.SetActive(GameLogic.loseType != LoseType.TimeUp);
            extraParkingAdButton.gameObject.SetActive(GameLogic.loseType == LoseType.TimeUp);

            gameOverHeader.SetActive(false);
            gameOverButtons.SetActive(false);
            reviveButtons.SetActive(true);
            reviveHeader.SetActive(true);
        }
    }
}
