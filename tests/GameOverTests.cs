/*
 * Drives the end-of-round screen through the real game logic and checks what it shows and saves: a
 * crash offers a revive, a time-up offers extra parkings instead, and outside the editor a
 * declined revive ad ends the round. Each test resets the scene with TestGame.Start, ends a round,
 * advances the engine loop, then reads The.gameOver and GameLogic.gameState.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameOverTests
{
    /// <summary>
    /// Plays a round to the given score and ends it as the round's code does.
    /// </summary>
    static GameOver EndRound(int score, LoseType loseType)
    {
        TestGame.Start();
        The.gameLogic.Reset(GameState.InGame);
        Var.AddScore(score);
        The.gameLogic.GameOver(loseType, GameOverType.Lose, false);
        // Advances the loop a tenth of a second so the screen's setup has run before its fields
        // are read.
        EngineLoop.Run(0.1f);
        return The.gameOver;
    }

    [Fact]
    public void LostRoundOffersAReviveThatCancelEndsAndAWonRoundAdvances()
    {
        GameOver gameOver = EndRound(120, LoseType.Crash);
        Assert.Equal("$120", The.gameUI.scoreText.text);
        Assert.Equal(GameState.Revive, GameLogic.gameState);
        Assert.True(gameOver.reviveHeader.activeSelf);
        Assert.True(gameOver.reviveAdBtn.gameObject.activeSelf);

        gameOver.CancelRevive();
        // The run lets the switch to the game-over layout play out before its texts are read.
        EngineLoop.Run(3);
        Assert.Equal(GameState.GameOver, GameLogic.gameState);
        Assert.True(gameOver.gameOverHeader.activeSelf);
        Assert.Equal("$120", gameOver.scoreNumberText.text);
        Assert.Equal("GOAL: $200", gameOver.goalTextComplete.GetComponent<Text>().text);
        Assert.Equal("SUNSET BOULEVARD", gameOver.levelText.text);
        // A score of 120 against the 200 goal earns one star and fills the bar to 120 / 200 = 0.6,
        // within the 0.03 tolerance.
        Assert.Equal(new[] { true, false, false }, gameOver.stars.Select(star => star.activeSelf));
        Assert.Equal(0.6f, gameOver.scoreBar.fill.fillAmount, 0.03f);
        Assert.True(gameOver.notEnoughStarsHolder.gameObject.activeSelf);
        // A lost round keeps the level at 1.
        Assert.Equal(1, Var.currentLevel);

        TestGame.Start();
        The.gameLogic.Reset(GameState.InGame);
        Var.AddScore(250);
        // Score 250 passes the 200 goal, and the last argument is true here where EndRound passes
        // false, giving the won round with all three stars.
        The.gameLogic.GameOver(LoseType.TimeUp, GameOverType.Lose, true);
        EngineLoop.Run(4);
        gameOver = The.gameOver;
        Assert.Equal(new[] { true, true, true }, gameOver.stars.Select(star => star.activeSelf));
        Assert.True(gameOver.starsButtonsHolder.gameObject.activeSelf);
        Assert.Equal("3/3", gameOver.luckyWheelButton.starsText.text);

        // Clearing the level in memory and then loading shows that the won round saved level 2.
        Var.currentLevel = 1;
        Var.Load();
        Assert.Equal(2, Var.currentLevel);
    }

    [Fact]
    public void TimeUpGivesFiveParkingsAndOnlyTheNextRoundOffersAReviveAgain()
    {
        GameOver gameOver = EndRound(50, LoseType.TimeUp);
        Assert.True(gameOver.extraParkingAdButton.gameObject.activeSelf);
        Assert.False(gameOver.reviveAdBtn.gameObject.activeSelf);

        gameOver.ExtraParkingsBtn();
        Assert.Equal(GameState.InGame, GameLogic.gameState);
        Assert.Equal("25", The.gameUI.parkingSpotsLeft.text);
        Assert.True(The.gameUI.gameScreen.gameObject.activeSelf);

        // After the extra parkings, a crash in the same round goes straight to GameOver with no
        // revive; only a restart makes the revive available again.
        The.gameLogic.GameOver(LoseType.Crash, GameOverType.Lose, false);
        Assert.Equal(GameState.GameOver, GameLogic.gameState);

        The.gameUI.RestartGame();
        The.gameLogic.GameOver(LoseType.Crash, GameOverType.Lose, false);
        Assert.Equal(GameState.Revive, GameLogic.gameState);
        gameOver.CancelRevive();
        Assert.Equal(GameState.GameOver, GameLogic.gameState);
    }

    [Fact]
    public void DeclinedReviveAdOutsideTheEditorEndsTheRound()
    {
        GameOver gameOver = EndRound(50, LoseType.Crash);
        // Outside the editor the ad is not granted, so ReviveBtn ends the round and the revive
        // count stays 0.
        Application.isEditor = false;

        gameOver.ReviveBtn();

        Assert.Equal(GameState.GameOver, GameLogic.gameState);
        Assert.Equal(0, Var.currentReviveCount);
    }
}
