/*
 * Runs one snakes-and-ladders match on a 100-tile board, with four coloured pieces or only Red and
 * Blue in a quick game, some human and some CPU. Every phase is driven by chained Invoke timers
 * and iTween animations. After the intro, MakeMove opens a turn and shows the wheel,
 * MoveCurrentPlayer receives a roll, and MakeOneStep walks the piece one tile per call.
 * CheckNewPosition then resolves a snake, a ladder or the finish, passes the turn and schedules
 * the next MakeMove. The fields carry state along this chain: CurrentPlayer, currentTurnSteps,
 * haveABonusTurn, currentRowPosition and the current snake or ladder path. Pause, mute, quit and
 * summary handlers manage the surrounding UI, and pausing works by setting Time.timeScale to 0.
 */
using UnityEngine;

public class GameSceneScript : MonoBehaviour
{

    /// <summary>
    /// Only the camera's y is ever changed: Update tracks the moving piece, and tweens re-centre
    /// the camera between turns.
    /// </summary>
    [SerializeField]
    private GameObject MainCamera;
    /// <summary>
    /// MuteOnButton is shown while AudioListener.volume is 1 and MuteOffButton otherwise; Start,
    /// PauseButtonPress and the two mute handlers keep to that pairing.
    /// </summary>
    [SerializeField]
    private GameObject MuteOnButton;
    [SerializeField]
    private GameObject MuteOffButton;
    [SerializeField]
    private GameObject PauseButton;
    [SerializeField]
    private GameObject PauseDialog;
    [SerializeField]
    private GameObject QuitButton;
    [SerializeField]
    private GameObject ResumeButton;
    [SerializeField]
    private GameObject QuitDialog;
    /// <summary>
    /// Activated while the turn panel, a warning or the summary is up, and hidden 0.35 s after a
    /// roll is accepted or a warning is removed.
    /// </summary>
    [SerializeField]
    private GameObject CoverSprite;
    [SerializeField]
    private GameObject PauseSprite;
    [SerializeField]
    private GameObject Logo;
    [SerializeField]
    private tk2dTextMesh RedPlayerTileCounterLabel;
    [SerializeField]
    private tk2dTextMesh BluePlayerTileCounterLabel;
    [SerializeField]
    private tk2dTextMesh GreenPlayerTileCounterLabel;
    [SerializeField]
    private tk2dTextMesh YellowPlayerTileCounterLabel;
    [SerializeField]
    private GameObject RedPlayerBadge;
    [SerializeField]
    private GameObject BluePlayerBadge;
    [SerializeField]
    private GameObject GreenPlayerBadge;
    [SerializeField]
    private GameObject YellowPlayerBadge;
    /// <summary>
    /// StartGame moves these panels apart to y 8 and -8 to reveal the board, and they move back to
    /// y 0 before QuitGame loads the menu scene.
    /// </summary>
    [SerializeField]
    private GameObject TopTransitionPanel;
    [SerializeField]
    private GameObject BottomTransitionPanel;

    /// <summary>
    /// Players are identified by GameObject name, since CurrentPlayer.name is compared against
    /// "RedPlayer", "BluePlayer", "YellowPlayer" and "GreenPlayer", so these objects must keep
    /// exactly those names; Red is always set as human.
    /// </summary>
    [SerializeField]
    private GameObject RedPlayer;
    [SerializeField]
    private GameObject BluePlayer;
    [SerializeField]
    private GameObject GreenPlayer;
    [SerializeField]
    private GameObject YellowPlayer;
    /// <summary>
    /// The piece whose turn it is. Every movement, row and summary method reads it, and after Start
    /// it changes only in CheckNewPosition once a move has fully resolved.
    /// </summary>
    private GameObject CurrentPlayer;
    
    [SerializeField]
    private GameObject SummaryPanel;
    [SerializeField]
    private GameObject SummarySprite;
    [SerializeField]
    private GameObject SummaryStars;
    [SerializeField]
    private GameObject SummaryBucket;
    [SerializeField]
    private tk2dTextMesh SummaryLabel;

    /// <summary>
    /// Label tints for each player, applied to TurnLabel in MakeMove and to SummaryLabel in
    /// ShowSummaryScreen.
    /// </summary>
    private Color RED_COLOR = new Color(0.90588236f, 0.30980393f, 0.24705882f);
    private Color BLUE_COLOR = new Color(0f, 0.5372549f, 0.65882355f);
    private Color YELLOW_COLOR = new Color(0.8627451f, 0.43137255f, 0f);
    private Color GREEN_COLOR = new Color(0.21176471f, 0.49411765f, 0.28235295f);

    [SerializeField]
    private GameObject Bucket;

    [SerializeField]
    private GameObject TurnPanel;
    [SerializeField]
    private GameObject TurnSprite;
    [SerializeField]
    private tk2dTextMesh TurnLabel;

    [SerializeField]
    private GameObject TheWeel;
    /// <summary>
    /// Steps still to walk in the current move; MoveCurrentPlayer sets it and MakeOneStep counts it
    /// down by one per call.
    /// </summary>
    private int currentTurnSteps;

    /// <summary>
    /// While true, Update pins the camera to the moving piece; MakeMove sets it, and
    /// CheckNewPosition clears it before tweening the camera to the next player.
    /// </summary>
    private bool isReadyToFollow;
    /// <summary>
    /// Set when the roll was 6, which makes CheckNewPosition keep the same player for another roll.
    /// A snake clears it; a ladder does not.
    /// </summary>
    private bool haveABonusTurn;

    /// <summary>
    /// Tile where the game ends; a roll that would pass it is refused.
    /// </summary>
    private int FINISH_TILE = 100;
    /// <summary>
    /// The 1-based column of the piece within its current row. GetCurrentRowByPos writes it as a
    /// side effect, and callers read it straight afterwards as index currentRowPosition - 1 into
    /// that row's iTween path. Example: tile 57 gives Row_6 and column 7, so path point 6.
    /// </summary>
    private int currentRowPosition = 1;

