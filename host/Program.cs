// The host: does Unity's part for this build and no more. It builds the three scenes in code, loads
// the first one, runs the frames and reads typed commands, one a line:
//   press HANDLER   a tap on the button that sends that handler
//   key Escape      the back key, down for one frame
//   wait SECONDS    runs that much game time
//   show OBJECT     prints the object's state
// Application.Quit and the end of input end the program.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Start();
        string line;
        while (!PlayerLoop.quit && (line = Console.ReadLine()) != null) Execute(line);
    }

    public static void Start()
    {
        PlayerLoop.Reset();
        PlayerLoop.RegisterScene("FirstScene", () => new GameObject("FirstScriptObject").AddComponent<FirstSceneScript>());
        PlayerLoop.RegisterScene("MainScene", BuildMainScene);
        PlayerLoop.RegisterScene("GameScene", BuildGameScene);
        Application.LoadLevel("FirstScene");
        // The first scene's Start loads the menu, whose own Start runs on the next frame.
        PlayerLoop.RunFrame();
        PlayerLoop.RunFrame();
    }

    public static void Execute(string line)
    {
        string[] words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        if (words.Length == 0) return;
        string argument = words.Length == 2 ? words[1] : "";

        if (words[0] == "press") Press(argument);
        else if (words[0] == "key" && Enum.TryParse(argument, out KeyCode key))
        {
            Input.keysDown.Add(key);
            PlayerLoop.RunFrame();
        }
        else if (words[0] == "wait" && float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
        {
            for (int frame = 0; frame < seconds * 60 && !PlayerLoop.quit; frame++) PlayerLoop.RunFrame();
        }
        else if (words[0] == "show") Show(argument);
        else Console.WriteLine("commands: press HANDLER, key Escape, wait SECONDS, show OBJECT");
    }

    // A tap reaches a button only while it is shown, and sends its handler's name to its target.
    static void Press(string handler)
    {
        tk2dButton button = UnityEngine.Object.FindObjectsOfType<tk2dButton>().FirstOrDefault(b => b.messageName == handler && b.enabled);
        button?.targetObject.SendMessage(handler);
    }

    static void Show(string name)
    {
        GameObject shown = Named(name);
        if (shown == null)
        {
            Console.WriteLine("no object " + name);
            return;
        }
        string line = $"{name} active={shown.activeSelf} position={shown.transform.position} scale={shown.transform.localScale}";
        if (shown.GetComponent<tk2dTextMesh>() is tk2dTextMesh mesh) line += $" text=\"{mesh.text.Replace('\n', ' ')}\"";
        if (shown.GetComponent<tk2dSpriteAnimator>() is tk2dSpriteAnimator animator) line += " clip=" + animator.clip;
        if (shown.GetComponent<tk2dSprite>() is tk2dSprite sprite) line += " FlipX=" + sprite.FlipX;
        Console.WriteLine(line);
    }

    static GameObject Named(string name) => PlayerLoop.Objects.LastOrDefault(o => o.name == name);

    static GameObject Build(string name, params Type[] components)
    {
        GameObject built = new GameObject(name);
        foreach (Type type in components) built.AddComponent(type);
        return built;
    }

    /// <summary>
    /// Makes a scene's script object and its buttons. Each button sends its handler to the script, or
    /// to itself where it carries the handler; one on a panel is the panel's child, so it can be
    /// tapped only while the panel is shown.
    /// </summary>
    static T Script<T>(string name, params (string button, string handler, string panel)[] buttons) where T : MonoBehaviour
    {
        GameObject script = Build(name, typeof(AudioSource));
        foreach ((string button, string handler, string panel) in buttons)
        {
            GameObject built = Build(button, typeof(tk2dButton), typeof(tk2dSprite));
            built.GetComponent<tk2dButton>().targetObject = handler == "WheelButtonPress" ? built : script;
            built.GetComponent<tk2dButton>().messageName = handler;
            if (panel != null) built.transform.parent = (Named(panel) ?? Build(panel)).transform;
        }
        return script.AddComponent<T>();
    }

    /// <summary>
    /// Fills each serialized or public object field of a script, as Unity does from the scene file,
    /// with the object named after the field, made here where the scene has none yet.
    /// </summary>
    static void Fill(MonoBehaviour script)
    {
        foreach (FieldInfo field in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
        {
            if (!field.IsPublic && !field.IsDefined(typeof(SerializeField))) continue;
            if (field.FieldType == typeof(AudioClip)) field.SetValue(script, new AudioClip());
            if (field.FieldType != typeof(GameObject) && !field.FieldType.IsSubclassOf(typeof(Component))) continue;

            GameObject named = Named(field.Name) ?? Build(field.Name);
            field.SetValue(script, field.FieldType == typeof(GameObject) ? named : named.GetComponent(field.FieldType) ?? named.AddComponent(field.FieldType));
        }
    }

    // The objects that the scripts switch on start off.
    static void StartInactive(params string[] names)
    {
        foreach (string name in names) Named(name).SetActive(false);
    }

    static void BuildMainScene()
    {
        MainSceneScript menu = Script<MainSceneScript>("MainScript",
            ("PlayButton", "PlayButtonPress", null), ("HelpButon", "HelpButtonPress", null), ("MoreButon", "MoreButtonPress", null),
            ("AddPlayerButton", "AddPlayerButtonPress", null), ("RemovePlayerButton", "RemovePlayerButtonPress", null),
            ("RateMeButton", "RateMeButtonPress", null), ("MuteOnButton", "MuteONPress", null), ("MuteOffButton", "MuteOFFPress", null),
            ("StandartButton", "StandartGameButtonPress", "StandartPanel"), ("QuickButton", "QuickGameButtonPress", "QuickPanel"),
            ("CloseHelpButton", "CloseHelpButtonPress", "HelpPanel"),
            ("CancelRateMeButton", "CancelRateMePress", "RateMeDialog"), ("OkRateMeButton", "OkRateMePress", "RateMeDialog"),
            ("CancelButton", "CancelButtonPress", "QuitDialog"), ("OKButton", "OKButtonPress", "QuitDialog"));
        Build("PlayersLabel", typeof(tk2dTextMesh));
        Fill(menu);
        StartInactive("StandartPanel", "QuickPanel", "RateMeDialog", "QuitDialog", "CoverSprite");
    }

    static void BuildGameScene()
    {
        GameSceneScript match = Script<GameSceneScript>("GameScript",
            ("PauseButton", "PauseButtonPress", null), ("MuteOnButton", "MuteONPress", null), ("MuteOffButton", "MuteOFFPress", null),
            ("ResumeButton", "ResumeButtonPress", "PauseDialog"), ("QuitButton", "GoToMainMenuPress", "PauseDialog"),
            ("CancelButton", "CancelButtonPress", "QuitDialog"), ("OKButton", "OKButtonPress", "QuitDialog"),
            ("WonButton", "WonButtonPress", "SummaryPanel"), ("TheWeel", "WheelButtonPress", null));
        Fill(Named("TheWeel").AddComponent<Wheel>());

        foreach (string colour in new[] { "Red", "Blue", "Yellow", "Green" })
        {
            GameObject piece = Build(colour + "Player", typeof(Player), typeof(tk2dSprite), typeof(tk2dSpriteAnimator));
            piece.transform.position = Tile(1);
            piece.GetComponent<Player>().PlayerBadgeLabel = Build(colour + "PlayerTileCounterLabel", typeof(tk2dTextMesh)).GetComponent<tk2dTextMesh>();
            Build(colour + "PlayerBadge", typeof(tk2dSpriteAnimator));
        }
        Build("TurnSprite", typeof(tk2dSprite), typeof(tk2dSpriteAnimator));
        Build("Bucket", typeof(tk2dSpriteAnimator));
        Build("SummarySprite", typeof(tk2dSpriteAnimator));
        // Above the board, where the intro moves it down from.
        Build("MainCamera").transform.position = new Vector3(0, 12, -10);
        Build("TurnPanel").transform.localScale = new Vector2(0.001f, 0.001f);
        Build("WarningPanel").transform.localScale = new Vector2(0.001f, 0.001f);

        for (int row = 1; row <= 10; row++) Path("Row_" + row, Enumerable.Range(row * 10 - 9, 10).Select(Tile).ToArray());
        foreach (string array in new[] { "snakesArray", "laddersArray" })
        {
            string prefix = array == "snakesArray" ? "Snake_" : "Ladder_";
            foreach (Vector3 entry in (Vector3[])typeof(GameSceneScript).GetField(array, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(match))
                Path(prefix + (int)entry.x, Tile((int)entry.x), Tile((int)entry.y));
        }

        Fill(match);
        StartInactive("PauseDialog", "PauseSprite", "QuitDialog", "CoverSprite", "SummaryPanel", "TheWeel");
    }

    static void Path(string name, params Vector3[] nodes)
    {
        iTweenPath path = Build(name, typeof(iTweenPath)).GetComponent<iTweenPath>();
        path.pathName = name;
        path.nodes = nodes;
    }

    /// <summary>
    /// Tile 1 to 100 of the 10 x 10 board. Rows run in turn left and right, 1.2 apart, and the lower
    /// half lies below y = 0, where the camera stops.
    /// </summary>
    static Vector3 Tile(int tile)
    {
        int row = (tile - 1) / 10, slot = (tile - 1) % 10;
        return new Vector3(row % 2 == 0 ? slot - 4.5f : 4.5f - slot, row * 1.2f - 5.4f, 0);
    }
}
