/*
 * Drives the match scene through the host's commands and checks what it prints and the state of
 * pieces, camera and panels. Each test sets up a match by player count, then moves pieces by
 * rolling or by setting CurrentPosition directly, and reads the printed label lines and the
 * objects found by name. GameObject.Find returns only active objects, so NotNull and Null on a
 * panel check whether it is shown.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class MatchTests : Session
{
    /// <summary>
    /// The first N pieces in Red, Blue, Yellow, Green order are persons; with one person the turn
    /// label speaks to them directly.
    /// </summary>
    [Theory]
    [InlineData(1, "True False False False", "its your turn")]
    [InlineData(2, "True True False False", "red player turn")]
    [InlineData(3, "True True True False", "red player turn")]
    [InlineData(4, "True True True True", "red player turn")]
    public void SetUp_MakesPersonsAndComputerPlayersByTheCount_AndShowsTheBanner(int players, string humans, string firstTurn)
    {
        string printed = StartMatch(players);

        Assert.Equal(humans, string.Join(" ", Piece("Red").IsHumanPlayer, Piece("Blue").IsHumanPlayer, Piece("Yellow").IsHumanPlayer, Piece("Green").IsHumanPlayer));
        Assert.Contains("AdMob banner shown", printed);
        Assert.Contains("TurnLabel: " + firstTurn, printed);
        // The camera is built at y 12, so y 0 here means the intro has finished lowering it.
        Assert.Equal(0, GameObject.Find("MainCamera").transform.position.y);
    }

    [Fact]
    public void SetUp_QuickGame_HidesYellowAndGreen()
    {
        StartMatch(2, "QuickGameButtonPress");

        // Relies on the host's show line, which starts "NAME active=...".
        Assert.Contains("YellowPlayer active=False", Run("show YellowPlayer"));
        Assert.Contains("GreenPlayerTileCounterLabel active=False", Run("show GreenPlayerTileCounterLabel"));
        Assert.Contains("clip=NonePlayer", Run("show GreenPlayerBadge"));
    }

    [Fact]
    public void Turn_APersonTapsTheWheel_TheComputerSpinsItself_AndTheCameraFollows()
    {
        StartMatch(1);
        // With this seed the first spin is a 1.
        Random.InitState(14);
        Assert.Contains("TurnLabel: blue cpu turn", Run("press WheelButtonPress", "wait 10"));
        Assert.Equal(2, Piece("Red").CurrentPosition);
        Assert.Equal("2", Piece("Red").PlayerBadgeLabel.text);

        Run("wait 10");
        // No press is needed here: a computer player's wheel spins by itself.
        Assert.True(Piece("Blue").CurrentPosition > 1);

        StartMatch(2);
        Piece("Red").CurrentPosition = 60;
        GameObject.Find("GameScript").GetComponent<GameSceneScript>().MoveCurrentPlayer(1);
        // 1.65 seconds is 99 frames. Tile 61 opens row 6, so y = 6 × 1.2 − 5.4 = 1.8, and the
        // camera follows the piece to that height.
        Run("wait 1.65");
        Assert.Equal(1.8f, GameObject.Find("RedPlayer").transform.position.y, 3);
        Assert.Equal(1.8f, GameObject.Find("MainCamera").transform.position.y, 3);
    }

    [Fact]
    public void Ladders_Climb_AndSnakes_SlideAndCancelTheBonus()
    {
        StartMatch(4);

        // A 4 from tile 1 lands on 5, and the ladder there lifts the counter to 15.
        Assert.Contains("RedPlayerTileCounterLabel: 5\nRedPlayerTileCounterLabel: 15\n", Roll(4).ReplaceLineEndings("\n"));
        // Tile 15 is row 1, slot 4, on a row running leftward: x = 4.5 − 4 = 0.5 and y = 1.2 − 5.4
        // = −4.2. Both sides go through ToString, which rounds to three decimals.
        Assert.Equal(new Vector3(0.5f, -4.2f, 0).ToString(), GameObject.Find("RedPlayer").transform.position.ToString());

        Assert.Contains("TurnLabel: blue player turn", Roll(6));
        Assert.NotNull(GameObject.Find("BonusPanel"));
        Roll(6);
        // Blue goes 1 → 7 → 13 → 19, the snake drops it to 3, and the turn passes to Yellow
        // despite the 6.
        string printed = Roll(6);

        Assert.Contains("BluePlayerTileCounterLabel: 19\nBluePlayerTileCounterLabel: 3\n", printed.ReplaceLineEndings("\n"));
        Assert.Contains("TurnLabel: yellow player turn", printed);
        Assert.Null(GameObject.Find("BonusPanel"));
    }

    [Fact]
    public void ExactFinish_RefusesARollPastTheLastTile()
    {
        StartMatch(4);

        // 97 + 4 = 101 is past tile 100, so the move is refused and the turn passes.
        Piece("Red").CurrentPosition = 97;
        string printed = Roll(4);
        Assert.Contains("WarningLabel: need 3 or less to continue!", printed);
        Assert.Contains("TurnLabel: blue player turn", printed);
        Assert.Equal(97, Piece("Red").CurrentPosition);

        Piece("Blue").CurrentPosition = 99;
        // 99 + 2 also overshoots; from 99 only a 1 is accepted.
        printed = Roll(2);
        Assert.Contains("WarningLabel: need one to finish game", printed);
        Assert.Contains("TurnLabel: yellow player turn", printed);

        // A 6 keeps the turn even when it overshoots.
        Piece("Yellow").CurrentPosition = 97;
        Assert.Contains("TurnLabel: yellow player turn", Roll(6));
    }

    [Fact]
    public void TurnOrder_RunsRedBlueYellowGreen_AndASixGivesABonusTurn()
    {
        StartMatch(4);

        // Four 1s make a full round back to Red, whose 6 then keeps the turn.
        string printed = Roll(1) + Roll(1) + Roll(1) + Roll(1) + Roll(6);

        Assert.Equal("blue yellow green red red", string.Join(" ", Regex.Matches(printed, @"TurnLabel: (\w+)").Select(m => m.Groups[1].Value)));
        Assert.NotNull(GameObject.Find("BonusPanel"));
    }

    [Fact]
    public void TurnOrder_InAQuickGame_RunsRedAndBlue()
    {
        StartMatch(2, "QuickGameButtonPress");

        Assert.Contains("TurnLabel: blue player turn", Roll(1));
        Assert.Contains("TurnLabel: red player turn", Roll(1));
    }

    [Fact]
    public void GameEnd_OpensTheSummary_AndTheWonButtonGoesBackToTheMenu()
    {
        StartMatch(1);
        Piece("Red").CurrentPosition = 99;

        Assert.Contains("SummaryLabel: you won", Roll(1));
        Assert.NotNull(GameObject.Find("SummaryPanel"));

        // WonButton sits under SummaryPanel, so the press reaches it only while the summary is
        // shown.
        string printed = Run("press WonButtonPress", "wait 1");
        Assert.Contains("AdMob banner hidden", printed);
        Assert.Contains("LoadLevel MainScene", printed);
    }

    [Fact]
    public void Summary_NamesTheWinner()
    {
        StartMatch(2);
        Piece("Red").CurrentPosition = 99;
        Assert.Contains("SummaryLabel: red player won", Roll(1));

        StartMatch(2);
        Piece("Blue").CurrentPosition = 99;
        // Red rolls first, so Blue's winning 1 is the second roll.
        Assert.Contains("SummaryLabel: blue player won", Roll(1) + Roll(1));

        // With this seed the computer's first spin is a 1.
        StartMatch(1);
        Random.InitState(14);
        Piece("Blue").CurrentPosition = 99;
        Assert.EndsWith("SummaryLabel: you lose", Roll(1).TrimEnd());
    }

    [Fact]
    public void Pause_FreezesTheMatch_ResumesMutes_AndQuitsToTheMenu()
    {
        StartMatch(1);
        // With timeScale 0, each frame adds nothing to game time, so the spin's Invokes and tweens
        // stall and Red stays on tile 1.
        Run("press WheelButtonPress", "press PauseButtonPress", "wait 5");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(1, Piece("Red").CurrentPosition);
        Assert.NotNull(GameObject.Find("PauseDialog"));

        Run("press MuteONPress", "press ResumeButtonPress", "wait 5");
        Assert.Equal(0, AudioListener.volume);
        Assert.True(Piece("Red").CurrentPosition > 1);

        // The quit button sits under PauseDialog, so Escape must have shown that dialog for the
        // press to land.
        Run("key Escape", "press GoToMainMenuPress", "press CancelButtonPress");
        Assert.Equal(1, Time.timeScale);
        Assert.Null(GameObject.Find("QuitDialog"));

        string printed = Run("key Escape", "press GoToMainMenuPress", "press OKButtonPress", "wait 1");
        Assert.Contains("AdMob banner hidden", printed);
        Assert.Contains("LoadLevel MainScene", printed);
    }
}
