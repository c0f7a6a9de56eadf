// The start: plays the engine's part for the game's scripts. It builds scene 0 and each level in code, runs
// frames, and turns commands typed one a line into mouse, key and UI input.
using System;
using System.Globalization;
using System.Reflection;
using Dorrotix;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        bool quit = false;
        Application.quitting += () => quit = true;
        Scenes.Boot();
        for (string line; !quit && (line = Console.ReadLine()) != null;)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            switch (words.Length == 0 ? "" : words[0])
            {
                case "press":
                    GameObject.Find(words[1]).GetComponent<Button>().onClick.Invoke();
                    Engine.Frame();
                    break;
                case "drag":
                    Scenes.Drag(new Vector3(Number(words[1]), Number(words[2])), new Vector3(Number(words[3]), Number(words[4])));
                    break;
                case "key":
                    Input.PressKey(Enum.Parse<KeyCode>(words[1]));
                    Engine.Frame();
                    break;
                case "send":
                    GameObject.Find(words[1]).SendMessage(words[2], words.Length > 3 ? words[3] : "");
                    Engine.Frame();
                    break;
                case "wait":
                    Engine.Run(Number(words[1]));
                    break;
                default:
                    Console.WriteLine("commands: press NAME | drag X1 Y1 X2 Y2 | key Escape | send OBJECT METHOD [ARG] | wait SECONDS");
                    break;
            }
        }
    }

    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);
}

/// <summary>
/// Builds the scenes as the engine's loader would: an object stays inactive until its serialized fields are set.
/// Scene 0 holds the UI, kept across loads, and the Loader; every other scene is a level.
/// </summary>
public static class Scenes
{
    public static readonly LevelsDATA levels = ScriptableObject.CreateInstance<LevelsDATA>();
    static Text stageText;
    static Animator fade;
    static GameObject winScreen;