    //laddersArray(from, to, level)
    private Vector3[] laddersArray = { new Vector3(5, 15, 1), new Vector3(9, 13, 1), new Vector3(18, 36, 2), new Vector3(22, 40, 1), new Vector3(32, 55, 2), new Vector3(42, 75, 3), new Vector3(63, 79, 1), new Vector3(87, 94, 1) };
    //snakesArray(head, tail, level)
    private Vector3[] snakesArray = { new Vector3(96, 68, 3), new Vector3(88, 47, 4), new Vector3(82, 78, 1), new Vector3(76, 58, 2), new Vector3(56, 34, 2), new Vector3(44, 26, 2), new Vector3(38, 16, 2), new Vector3(29, 7, 2), new Vector3(19, 3, 1) };
    /// <summary>
    /// Path names are built as "Snake_" or "Ladder_" plus the start tile, so each entry in
    /// snakesArray and laddersArray needs a matching iTweenPath in the scene. The z level becomes
    /// the length, and the slide or climb lasts length × 0.75 s; for example, level 4 for 88→47
    /// gives 3 s.
    /// </summary>
    private string currentSnakePath = string.Empty;
    private string currentLadderPath = string.Empty;
    private float currentSnakeLength = 1f;
    private float currentLadderLength = 1f;

    /// <summary>
    /// The explosion is spawned at the piece when it lands on a snake head, and the dust at the
    /// landing tile after the slide.
    /// </summary>
    public GameObject ExplosionPrefab;
    public GameObject DustPrefab;

    [SerializeField]
    private GameObject WarningPanel;
    [SerializeField]
    private tk2dTextMesh WarningLabel;

    [SerializeField]
    private GameObject BonusPanel;

    // Audio clips
    [SerializeField]
    private AudioClip StepSFX, SnakeCollideSFX, SnakeDropSFX, SnakeFallSFX, LadderRiseLongSFX, LadderRiseShortSFX, BonusSFX, WinGameSFX,
        CameraSwitchPlayerSFX, WarningSFX, BubbleSFX, WindowSlideSFX, IntroSFX, LoseGameSFX, ApearPlayerPanelSFX;

    /// <summary>
    /// StarParticle plays on the win layout of the summary; RiseUpParticle is moved to the piece
    /// and played at the top of a ladder.
    /// </summary>
    [SerializeField]
    private ParticleSystem StarParticle;
    [SerializeField]
    private ParticleSystem RiseUpParticle;

    // Use this for initialization
    void Start()
    {
        // Prepares the scene before any turn. Mute icons follow the current volume, Red moves
        // first and is always human, and the human/CPU mix comes from
        // GameManager.Instance.PlayersCount. A quick game switches the yellow and green pieces
        // off. Badges start nearly invisible so StartFirstTurn can pop them in, and StartGame is
        // queued 0.75 s later.
        Application.targetFrameRate = 60;

        if (AudioListener.volume == 1)
        {
            MuteOnButton.SetActive(true);
            MuteOffButton.SetActive(false);
        }
        else
        {
            MuteOnButton.SetActive(false);
            MuteOffButton.SetActive(true);
        }

        CurrentPlayer = RedPlayer;

        BonusPanel.SetActive(false);

        RedPlayer.GetComponent<Player>().IsHumanPlayer = true;

        // PlayersCount fills seats in the order Red, Blue, Yellow, Green, so a count of 2 makes
        // Red and Blue human and the rest CPU. Labels elsewhere rely on this: a human Blue means
        // more than one human is playing.
        if (GameManager.Instance.PlayersCount == 1)
        {
            BluePlayer.GetComponent<Player>().IsHumanPlayer = false;
            YellowPlayer.GetComponent<Player>().IsHumanPlayer = false;
            GreenPlayer.GetComponent<Player>().IsHumanPlayer = false;
        }

        if (GameManager.Instance.PlayersCount == 2)
        {
            BluePlayer.GetComponent<Player>().IsHumanPlayer = true;
            YellowPlayer.GetComponent<Player>().IsHumanPlayer = false;
            GreenPlayer.GetComponent<Player>().IsHumanPlayer = false;
        }

        if (GameManager.Instance.PlayersCount == 3) 
        {
            BluePlayer.GetComponent<Player>().IsHumanPlayer = true;
            YellowPlayer.GetComponent<Player>().IsHumanPlayer = true;
            GreenPlayer.GetComponent<Player>().IsHumanPlayer = false;
        }

        if (GameManager.Instance.PlayersCount == 4)
        {
            BluePlayer.GetComponent<Player>().IsHumanPlayer = true;
            YellowPlayer.GetComponent<Player>().IsHumanPlayer = true;
            GreenPlayer.GetComponent<Player>().IsHumanPlayer = true;
        }

        // A quick game keeps only Red and Blue. The rivals' badges show NonePlayer, their counters
        // are hidden and their pieces deactivated, and CheckNewPosition alternates between the two
        // remaining players.
        if (GameManager.Instance.IsQuickGame)
        {
            YellowPlayerBadge.GetComponent<tk2dSpriteAnimator>().Play("NonePlayer");
            GreenPlayerBadge.GetComponent<tk2dSpriteAnimator>().Play("NonePlayer");
            GreenPlayerTileCounterLabel.gameObject.SetActive(false);
            YellowPlayerTileCounterLabel.gameObject.SetActive(false);
            
            YellowPlayer.SetActive(false);
            GreenPlayer.SetActive(false);
        }

        // Badges start at 0.001 scale and are grown to 1 by the staggered tweens in
        // StartFirstTurn.
        RedPlayerBadge.transform.localScale = new Vector2(0.001f, 0.001f);
        BluePlayerBadge.transform.localScale = new Vector2(0.001f, 0.001f);
        YellowPlayerBadge.transform.localScale = new Vector2(0.001f, 0.001f);
        GreenPlayerBadge.transform.localScale = new Vector2(0.001f, 0.001f);

        Invoke("StartGame", 0.75f);
    }

