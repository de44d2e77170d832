/*
 * Drives the main menu through Session, which clears PlayerPrefs for each test and then feeds
 * typed commands. Each test launches, presses named buttons and waits, then checks two things: the
 * printed lines, such as "PlayersLabel: players N" and "LoadLevel X", and the scene state. Scene
 * state means panel positions, localScale (1 for shown, 0.001 for shrunk) and tk2dButton enabled
 * flags. A second Launch inside one test keeps the PlayerPrefs written by the first, so later
 * launches see what earlier ones stored.
 */
using UnityEngine;
using Xunit;

public class MenuTests : Session
{
    [Fact]
    public void Start_KeepsTheFirstScriptObject_AndLoadsTheMenu()
    {
        string printed = Launch();

        // ReplaceLineEndings turns the platform's newlines into "\n", so the expected two-line
        // prefix matches on any OS.
        Assert.StartsWith("LoadLevel FirstScene\nLoadLevel MainScene\n", printed.ReplaceLineEndings("\n"));
        Assert.Contains("PlayersLabel: players 1", printed);
        Run("press AddPlayerButtonPress", "press AddPlayerButtonPress", "press PlayButtonPress", "wait 2");
        Assert.NotNull(GameObject.Find("GameScript"));
        // The first-scene object must still be there after two scene loads and a match start.
        Assert.NotNull(GameObject.Find("FirstScriptObject").GetComponent<FirstSceneScript>());
    }

    [Fact]
    public void MenuEntry_OpensThePanels_AndShowsTheInterstitialFromTheSecondLaunch()
    {
        // Launch returns only what this launch printed, starting from the screen length before it
        // ran, so no interstitial appears on a first launch.
        Assert.DoesNotContain("Chartboost", Launch("wait 4"));
        Assert.Equal(8, GameObject.Find("TopTransitionPanel").transform.position.y);
        Assert.Equal(-7, GameObject.Find("RedStrike").transform.position.y);
        Assert.Equal(1, Scale("PlayButton").x);
        Assert.Equal(1, Scale("RateMeButton").x);

        // PlayerPrefs are not cleared between launches in one test, so this second launch counts
        // as a later launch.
        Assert.Contains("Chartboost: interstitial at HomeScreen", Launch());
    }

    [Fact]
    public void Players_AreAddedAndRemovedBetweenOneAndFour()
    {
        // The remove at one player and the fifth add at four players are the presses expected to
        // print nothing.
        string printed = Launch("wait 4", "press RemovePlayerButtonPress",
            "press AddPlayerButtonPress", "press AddPlayerButtonPress", "press AddPlayerButtonPress", "press AddPlayerButtonPress", "wait 1");

        Assert.DoesNotContain("players 5", printed);
        // TrimEnd drops the trailing newline, so the last printed label must be the one for four
        // players.
        Assert.EndsWith("players 4", printed.TrimEnd());
        Assert.Equal(0.5f, GameObject.Find("AddPlayerButton").GetComponent<tk2dSprite>().color.a);
        Assert.False(GameObject.Find("AddPlayerButton").GetComponent<tk2dButton>().enabled);
        Assert.Equal(1, Scale("GreenPlayerWelcomeBadge").x);

        printed = Run("press RemovePlayerButtonPress", "press RemovePlayerButtonPress", "press RemovePlayerButtonPress", "press RemovePlayerButtonPress", "wait 1");

        // Four removes print only three labels, from 3 down to 1, so the fourth remove at one
        // player changes nothing.
        Assert.Equal("PlayersLabel: players 3\nPlayersLabel: players 2\nPlayersLabel: players 1", printed.ReplaceLineEndings("\n").Trim());
        Assert.False(GameObject.Find("RemovePlayerButton").GetComponent<tk2dButton>().enabled);
        // With one player left, the blue badge is expected to be shrunk while the red one stays
        // full size.
        Assert.Equal(0.001f, Scale("BluePlayerWelcomeBadge").x);
        Assert.Equal(1, Scale("RedPlayerWelcomeBadge").x);
    }

    [Fact]
    public void Play_WithTwoPlayers_OffersStandardAndQuick_ThenLoadsTheMatch()
    {
        // The quick-game press comes before Play, and the test still expects the standard label
        // showing 2 vs 2.
        string printed = Launch("wait 4", "press AddPlayerButtonPress", "press QuickGameButtonPress", "press PlayButtonPress", "wait 1");

        Assert.Contains("StandartPanelLabel: STANDART ( 2 vs 2 )", printed);
        Assert.Equal(1, Scale("QuickButton").x);

        printed = Run("press StandartGameButtonPress", "wait 1");
        Assert.True(GameObject.Find("MainScript").GetComponent<AudioSource>().volume < 1);
        Assert.Equal(0, GameObject.Find("TopTransitionPanel").transform.position.y);

        // The scene load may be printed in either the earlier window or the next second, so both
        // outputs are searched.
        Assert.Contains("LoadLevel GameScene", printed + Run("wait 1"));
        Assert.Equal(2, GameManager.Instance.PlayersCount);
        Assert.False(GameManager.Instance.IsQuickGame);
    }