    public static void Boot()
    {
        levels.levelAmount = 2;
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            if (scene.buildIndex == 0)
            {
                BuildStart();
            }
            else
            {
                BuildLevel(scene.buildIndex);
            }
        };
        SceneManager.LoadScene(0);
        Engine.Run(0.1f);
    }

    /// <summary>
    /// Holds the mouse button down from one screen point to another over 30 frames, then lets go.
    /// </summary>
    public static void Drag(Vector3 from, Vector3 to)
    {
        for (int i = 0; i <= 30; i++)
        {
            Input.SetMouse(Vector3.Lerp(from, to, i / 30f), true);
            Engine.Frame();
        }
        Input.SetMouse(to, false);
        Engine.Frame();
    }

    static void BuildStart()
    {
        GameObject root = new GameObject("Game");
        root.SetActive(false);
        root.AddComponent<DontDestroyOnLoad>();
        root.AddComponent<UICommunicator>();
        GameObject eye = Child(root, "Main Camera", 0f, 0f);
        eye.tag = "MainCamera";
        eye.transform.position = new Vector3(0f, 0f, -10f);
        eye.AddComponent<Camera>();

        GameObject sound = Child(root, "SoundManager", 0f, 0f);
        AudioSource music = Child(sound, "Music", 0f, 0f).AddComponent<AudioSource>();
        music.clip = new AudioClip { name = "music" };
        Set(sound.AddComponent<SoundManager>(), "sfxSource", Child(sound, "Sfx", 0f, 0f).AddComponent<AudioSource>(), "bgSource", music,
            "winSound", new AudioClip { name = "win" }, "loseSound", new AudioClip { name = "lose" },
            "cutSound", new AudioClip { name = "cut" }, "hitSound", new AudioClip { name = "hit" });

        GameObject cutters = Child(root, "goCutter", 0f, 0f);
        GameObject cutter = Child(cutters, "cutter", 0f, 0f);
        cutter.SetActive(false);
        Rigidbody2D cutterBody = cutter.AddComponent<Rigidbody2D>();
        cutterBody.isKinematic = true;
        BoxCollider2D blade = cutter.AddComponent<BoxCollider2D>();
        blade.isTrigger = true;
        blade.size = new Vector2(0.5f, 0.5f);
        cutter.AddComponent<Cutter>();
        Set(cutters.AddComponent<CutterController>(), "cutterRB", cutterBody);

        GameObject panel = Child(root, "StartPanel", 0f, 0f);
        StartPanel startPanel = panel.AddComponent<StartPanel>();
        startPanel.imgBg = Child(panel, "imgBg", 0f, 0f).AddComponent<Image>();
        startPanel.imgLogo = Child(panel, "imgLogo", 0f, 0f).AddComponent<Image>();
        startPanel.goCutter = cutters;
        Button(panel, "btnStart", null);

        GameObject audio = Button(root, "BtnAudio", null);
        Child(audio, "imgPlay", 0f, 0f).AddComponent<Image>();
        Child(audio, "imgStop", 0f, 0f).AddComponent<Image>();
        audio.AddComponent<BtnAudio>();

        winScreen = Child(root, "winScreen", 0f, 0f);
        winScreen.SetActive(false);
        GameOverPanel gameOver = winScreen.AddComponent<GameOverPanel>();
        gameOver.goBtnMore = Button(winScreen, "btnMore", gameOver.OnClickMore);
        Button(winScreen, "btnNext", () => GameManager.Instance.NextLevel());
        stageText = Child(root, "stageText", 0f, 0f).AddComponent<Text>();
        fade = Child(root, "fade", 0f, 0f).AddComponent<Animator>();
        root.SetActive(true);

        GameObject loader = new GameObject("Loader");
        loader.SetActive(false);
        Set(loader.AddComponent<Loader>(), "levelsDATA", levels);
        loader.SetActive(true);
    }

    /// <summary>
    /// A rope from a Node to the Player, who drops onto the Floor and runs right into the Door.
    /// </summary>
    static void BuildLevel(int index)
    {
        Debug.Log("Level " + index + " loaded");
        GameObject level = new GameObject("Level " + index);
        level.SetActive(false);
        Set(level.AddComponent<GameManager>(), "stageText", stageText, "fadeAnim", fade, "levelsDATA", levels, "winScreen", winScreen,
            "winEffect", Child(level, "winEffect", 0f, 0f).AddComponent<ParticleSystem>());

        GameObject prefabs = Child(level, "Prefabs", 0f, 0f);
        prefabs.SetActive(false);
        GameObject link = Body(prefabs, "Link", "Chain", 0f, 0f, 0.2f, false);
        link.AddComponent<HingeJoint2D>();
        GameObject drawn = Child(prefabs, "RopeRenderer", 0f, 0f);
        RopeRenderer ropeRenderer = Set(drawn.AddComponent<RopeRenderer>(), "lineRenderer", drawn.AddComponent<LineRenderer>());

        GameObject node = Body(level, "Node", "Node", 0f, 4f, 0.2f, true);
        GameObject player = Body(level, "Player", "Player", 0f, 1f, 1f, false);
        player.AddComponent<Animator>();
        player.AddComponent<PlayerController>();
        Body(level, "Floor", "Floor", 0f, -3.5f, 1f, true).GetComponent<BoxCollider2D>().size = new Vector2(20f, 1f);
        GameObject door = Body(level, "Door", "Untagged", 4f, -2.5f, 1f, true);
        door.GetComponent<BoxCollider2D>().isTrigger = true;
        door.AddComponent<Animator>();
        door.AddComponent<Door>();

        RopeManager ropes = Child(level, "RopeManager", 0f, 0f).AddComponent<RopeManager>();
        ropes.ropeChainPrefab = link;
        ropes.ropeRendererPrefab = ropeRenderer;
        Set(ropes, "ropes", new[] { new RopeManager.RopePreset { pointA = node.transform, pointB = player.transform } });
        level.SetActive(true);
    }

    public static GameObject Child(GameObject parent, string name, float x, float y)
    {
        var child = new GameObject(name);
        child.transform.parent = parent == null ? null : parent.transform;
        child.transform.position = new Vector3(x, y);
        return child;
    }

    /// <summary>
    /// A tagged object with a square box of the given size and a body.
    /// </summary>
    public static GameObject Body(GameObject parent, string name, string tag, float x, float y, float size, bool kinematic)
    {
        GameObject body = Child(parent, name, x, y);
        body.tag = tag;
        body.AddComponent<Rigidbody2D>().isKinematic = kinematic;
        body.AddComponent<BoxCollider2D>().size = new Vector2(size, size);
        return body;
    }

    static GameObject Button(GameObject parent, string name, UnityAction click)
    {
        GameObject button = Child(parent, name, 0f, 0f);
        button.AddComponent<Image>();
        Button clickable = button.AddComponent<Button>();
        if (click != null)
        {
            clickable.onClick.AddListener(click);
        }
        return button;
    }

    /// <summary>
    /// Sets fields by name, private ones too, as the engine's loader sets serialized fields.
    /// </summary>
    public static T Set<T>(T target, params object[] namesAndValues)
    {
        for (int i = 0; i < namesAndValues.Length; i += 2)
        {
            FieldInfo field = null;
            for (Type type = target.GetType(); field == null; type = type.BaseType)
            {
                field = type.GetField((string)namesAndValues[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            field.SetValue(target, namesAndValues[i + 1]);
        }
        return target;
    }
}