    /// <summary>
    /// Each frame, while isReadyToFollow is true, copies the piece's y into the camera so it
    /// follows the walk; while the piece is at or below y 0 the camera is left where it is. Escape
    /// opens the pause dialog.
    /// </summary>
    void Update()
    {
        if (isReadyToFollow)
        {
            if (CurrentPlayer.transform.position.y > 0)
            {
                MainCamera.transform.position = new Vector3(MainCamera.transform.position.x, CurrentPlayer.transform.position.y, MainCamera.transform.position.z);
            }
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            PauseButtonPress();
        }
    }

    void StartGame()
    {
        // Slides the two cover panels apart to reveal the board, then starts the intro. The banner
        // call runs only when an active object named FirstScriptObject exists.
        iTween.MoveTo(TopTransitionPanel, iTween.Hash("y", 8, "time", 0.25f, "easetype", "easeInSine"));
        iTween.MoveTo(BottomTransitionPanel, iTween.Hash("y", -8, "time", 0.25f, "easetype", "easeInSine"));
        GetComponent<AudioSource>().PlayOneShot(WindowSlideSFX);

        IntroAnimation();

         if (GameObject.Find("FirstScriptObject"))
         {
             GameObject.Find("FirstScriptObject").GetComponent<FirstSceneScript>().ShowAdmobBanner();
         }
    }

    void IntroAnimation()
    {
        // The camera tween waits 1.5 s and lasts 2.5 s, ending at 4.0 s, so StartFirstTurn at 4.15
        // s begins just after the camera settles at y 0. The intro sound plays at 0.7 s.
        iTween.MoveTo(MainCamera, iTween.Hash("y", 0f, "delay", 1.5f, "time", 2.5f, "easetype", "easeInQuart"));
        Invoke("StartFirstTurn", 4.15f);
        Invoke("PlayIntroSFX", 0.7f);
    }

    void PlayIntroSFX()
    {
        GetComponent<AudioSource>().PlayOneShot(IntroSFX);
    }

    void StartFirstTurn()
    {
        //badge animation
        iTween.ScaleTo(RedPlayerBadge, iTween.Hash("scale", new Vector3(1, 1, 1), "delay", 0.05f, "time", 0.25f, "easetype", "easeOutBack"));
        // Each badge pops in 0.1 s after the previous one, with a bubble sound on the same delay.
        // The yellow and green badges still animate in a quick game, showing their NonePlayer
        // look.
        Invoke("PlayBubbleSFX", 0.05f);
        iTween.ScaleTo(BluePlayerBadge, iTween.Hash("scale", new Vector3(1, 1, 1), "delay", 0.15f, "time", 0.25f, "easetype", "easeOutBack"));
        Invoke("PlayBubbleSFX", 0.15f);
        iTween.ScaleTo(YellowPlayerBadge, iTween.Hash("scale", new Vector3(1, 1, 1), "delay", 0.25f, "time", 0.25f, "easetype", "easeOutBack"));
        Invoke("PlayBubbleSFX", 0.25f);
        iTween.ScaleTo(GreenPlayerBadge, iTween.Hash("scale", new Vector3(1, 1, 1), "delay", 0.35f, "time", 0.25f, "easetype", "easeOutBack"));
        Invoke("PlayBubbleSFX", 0.35f);

        // The first turn opens well after the last badge finishes growing, at 0.35 + 0.25 = 0.6 s.
        Invoke("MakeMove", 1.75f);

    }

    void PlayBubbleSFX()
    {
        GetComponent<AudioSource>().PlayOneShot(BubbleSFX);
    }

    /// <summary>
    /// Opens a turn for CurrentPlayer. It queues the wheel 0.4 s later, enables camera follow,
    /// raises the cover and fills the turn panel with that player's sprite, colour, bucket and
    /// label, then pops the panel in from 0.001 scale at y 2.75. CheckNewPosition reschedules this
    /// method after each resolved move, so turns run as a loop of timers.
    /// </summary>
    void MakeMove()
    {
        Invoke("ShowTheWheel", 0.4f);

        isReadyToFollow = true;
        CoverSprite.SetActive(true);

        if (CurrentPlayer.name == "RedPlayer")
        {
            TurnSprite.GetComponent<tk2dSpriteAnimator>().Play("RedPlayer");
            TurnSprite.GetComponent<tk2dSprite>().FlipX = false;
            TurnLabel.GetComponent<tk2dTextMesh>().color = RED_COLOR;
            Bucket.GetComponent<tk2dSpriteAnimator>().Play("RedBucket");
            // Red's text depends on Blue, not on Red. With a CPU Blue only one human is playing,
            // so the message addresses that player directly.
            if (BluePlayer.GetComponent<Player>().IsHumanPlayer)
            {
                TurnLabel.text = "red player\nturn";
            }
            else
            {
                TurnLabel.text = "its your\nturn";
            }
        }

        if (CurrentPlayer.name == "BluePlayer")
        {
            TurnSprite.GetComponent<tk2dSpriteAnimator>().Play("BluePlayer");
            TurnSprite.GetComponent<tk2dSprite>().FlipX = true;
            TurnLabel.GetComponent<tk2dTextMesh>().color = BLUE_COLOR;
            Bucket.GetComponent<tk2dSpriteAnimator>().Play("BlueBucket");

            if (CurrentPlayer.GetComponent<Player>().IsHumanPlayer)
            {
                TurnLabel.text = "blue player\nturn";
            }
            else
            {
                TurnLabel.text = "blue cpu\nturn";
            }
        }

        if (CurrentPlayer.name == "YellowPlayer")
        {
            TurnSprite.GetComponent<tk2dSpriteAnimator>().Play("YellowPlayer");
            TurnSprite.GetComponent<tk2dSprite>().FlipX = false;
            TurnLabel.GetComponent<tk2dTextMesh>().color = YELLOW_COLOR;
            Bucket.GetComponent<tk2dSpriteAnimator>().Play("YellowBucket");

            if (CurrentPlayer.GetComponent<Player>().IsHumanPlayer)
            {
                TurnLabel.text = "yellow player\nturn";
            }
            else
            {
                TurnLabel.text = "yellow cpu\nturn";
            }
        }

        if (CurrentPlayer.name == "GreenPlayer")
        {
            TurnSprite.GetComponent<tk2dSpriteAnimator>().Play("GreenPlayer");
            TurnSprite.GetComponent<tk2dSprite>().FlipX = true;
            TurnLabel.GetComponent<tk2dTextMesh>().color = GREEN_COLOR;
            Bucket.GetComponent<tk2dSpriteAnimator>().Play("GreenBucket");

            if (CurrentPlayer.GetComponent<Player>().IsHumanPlayer)
            {
                TurnLabel.text = "green player\nturn";
            }
            else
            {
                TurnLabel.text = "green cpu\nturn";
            }
        }

        TurnPanel.transform.position = new Vector2(TurnPanel.transform.position.x, 2.75f);
        TurnPanel.transform.localScale = new Vector2(0.001f, 0.001f);
        iTween.ScaleTo(TurnPanel, iTween.Hash("scale", new Vector3(1, 1, 1), "time", 0.25f, "easetype", "easeOutBack"));
        GetComponent<AudioSource>().PlayOneShot(ApearPlayerPanelSFX);
      
        // The bonus panel is re-scaled every turn, but CheckNewPosition decides whether it is
        // active, and the bonus sound plays only when the previous roll was 6.
        BonusPanel.transform.localScale = new Vector2(0.001f, 0.001f);
        iTween.ScaleTo(BonusPanel, iTween.Hash("scale", new Vector3(1, 1, 1), "delay", 0.95f, "time", 0.15f, "easetype", "easeOutBack"));

        if (haveABonusTurn)
        {
            Invoke("PlayBonusSFX", 0.95f);
        }
    }