    [Fact]
    public void Play_WithThreePlayers_GoesStraightToTheMatch()
    {
        string printed = Launch("wait 4", "press AddPlayerButtonPress", "press AddPlayerButtonPress", "press PlayButtonPress", "wait 2");

        // With three players, Play skips the standard and quick choice entirely.
        Assert.DoesNotContain("StandartPanelLabel", printed);
        Assert.Contains("LoadLevel GameScene", printed);
        Assert.Equal(3, GameManager.Instance.PlayersCount);
    }

    [Fact]
    public void Help_OpensAndClosesBackToTheMenu()
    {
        Launch("wait 4", "press HelpButtonPress", "press PlayButtonPress", "wait 1.5");

        Assert.Equal(1, Scale("HelpPanel").x);
        Assert.Equal(0.001f, Scale("GameLogo").x);
        Assert.Equal(6, GameObject.Find("YellowStrike").transform.position.y);
        // The help panel opens without the standard panel, even though Play was pressed after
        // Help.
        Assert.Null(GameObject.Find("StandartPanel"));

        Run("press CloseHelpButtonPress", "wait 1.5");
        Assert.Equal(0.001f, Scale("HelpPanel").x);
        Assert.Equal(1, Scale("GameLogo").x);
        Assert.Equal(-7, GameObject.Find("YellowStrike").transform.position.y);
    }

    [Fact]
    public void RateMe_CancelReturns_OkStoresTheRatingAndOpensTheStore()
    {
        Launch("wait 4", "press RateMeButtonPress", "wait 1");
        Assert.Equal(1, Scale("RateMeDialog").x);

        Run("press CancelRateMePress", "wait 1.5");
        Assert.Equal(0.001f, Scale("RateMeDialog").x);
        Assert.Equal(1, Scale("PlayButton").x);

        string printed = Run("press RateMeButtonPress", "wait 1", "press OkRateMePress");
        // Ok prints the store address given by the rating flow.
        Assert.Contains("OpenURL market://details?id=com.example.snakesandladders", printed);

        // A fresh launch still sees the stored rating, so the rate button stays shrunk.
        Launch("wait 4");
        Assert.Equal(0.001f, Scale("RateMeButton").x);
    }

    [Fact]
    public void MoreApps_OpensTheChartboostPage()
    {
        Assert.Contains("Chartboost: more apps at HomeScreen", Launch("wait 4", "press MoreButtonPress"));
    }

    [Fact]
    public void Mute_SwapsTheButtonPair_AndTheMatchStartsMuted()
    {
        Launch("wait 4", "press MuteONPress");
        Assert.Equal(0, AudioListener.volume);
        // Muting swaps which of the two mute buttons is present in the scene.
        Assert.Null(GameObject.Find("MuteOnButton"));

        Run("press MuteOFFPress");
        Assert.Equal(1, AudioListener.volume);
        Assert.Null(GameObject.Find("MuteOffButton"));

        // The mute state set in the menu must still hold once the match scene has loaded.
        Run("press MuteONPress", "press AddPlayerButtonPress", "press AddPlayerButtonPress", "press PlayButtonPress", "wait 2");
        Assert.NotNull(GameObject.Find("GameScript"));
        Assert.NotNull(GameObject.Find("MuteOffButton"));
        Assert.Null(GameObject.Find("MuteOnButton"));
    }

    [Fact]
    public void Quit_EscapeOpensTheDialog_CancelReenablesTheMenu_OkQuits()
    {
        // OK pressed before Escape must not quit, and the add press while the dialog is open must
        // not add a player.
        string printed = Launch("wait 4", "press OKButtonPress", "key Escape", "wait 1", "press AddPlayerButtonPress");
        Assert.DoesNotContain("Application.Quit", printed);
        Assert.DoesNotContain("players 2", printed);
        Assert.NotNull(GameObject.Find("QuitDialog"));
        Assert.NotNull(GameObject.Find("CoverSprite"));
        Assert.False(GameObject.Find("PlayButton").GetComponent<tk2dButton>().enabled);

        Assert.Contains("players 2", Run("press CancelButtonPress", "press AddPlayerButtonPress"));
        Assert.Null(GameObject.Find("CoverSprite"));

        Assert.Contains("Application.Quit", Run("key Escape", "wait 1", "press OKButtonPress"));
    }

    [Fact]
    public void Escape_IsIgnoredOnceTheStandardAndQuickPanelsHaveOpened()
    {
        // With one player, Play opens the standard and quick panels, and the Escape after that is
        // expected to do nothing.
        Launch("wait 4", "press PlayButtonPress", "key Escape", "wait 1");

        Assert.Null(GameObject.Find("QuitDialog"));
        Assert.True(GameObject.Find("AddPlayerButton").GetComponent<tk2dButton>().enabled);
    }
}
