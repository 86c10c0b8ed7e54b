// The start of the game: it plays Unity's part. It builds the scenes that the scripts look up, runs
// the frames, turns typed commands into touches, the back key and button presses, and prints the screen.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Keeps the current scene's objects in static fields so that Command, Show and Click can reach
/// them between frames; BuildScene refills these fields each time a scene is loaded.
/// </summary>
public static class Program
{
    /// <summary>
    /// The name last passed to BuildScene, including scenes that build no objects.
    /// </summary>
    public static string scene;
    /// <summary>
    /// The GameCtrl object of MainScene, or null in any other scene; Click and Show both check it
    /// before using components.
    /// </summary>
    public static GameObject main;
    /// <summary>
    /// Every panel made by MakePanel; Show lists the ones that are active in the hierarchy, so a
    /// panel under a hidden parent is not listed.
    /// </summary>
    private static readonly List<GameObject> panels = new List<GameObject>();
    private static readonly List<Text> texts = new List<Text>();

    /// <summary>
    /// Runs one command per input line until input ends. A failing command only prints its error,
    /// and the loop goes on; InnerException is unwrapped because Click's reflected Invoke wraps the
    /// real exception.
    /// </summary>
    public static void Main()
    {
        Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                Command(line);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine((e.InnerException ?? e).ToString());
            }
        }
    }

    /// <summary>What the intro scene does before the game: sign in, then MainScene.</summary>
    public static void Start()
    {
        // Engine.Frame calls this hook when a scene load is pending, so it has to be set before
        // the first frame.
        Engine.BuildScene = BuildScene;
        GooglePlayCtrl.active();
        GooglePlayCtrl.loginGoogle();
        SceneManager.LoadScene("MainScene");
        // This first frame carries out any scene load asked for above, before the first command is
        // read.
        Engine.Frame();
    }

    public static void Command(string line)
    {
        // Repeated spaces are ignored, and a blank line does nothing.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        // Every word after the command becomes an int, and any word that is not a number becomes
        // 0. For example, "click Foo 3 5" gives {0, 3, 5}, where the 0 comes from "Foo".
        int[] numbers = words.Skip(1).Select(w => int.TryParse(w, out int n) ? n : 0).ToArray();
        switch (words[0])
        {
            case "show":
                Show();
                break;
            case "drag":
                // "drag r1 c1 r2 c2" uses two board cells, indexed as Show prints them, and sends
                // Began, Moved and Ended in three separate frames, so each Update sees one phase.
                // If numbers are missing, the index throws, and Main catches it.
                Vector2 from = BoardCtrl.board[numbers[0], numbers[1]].transform.position;
                Vector2 to = BoardCtrl.board[numbers[2], numbers[3]].transform.position;
                Engine.Frame(new[] { new Touch { position = from, phase = TouchPhase.Began } });
                Engine.Frame(new[] { new Touch { position = to, phase = TouchPhase.Moved } });
                Engine.Frame(new[] { new Touch { position = to, phase = TouchPhase.Ended } });
                break;
            case "click":
                // Drops the 0 parsed from the method name, so "click Foo 3 5" calls Foo(3, 5). The
                // count and types of the arguments must match the method's parameters.
                Click(words[1], numbers.Skip(1).Cast<object>().ToArray());
                Engine.Frame();
                break;
            case "key":
                // Only "escape" maps to a key; any other name gives a frame with no key.
                Engine.Frame(null, words[1] == "escape" ? KeyCode.Escape : null);
                break;
            case "wait":
                // Turns seconds into frames of 0.1 s each: "wait 1.5" runs 15 frames and advances
                // Time.time by 1.5.
                for (int i = (int)Math.Round(float.Parse(words[1]) / Engine.FrameTime); i > 0; i--)
                    Engine.Frame();
                break;
            case "scene":
                SceneManager.LoadScene(words[1]);
                Engine.Frame();
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
    }

    /// <summary>A button wired to a public method of MainScene's scripts, or a static one of GooglePlayCtrl.</summary>
    private static void Click(string method, object[] arguments)
    {
        // The first type in this order that declares a public method with the name wins.
        // DeclaredOnly keeps inherited members, such as MonoBehaviour's, from counting as buttons.
        // Instance methods need MainScene's object, while static ones work in any scene.
        Type[] scripts = { typeof(GameCtrl), typeof(BoardCtrl), typeof(AdmobRewardAd), typeof(AdmobEntireAd), typeof(GooglePlayCtrl), typeof(SoundCtrl) };
        foreach (Type type in scripts)
        {
            MethodInfo info = type.GetMethod(method, BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly);
            if (info == null || (!info.IsStatic && main == null)) continue;
            // An overloaded name makes GetMethod throw AmbiguousMatchException, and Main reports
            // it.
            info.Invoke(info.IsStatic ? null : main.GetComponent(type), arguments);
            return;
        }
        Console.WriteLine("no button for " + method);
    }

    public static void Show()
    {
        Console.WriteLine("scene " + scene);
        if (main == null) return;
        foreach (Text text in texts.Where(t => t.gameObject.activeInHierarchy))
            Console.WriteLine(text.gameObject.name + ": " + text.text);
        // The grid is printed as side by side, using dimension 0 for both. With side 3, the header
        // is four spaces followed by "  0  1  2". An empty letter shows as a blank cell.
        int side = BoardCtrl.board.GetLength(0);
        Console.WriteLine("    " + string.Concat(Enumerable.Range(0, side).Select(c => c.ToString().PadLeft(3))));
        for (int r = 0; r < side; r++)
            Console.WriteLine(r.ToString().PadLeft(4) + string.Concat(Enumerable.Range(0, side).Select(c => BoardCtrl.board[r, c].GetComponent<LetterCtrl>().letter.PadLeft(3))));
        Console.WriteLine("shown: " + string.Join(", ", panels.Where(p => p.activeInHierarchy).Select(p => p.name)));
        // The sprite names printed here are those given by Art, such as imagePause or imageStart.
        Console.WriteLine("BtnPause: " + GameObject.Find("BtnPause").GetComponent<Image>().sprite.name);
        Console.WriteLine("BtnLetter: " + GameObject.Find("BtnLetter").GetComponent<Image>().sprite.name);
        // Prints nothing after the colon when no clip has been played, or when Resources found no
        // file. Otherwise it prints the last clip, even if that clip was played in an earlier
        // frame.
        Console.WriteLine("sound: " + main.GetComponent<AudioSource>().played?.name);
        List<GameObject> animated = new List<GameObject> { GameObject.Find("SelectingChar").transform.Find("Text").gameObject };
        animated.AddRange(BoardCtrl.board.Cast<GameObject>());
        // Animation keeps the last clip it played, so a cell stays listed until something else is
        // played on it. Objects without a LetterCtrl, such as the SelectingChar text, get the (-1,
        // -1) marker and are named instead of placed.
        foreach (GameObject o in animated.Where(o => o.GetComponent<Animation>().played != null))
        {
            Vector2 pos = o.GetComponent<LetterCtrl>()?.pos ?? new Vector2(-1, -1);
            Console.WriteLine("animation: " + o.GetComponent<Animation>().played + (pos.x < 0 ? " on " + o.name : " on board " + pos.x + " " + pos.y));
        }
    }

    private static GameObject Make(string name, GameObject parent = null)
    {
        GameObject o = new GameObject(name);
        // The parent setter also adds the object to the parent's children, which Transform.Find
        // and activeInHierarchy rely on.
        if (parent != null) o.transform.parent = parent.transform;
        return o;
    }

    private static Text MakeText(string name, GameObject parent = null)
    {
        Text text = Make(name, parent).AddComponent<Text>();
        texts.Add(text);
        return text;
    }

    private static GameObject MakePanel(string name, GameObject parent = null)
    {
        GameObject panel = Make(name, parent);
        panels.Add(panel);
        return panel;
    }

    /// <summary>
    /// A sprite carries only a name, which is all that Show prints.
    /// </summary>
    private static Sprite Art(string name) => new Sprite { name = name };

    /// <summary>
    /// Sets a private serialized field the way Unity's inspector would. A wrong field name gives a
    /// null FieldInfo and a NullReferenceException.
    /// </summary>
    private static void Inspect(Component component, string field, object value) =>
        component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, value);

    /// <summary>MainScene as the scripts expect it; any other scene is empty.</summary>
    public static void BuildScene(string name)
    {
        scene = name;
        main = null;
        panels.Clear();
        texts.Clear();
        if (name != "MainScene") return;
        main = new GameObject("GameCtrl");
        // AddComponent runs Awake at once, so components wake in this order; Start comes later, in
        // the same order, through StartPending.
        GameCtrl game = main.AddComponent<GameCtrl>();
        BoardCtrl board = main.AddComponent<BoardCtrl>();
        Component[] ads = { main.AddComponent<AdmobRewardAd>(), main.AddComponent<AdmobEntireAd>() };
        main.AddComponent<GooglePlayCtrl>();
        main.AddComponent<SoundCtrl>();
        main.AddComponent<AudioSource>();
        foreach (Component ad in ads)
            Inspect(ad, "isTest", Environment.GetEnvironmentVariable("AD_TEST") != "0");

        MakeText("TxtLevel");
        MakeText("TxtCount");
        MakeText("TxtTimer").text = "00:00";
        MakeText("HintCount");
        Make("BtnLetter").AddComponent<Image>();
        game.imagePause = Art("imagePause");
        game.imageStart = Art("imageStart");
        Make("BtnPause").AddComponent<Image>().sprite = game.imagePause;
        board.imageSmallLetter = Art("imageSmallLetter");
        board.imageBigLetter = Art("imageBigLetter");
        board.wordText = MakeText("WordText");

        game.selectingChar = Make("SelectingChar");
        // Show reaches this child through SelectingChar's transform.Find("Text").
        MakeText("Text", game.selectingChar).gameObject.AddComponent<Animation>();
        game.nextLevel = MakePanel("nextLevel");
        game.timer = MakeText("timer", game.nextLevel).gameObject;
        game.bestTimer = MakeText("bestTimer", game.nextLevel).gameObject;
        // Made as a child of nextLevel, so it counts as hidden whenever nextLevel is inactive.
        game.newImage = MakePanel("newImage", game.nextLevel);
        game.pauseScreen = MakePanel("pauseScreen");
        game.guide = MakePanel("guide");
        game.moreHintPopup = MakePanel("moreHintPopup");
        game.messagePopup = MakePanel("messagePopup");
        game.messageText = MakeText("messageText", game.messagePopup);
        game.selectLevelPopup = MakePanel("selectLevelPopup");

        // A prefab is outside Engine.objects, so Find, Update and Raycast never see it. Its clones
        // get their own copies of these four components.
        board.letter = Engine.Prefab("Letter");
        board.letter.AddComponent<SpriteRenderer>();
        board.letter.AddComponent<BoxCollider2D>();
        board.letter.AddComponent<LetterCtrl>();
        board.letter.AddComponent<Animation>();
        game.lineRenderer = Engine.Prefab("Line").AddComponent<LineRenderer>();
    }
}