    /// <summary>
    /// Runs 0.4 s after MakeMove, once the turn panel has popped in. The same wheel object is
    /// reactivated on each turn and told whether the current player is human.
    /// </summary>
    void ShowTheWheel()
    {
        TheWeel.SetActive(true);
        TheWeel.GetComponent<Wheel>().ShowWheel(CurrentPlayer.GetComponent<Player>().IsHumanPlayer);
    }

    void PlayBonusSFX()
    {
        GetComponent<AudioSource>().PlayOneShot(BonusSFX);
    }

    /// <summary>
    /// Takes a rolled number of steps for CurrentPlayer. The bonus flag is set before the limit
    /// check, so a refused 6 still leaves haveABonusTurn true, and the same player rolls again
    /// after the warning. A roll is accepted only if it does not pass FINISH_TILE: from tile 97 a 3
    /// is walked, but a 4 shows the warning. An accepted roll starts MakeOneStep after 1 s, once
    /// the turn panel has shrunk.
    /// </summary>
    public void MoveCurrentPlayer(int steps)
    {
        if (steps == 6)
        {
            haveABonusTurn = true;
        }
        else
        {
            haveABonusTurn = false;
        }
        
        iTween.ScaleTo(TurnPanel, iTween.Hash("scale", new Vector3(0.001f, 0.001f, 1), "time", 0.25f, "easetype", "easeInBack"));

        if (CurrentPlayer.GetComponent<Player>().CurrentPosition + steps <= FINISH_TILE)
        {  
            currentTurnSteps = steps;

            Invoke("HideCoverSpriteAfterDelay", 0.35f);
            Invoke("MakeOneStep", 1f);
        }
        else
        {
            ShowWarningPanel();
        }
    }

    /// <summary>
    /// Shown instead of moving when a roll overshoots the finish. The label reports the exact
    /// distance left: from 97 it reads "need 3 or less", and from 99 it uses the singular wording.
    /// After 2.5 s, RemoveWarningAndContinue resumes the normal end-of-move path.
    /// </summary>
    void ShowWarningPanel()
    {
        CoverSprite.SetActive(true);

        GetComponent<AudioSource>().PlayOneShot(WarningSFX);

        WarningPanel.transform.position = new Vector2(WarningPanel.transform.position.x, 0f);
        WarningPanel.transform.localScale = new Vector2(0.001f, 0.001f);
        iTween.ScaleTo(WarningPanel, iTween.Hash("scale", new Vector3(1, 1, 1), "delay", 0.15f, "time", 0.25f, "easetype", "easeOutBack"));

        if (FINISH_TILE - CurrentPlayer.GetComponent<Player>().CurrentPosition == 1)
        {
            WarningLabel.text = "need one to\nfinish game";
        }
        else
        {
            WarningLabel.text = "need " + (FINISH_TILE - CurrentPlayer.GetComponent<Player>().CurrentPosition).ToString() + " or less\nto continue!";
        }

        Invoke("RemoveWarningAndContinue", 2.5f);
    }

    void RemoveWarningAndContinue()
    {
        iTween.ScaleTo(WarningPanel, iTween.Hash("scale", new Vector3(0.001f, 0.001f, 1), "time", 0.25f, "easetype", "easeOutBack"));

        // The position is unchanged, so CheckNewPosition re-examines the tile the piece already
        // stands on, then passes the turn, or keeps it after a 6.
        CheckNewPosition();

        Invoke("HideCoverSpriteAfterDelay", 0.35f);
    }

    void HideCoverSpriteAfterDelay()
    {
        CoverSprite.SetActive(false);
    }

    /// <summary>
    /// Walks one tile per call and re-invokes itself every stepDelay (0.55 s) until
    /// currentTurnSteps reaches 0, then hands over to CheckNewPosition. CurrentPosition is
    /// incremented first, so GetCurrentRowByPos sees the destination tile and sets the row and the
    /// currentRowPosition used for the path lookup. Example: a roll of 3 from tile 9 visits 10
    /// (Row_1, point 9), 11 (Row_2, point 0) and 12 (Row_2, point 1).
    /// </summary>
    void MakeOneStep()
    {
        float stepDelay = 0.55f;
        Vector3 nextTilePosition;
        string currentRowName = "Row_1";

        if (currentTurnSteps > 0)
        {
            CurrentPlayer.GetComponent<Player>().CurrentPosition++;
            currentRowName = GetCurrentRowByPos(CurrentPlayer.GetComponent<Player>().CurrentPosition);

            nextTilePosition = iTweenPath.GetPath(currentRowName)[currentRowPosition - 1];

            // Tiles 11, 21 through 91 are each the first tile of a new row, so they get the
            // rise_up animation and the short ladder sound instead of a walking step.
            if (CurrentPlayer.GetComponent<Player>().CurrentPosition == 11 || CurrentPlayer.GetComponent<Player>().CurrentPosition == 21 || CurrentPlayer.GetComponent<Player>().CurrentPosition == 31 || CurrentPlayer.GetComponent<Player>().CurrentPosition == 41 || CurrentPlayer.GetComponent<Player>().CurrentPosition == 51 || CurrentPlayer.GetComponent<Player>().CurrentPosition == 61 || CurrentPlayer.GetComponent<Player>().CurrentPosition == 71 || CurrentPlayer.GetComponent<Player>().CurrentPosition == 81 || CurrentPlayer.GetComponent<Player>().CurrentPosition == 91)
            {
                CurrentPlayer.GetComponent<tk2dSpriteAnimator>().Play("rise_up");
                GetComponent<AudioSource>().PlayOneShot(LadderRiseShortSFX); // Play SFX
            }
            else
            {
                CurrentPlayer.GetComponent<tk2dSpriteAnimator>().Play("walk");
                GetComponent<AudioSource>().PlayOneShot(StepSFX); // Play SFX
            }

            // Called on every step right after CurrentPosition changes, just as AfterDropAnimation
            // and AfterRiseAnimation call it after a jump.
            CurrentPlayer.GetComponent<Player>().UpdatePosition();

            // The tween lasts exactly stepDelay, so each step ends as the next MakeOneStep fires.
            // Only x and y are tweened, so z is left unchanged.
            iTween.MoveTo(CurrentPlayer, iTween.Hash("x", nextTilePosition.x, "y", nextTilePosition.y, "time", stepDelay, "easetype", "linear"));
            currentTurnSteps--;
            Invoke("MakeOneStep", stepDelay);

        }
        else
        {
            CheckNewPosition();
        }
    }

    /// <summary>
    /// Resolves the tile where the piece stopped, checking snake, ladder and finish in that order.
    /// Each check returns early because it schedules its own continuation: snakes and ladders
    /// animate and then call CheckNewPosition again for the landing tile, while a finish shows the
    /// summary and never schedules MakeMove. Otherwise the method picks the next player, re-centres
    /// the camera and queues MakeMove 1.5 s later.
    /// </summary>
    void CheckNewPosition()
    {
        CurrentPlayer.GetComponent<tk2dSpriteAnimator>().Play("idle");
        

        // With the shown tables no snake tail or ladder top is also a start tile, so the re-check
        // after a jump always falls through to the turn change.
        if (ItsASnake())
        {
            return;
        }

        if (ItsALadder())
        {
            return;
        }

        if (ItsAFinish())
        {
            return;
        }

        //change player if hasn`t a bonus turn
        if (!haveABonusTurn)
        {
            // The panel is hidden here and shown in the else branch, so it stays visible only
            // while the same player rolls again.
            BonusPanel.SetActive(false);

            //quick game changing rule
            if (GameManager.Instance.IsQuickGame)
            {
                if (CurrentPlayer.name == "RedPlayer")
                {
                    CurrentPlayer = BluePlayer;
                }
                else
                {
                    CurrentPlayer = RedPlayer;
                }
            }
            //default game changing player rule
            else
            {
                // The fixed order is Red → Blue → Yellow → Green → Red. An unrecognised name
                // leaves CurrentPlayer unchanged, so the same piece would move again.
                switch (CurrentPlayer.name)
                {
                    case "RedPlayer":
                        CurrentPlayer = BluePlayer;
                        break;
                    case "BluePlayer":
                        CurrentPlayer = YellowPlayer;
                        break;
                    case "YellowPlayer":
                        CurrentPlayer = GreenPlayer;
                        break;
                    case "GreenPlayer":
                        CurrentPlayer = RedPlayer;
                        break;

                    default:
                        break;
                }
            }
        }
        else
        {
            BonusPanel.SetActive(true);
        }

        // Following stops before the camera tweens to the next player; otherwise Update would keep
        // pinning the camera to the piece that just moved. A player at or below y 0 gets the
        // camera at y 0 instead of at its own height, and in both branches the switch sound is
        // queued at 0.4 s, just after the tween's 0.35 s delay.
        isReadyToFollow = false;
        if (CurrentPlayer.transform.position.y > 0f)
        {
            Invoke("CamaraSwitchSFXAfterDellay", 0.4f);
            iTween.MoveTo(MainCamera, iTween.Hash("y", CurrentPlayer.transform.position.y, "delay", 0.35f, "time", 1f, "easetype", "easeInQuart"));
        }
        else
        {
            Invoke("CamaraSwitchSFXAfterDellay", 0.4f);
            iTween.MoveTo(MainCamera, iTween.Hash("y", 0f, "delay", 0.35f, "time", 0.75f, "easetype", "linear"));
        }

        Invoke("MakeMove", 1.5f);
    }

    void CamaraSwitchSFXAfterDellay()
    {
        GetComponent<AudioSource>().PlayOneShot(CameraSwitchPlayerSFX);
    }

    /// <summary>
    /// Compares CurrentPosition with every snake head. On a hit it records the path name and level,
    /// sets CurrentPosition to the tail at once, spawns an explosion at the not-yet-moved
    /// transform, and queues the slide 0.35 s later. It also cancels any bonus turn, so a 6 that
    /// ends on a snake passes the turn. The loop keeps comparing against the new tail value, but no
    /// tail is also a head, so at most one snake fires. Example: tile 88 becomes 47 via Snake_88
    /// with length 4.
    /// </summary>
    bool ItsASnake()
    {
        bool checker = false;

        foreach (Vector3 snake in snakesArray)
        {
            if (CurrentPlayer.GetComponent<Player>().CurrentPosition == (int)snake.x)
            {
                checker = true;
                haveABonusTurn = false;

                currentSnakePath = "Snake_" + ((int)snake.x).ToString();
                currentSnakeLength = (int)snake.z;
                CurrentPlayer.GetComponent<Player>().CurrentPosition = (int)snake.y;

                GameObject tmpExplosion = Instantiate(ExplosionPrefab) as GameObject;
                tmpExplosion.transform.position = CurrentPlayer.transform.position;

                CurrentPlayer.GetComponent<tk2dSpriteAnimator>().Play("drop_down");

                Invoke("AnimateDropFromSnake", 0.35f);
                GetComponent<AudioSource>().PlayOneShot(SnakeCollideSFX); // Play SFX
            }
        }

        return checker;
    }

    /// <summary>
    /// Slides the piece along the snake's iTweenPath for level × 0.75 s and schedules
    /// AfterDropAnimation for the moment that tween ends.
    /// </summary>
    void AnimateDropFromSnake()
    {
        iTween.MoveTo(CurrentPlayer, iTween.Hash("path", iTweenPath.GetPath(currentSnakePath), "time", currentSnakeLength * .75f, "easetype", "linear"));

        Invoke("AfterDropAnimation", currentSnakeLength * .75f);
        GetComponent<AudioSource>().PlayOneShot(SnakeFallSFX); // Play SFX
    }

    /// <summary>
    /// Snaps the piece onto its landing tile. GetCurrentRowByPos maps the tail tile to a row path
    /// point, the path tween is stopped so it can no longer move the piece, and the transform is
    /// set directly. Dust appears 0.1 above the piece, and CheckNewPosition runs again after 0.5 s.
    /// </summary>
    void AfterDropAnimation()
    {
        string currentRowName = GetCurrentRowByPos(CurrentPlayer.GetComponent<Player>().CurrentPosition);

        Vector3 playerNewPosition = iTweenPath.GetPath(currentRowName)[currentRowPosition - 1];

        iTween.Stop(CurrentPlayer);
        CurrentPlayer.transform.position = playerNewPosition;

        GameObject tmpDust = Instantiate(DustPrefab) as GameObject;
        tmpDust.transform.position = new Vector2(CurrentPlayer.transform.position.x, CurrentPlayer.transform.position.y + .1f);

        CurrentPlayer.GetComponent<Player>().UpdatePosition();

        GetComponent<AudioSource>().PlayOneShot(SnakeDropSFX); // Play SFX
        Invoke("CheckNewPosition", 0.5f);
    }

    /// <summary>
    /// Follows the same pattern as ItsASnake, but for ladder feet: CurrentPosition jumps to the top
    /// straight away, and the climb is animated 0.15 s later. Unlike a snake, it leaves
    /// haveABonusTurn as it was, so a 6 that lands on a ladder still earns another roll. No ladder
    /// top is also a foot, so at most one ladder fires. Example: tile 42 becomes 75 via Ladder_42,
    /// taking 3 × 0.75 = 2.25 s.
    /// </summary>
    bool ItsALadder()
    {
        bool checker = false;

        foreach (Vector3 ladder in laddersArray)
        {
            if (CurrentPlayer.GetComponent<Player>().CurrentPosition == (int)ladder.x)
            {
                checker = true;

                currentLadderPath = "Ladder_" + ((int)ladder.x).ToString();
                currentLadderLength = (int)ladder.z;
                CurrentPlayer.GetComponent<Player>().CurrentPosition = (int)ladder.y;

                CurrentPlayer.GetComponent<tk2dSpriteAnimator>().Play("rise_up");
                Invoke("AnimateRiseFromLadder", 0.15f);
            }
        }

        return checker;
    }

    /// <summary>
    /// Climbs the ladder's path linearly, with AfterRiseAnimation timed to fire as the tween ends.
    /// </summary>
    void AnimateRiseFromLadder()
    {
        iTween.MoveTo(CurrentPlayer, iTween.Hash("path", iTweenPath.GetPath(currentLadderPath), "time", currentLadderLength * .75f, "easetype", "linear"));

        GetComponent<AudioSource>().PlayOneShot(LadderRiseLongSFX); // Play SFX
        Invoke("AfterRiseAnimation", currentLadderLength * .75f);
    }

    /// <summary>
    /// Mirrors AfterDropAnimation. It snaps the piece onto the row tile for the new position, plays
    /// the rise particle there and returns the piece to idle, then re-checks the tile 0.5 s later.
    /// </summary>
    void AfterRiseAnimation()
    {
        string currentRowName = GetCurrentRowByPos(CurrentPlayer.GetComponent<Player>().CurrentPosition);

        Vector3 playerNewPosition = iTweenPath.GetPath(currentRowName)[currentRowPosition - 1];
        
        iTween.Stop(CurrentPlayer);
        CurrentPlayer.transform.position = playerNewPosition;

        RiseUpParticle.transform.position = CurrentPlayer.transform.position;
        RiseUpParticle.Play();

        GetComponent<AudioSource>().PlayOneShot(LadderRiseShortSFX); // Play SFX
        CurrentPlayer.GetComponent<Player>().UpdatePosition();
        CurrentPlayer.GetComponent<tk2dSpriteAnimator>().Play("idle");
        Invoke("CheckNewPosition", 0.5f);
    }

    /// <summary>
    /// Only an exact hit on FINISH_TILE ends the game, which MoveCurrentPlayer guarantees by
    /// refusing overshooting rolls. Returning true stops CheckNewPosition before it schedules
    /// another MakeMove, so the timer loop ends here.
    /// </summary>
    bool ItsAFinish()
    {
        bool checker = false;

        if (CurrentPlayer.GetComponent<Player>().CurrentPosition == FINISH_TILE)
        {
            checker = true;
            Invoke("ShowSummaryScreen", 0.5f);
        }

        return checker;
    }

    /// <summary>
    /// Builds the end screen for CurrentPlayer, who has just reached FINISH_TILE. The winner's
    /// sprite, colour and label are set first and may then be replaced by the lose layout; the
    /// pause button is shrunk to 0.01 and its tk2dButton is disabled.
    /// </summary>
    void ShowSummaryScreen()
    {
        SummaryStars.SetActive(true);
        SummaryBucket.SetActive(false);
        PauseButton.transform.localScale = new Vector2(0.01f, 0.01f);
        PauseButton.GetComponent<tk2dButton>().enabled = false;

        if (CurrentPlayer.name == "RedPlayer")
        {
            SummarySprite.GetComponent<tk2dSpriteAnimator>().Play("RedPlayer");
            SummaryLabel.GetComponent<tk2dTextMesh>().color = RED_COLOR;

            // As in MakeMove, a CPU Blue means a single human, so Red's win is addressed to that
            // player directly.
            if (BluePlayer.GetComponent<Player>().IsHumanPlayer)
            {
                SummaryLabel.text = "red player\nwon";
            }
            else
            {
                SummaryLabel.text = "you won";
            }
        }

        if (CurrentPlayer.name == "BluePlayer")
        {
            SummarySprite.GetComponent<tk2dSpriteAnimator>().Play("BluePlayer");
            SummaryLabel.GetComponent<tk2dTextMesh>().color = BLUE_COLOR;

            if (CurrentPlayer.GetComponent<Player>().IsHumanPlayer)
            {
                SummaryLabel.text = "blue player\nwon";
            }
            else
            {
                SummaryLabel.text = "blue cpu\nwon";
            }
        }

        if (CurrentPlayer.name == "YellowPlayer")
        {
            SummarySprite.GetComponent<tk2dSpriteAnimator>().Play("YellowPlayer");
            SummaryLabel.GetComponent<tk2dTextMesh>().color = YELLOW_COLOR;

            if (CurrentPlayer.GetComponent<Player>().IsHumanPlayer)
            {
                SummaryLabel.text = "yellow player\nwon";
            }
            else
            {
                SummaryLabel.text = "yellow cpu\nwon";
            }
        }

        if (CurrentPlayer.name == "GreenPlayer")
        {
            SummarySprite.GetComponent<tk2dSpriteAnimator>().Play("GreenPlayer");
            SummaryLabel.GetComponent<tk2dTextMesh>().color = GREEN_COLOR;

            if (CurrentPlayer.GetComponent<Player>().IsHumanPlayer)
            {
                SummaryLabel.text = "green player\nwon";
            }
            else
            {
                SummaryLabel.text = "green cpu\nwon";
            }
        }

        // The lose layout applies only in a single-human game (Blue is CPU) when someone other
        // than Red won. Red's losing sprite and red text replace the winner's, and the bucket
        // replaces the stars. Example: if the Yellow CPU wins a one-player game, the screen shows
        // "you lose"; in a game with more than one human, every winner gets the win sound and the
        // stars.
        if (CurrentPlayer.name != "RedPlayer" && !BluePlayer.GetComponent<Player>().IsHumanPlayer)
        {
            SummarySprite.GetComponent<tk2dSpriteAnimator>().Play("RedPlayerLose");

            SummaryLabel.text = "you lose";
            SummaryLabel.transform.localScale = new Vector2(1.25f, 1.25f);
            SummaryLabel.GetComponent<tk2dTextMesh>().color = RED_COLOR;
            SummaryStars.SetActive(false);
            SummaryBucket.SetActive(true);
            GetComponent<AudioSource>().PlayOneShot(LoseGameSFX);
        }
        else
        {
            GetComponent<AudioSource>().PlayOneShot(WinGameSFX);

            StarParticle.Play();
        }

        // The panel is activated and re-centred at y 0 before an elastic scale-in from 0.01. The
        // cover stays on because no further MakeMove follows.
        SummaryPanel.SetActive(true);
        CoverSprite.SetActive(true);
        SummaryPanel.transform.localScale = new Vector2(0.01f, 0.01f);
        SummaryPanel.transform.position = new Vector2(SummaryPanel.transform.position.x, 0f);
        iTween.ScaleTo(SummaryPanel, iTween.Hash("scale", new Vector3(1, 1, 1), "delay", 0.1f, "time", 0.15f, "easetype", "easeOutElastic"));
    }

    /// <summary>
    /// Maps a tile number 1–100 to one of ten iTween row paths, Row_1 to Row_10, with ten tiles
    /// each. Besides returning the name, it has two side effects: it stores the 1-based column in
    /// currentRowPosition and sets the piece's FlipX, true on odd rows and false on even ones. The
    /// column is computed from CurrentPlayer's CurrentPosition rather than from pos; every caller
    /// here passes that same value. Example: 100 gives Row_10 and column 10.
    /// </summary>
    string GetCurrentRowByPos(int pos)
    {
        string currentRowName = "Row_1";

        if (pos < 11)
        {
            // First row
            CurrentPlayer.GetComponent<tk2dSprite>().FlipX = true;
            currentRowPosition = CurrentPlayer.GetComponent<Player>().CurrentPosition;
            currentRowName = "Row_1";
        }

        if (pos > 10 && pos < 21)
        {
            // Second row
            CurrentPlayer.GetComponent<tk2dSprite>().FlipX = false;
            currentRowPosition = CurrentPlayer.GetComponent<Player>().CurrentPosition - 10;
            currentRowName = "Row_2";
        }

        if (pos > 20 && pos < 31)
        {
            // Third row
            CurrentPlayer.GetComponent<tk2dSprite>().FlipX = true;
            currentRowPosition = CurrentPlayer.GetComponent<Player>().CurrentPosition - 20;
            currentRowName = "Row_3";
        }

        if (pos > 30 && pos < 41)
        {
            // Fouth row
            CurrentPlayer.GetComponent<tk2dSprite>().FlipX = false;
            currentRowPosition = CurrentPlayer.GetComponent<Player>().CurrentPosition - 30;
            currentRowName = "Row_4";
        }

        if (pos > 40 && pos < 51)
        {
            // Fifth row
            CurrentPlayer.GetComponent<tk2dSprite>().FlipX = true;
            currentRowPosition = CurrentPlayer.GetComponent<Player>().CurrentPosition - 40;
            currentRowName = "Row_5";
        }

        if (pos > 50 && pos < 61)
        {
            // Sixth row
            CurrentPlayer.GetComponent<tk2dSprite>().FlipX = false;
            currentRowPosition = CurrentPlayer.GetComponent<Player>().CurrentPosition - 50;
            currentRowName = "Row_6";
        }

        if (pos > 60 && pos < 71)
        {
            // Seventh row
            CurrentPlayer.GetComponent<tk2dSprite>().FlipX = true;
            currentRowPosition = CurrentPlayer.GetComponent<Player>().CurrentPosition - 60;
            currentRowName = "Row_7";
        }

        if (pos > 70 && pos < 81)
        {
            // Eighth row
            CurrentPlayer.GetComponent<tk2dSprite>().FlipX = false;
            currentRowPosition = CurrentPlayer.GetComponent<Player>().CurrentPosition - 70;
            currentRowName = "Row_8";
        }

        if (pos > 80 && pos < 91)
        {
            // Ninth row
            CurrentPlayer.GetComponent<tk2dSprite>().FlipX = true;
            currentRowPosition = CurrentPlayer.GetComponent<Player>().CurrentPosition - 80;
            currentRowName = "Row_9";
        }

        if (pos > 90 && pos < 101)
        {
            CurrentPlayer.GetComponent<tk2dSprite>().FlipX = false;
            currentRowPosition = CurrentPlayer.GetComponent<Player>().CurrentPosition - 90;
            currentRowName = "Row_10";
        }

        return currentRowName;
    }

    /// <summary>
    /// Confirms quitting from the quit dialog. timeScale is restored first because pausing left it
    /// at 0, and the closing tweens and the Invoke of QuitGame would otherwise never advance.
    /// </summary>
    void OKButtonPress()
    {
        Time.timeScale = 1;

        iTween.MoveTo(TopTransitionPanel, iTween.Hash("y", 0, "delay", 0.15f, "time", 0.25f, "easetype", "easeOutSine"));
        iTween.MoveTo(BottomTransitionPanel, iTween.Hash("y", 0, "delay", 0.15f, "time", 0.25f, "easetype", "easeOutSine"));
        iTween.ScaleTo(QuitDialog, iTween.Hash("scale", new Vector3(1, 0.001f, 1), "time", 0.15f, "easetype", "easeInBack"));
        Invoke("QuitGame", 0.25f);

    }

    /// <summary>
    /// Hides the banner if FirstScriptObject is present, then loads MainScene by name with
    /// Application.LoadLevel.
    /// </summary>
    void QuitGame()
    {
        if (GameObject.Find("FirstScriptObject"))
        {
            GameObject.Find("FirstScriptObject").GetComponent<FirstSceneScript>().HideAdmobBanner();
        }

        Application.LoadLevel("MainScene");
    }

    /// <summary>
    /// Cancel on the quit dialog closes it the same way resume closes the pause dialog, returning
    /// straight to play.
    /// </summary>
    void CancelButtonPress()
    {
        ResumeButtonPress();
    }

    /// <summary>
    /// Undoes PauseButtonPress: it resumes this object's AudioSource and restores time, then hides
    /// both the pause and quit dialogs, since either may be open.
    /// </summary>
    void ResumeButtonPress()
    {
        GetComponent<AudioSource>().UnPause();

        Time.timeScale = 1;

        PauseButton.SetActive(true);
        PauseDialog.SetActive(false);
        PauseSprite.SetActive(false);

        QuitDialog.SetActive(false);


    }

    /// <summary>
    /// Swaps the pause dialog for the quit confirmation. Time stays frozen, so OKButtonPress or
    /// CancelButtonPress must restore it.
    /// </summary>
    void GoToMainMenuPress()
    {
        PauseDialog.SetActive(false);
        QuitDialog.SetActive(true);
    }

    /// <summary>
    /// Freezes play by setting Time.timeScale to 0, which halts the Invoke chain and tweens running
    /// on scaled time, and pauses only this object's AudioSource. It activates the mute icon that
    /// matches the current volume without deactivating the other one.
    /// </summary>
    void PauseButtonPress()
    {
        GetComponent<AudioSource>().Pause();

        PauseButton.SetActive(false);
        PauseSprite.SetActive(true);

        PauseDialog.SetActive(true);

        Time.timeScale = 0;

        if (AudioListener.volume == 1)
        {
            MuteOnButton.SetActive(true);
        }
        else
        {
            MuteOffButton.SetActive(true);
        }
    }

    /// <summary>
    /// Both mute handlers swap the icons and set the global AudioListener.volume, which Start and
    /// PauseButtonPress later test against exactly 1.
    /// </summary>
    void MuteOFFPress()
    {
        MuteOnButton.SetActive(true);
        MuteOffButton.SetActive(false);
        AudioListener.volume = 1;
    }

    void MuteONPress()
    {
        MuteOnButton.SetActive(false);
        MuteOffButton.SetActive(true);
        AudioListener.volume = 0;
    }

    /// <summary>
    /// Closes the summary and returns to the menu. Unlike OKButtonPress, it leaves timeScale alone,
    /// since reaching the summary does not pause the game.
    /// </summary>
    void WonButtonPress()
    {
        iTween.ScaleTo(SummaryPanel, iTween.Hash("scale", new Vector3(1, 0.001f, 1), "time", 0.15f, "easetype", "easeInBack"));
        iTween.MoveTo(TopTransitionPanel, iTween.Hash("y", 0, "delay", 0.15f, "time", 0.25f, "easetype", "easeOutSine"));
        iTween.MoveTo(BottomTransitionPanel, iTween.Hash("y", 0, "delay", 0.15f, "time", 0.25f, "easetype", "easeOutSine"));
        Invoke("QuitGame", 0.25f);
    }
}
