/*
 * Drives the game through its scenes as a player would, checking what each step leaves in the
 * scene, the saved prefs and the console log. Each test starts with World.Fresh, which resets
 * Engine, deletes PlayerPrefs and returns a StringWriter that now receives all Console output.
 * Scenes.Boot or World.Start then brings up the menu or the level, World.Press clicks a button and
 * runs a frame, and Engine.Run or Engine.Frame advance time. World.Count matches whole log lines,
 * and World.InOrder needs its lines in sequence but lets others fall between them.
 */
using System;
using Dorrotix;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The jobs, through the example's scenes as the program joins them.
/// </summary>
public class JobTests
{
    [Fact]
    public void BootLoadsTheSavedLevelAndFallsBackToOnePastTheLast()
    {
        // With no saved prefs after Fresh, Boot lands on build index 1.
        World.Fresh();
        Scenes.Boot();
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);

        // A saved LastLevel of 2 is loaded as it stands, and Engine.Reset before each Boot starts
        // from an empty engine without touching the prefs.
        Scenes.levels.LastLevel = 2;
        Engine.Reset();
        Scenes.Boot();
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);

        // LastLevel 3 falls back to index 1, yet the saved value is left at 3 rather than
        // rewritten.
        Scenes.levels.LastLevel = 3;
        Engine.Reset();
        Scenes.Boot();
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(3, PlayerPrefs.GetInt("LastLevel", 0));
    }

    [Fact]
    public void StartPanelShowsVersionTwoArtAndItsButtonLoadsTheLevel()
    {
        // Keeping the log lets the final check see the advertising and fade calls that led to the
        // load.
        var log = World.Fresh();
        Scenes.Boot();
        StartPanel panel = GameObject.Find("StartPanel").GetComponent<StartPanel>();
        Button start = GameObject.Find("btnStart").GetComponent<Button>();
        // Background, logo width, button sprites and button height all come from the version-two
        // art, and the cutter stays hidden until Start is pressed.
        Assert.Equal("bj2", panel.imgBg.sprite.name);
        Assert.Equal(600f, panel.imgLogo.rectTransform.sizeDelta.x);
        Assert.Equal("ksShow2", start.GetComponent<Image>().sprite.name);
        Assert.Equal("ksPress2", start.spriteState.pressedSprite.name);
        Assert.Equal(130f, start.transform.localPosition.y);
        Assert.False(panel.goCutter.activeSelf);

        // The menu's GameManager is held so the test can prove that a new level brought a new
        // instance.
        GameManager menuLevel = GameManager.Instance;
        // Straight after the click and one frame, the panel is hidden and the cutter is shown,
        // before any load has happened.
        World.Press("btnStart");
        Assert.False(panel.gameObject.activeSelf);
        Assert.True(panel.goCutter.activeSelf);
        // One second of play covers the fade out, the load and the fade in.
        Engine.Run(1f);
        Assert.NotSame(menuLevel, GameManager.Instance);
        Assert.Equal("关卡 1", GameObject.Find("stageText").GetComponent<Text>().text);
        World.InOrder(log, "Activity: DisplayAD 1", "Activity: CloseAD2 25", "Activity: DisplayAD2 21",
            "fade: trigger FadeOut", "fade: trigger FadeIn", "Level 1 loaded");
    }

    /// <summary>
    /// GameObject.Find returns only active objects, so a null result means that icon is hidden.
    /// </summary>
    [Fact]
    public void SoundButtonStopsAndRestartsTheMusicAndSilencesEffects()
    {
        var log = World.Fresh();
        Scenes.Boot();
        AudioSource music = GameObject.Find("Music").GetComponent<AudioSource>();
        Assert.True(music.isPlaying);

        // While the sound is off, the four effect calls below must reach no PlayOneShot at all.
        World.Press("BtnAudio");
        Assert.False(music.isPlaying);
        Assert.Null(GameObject.Find("imgPlay"));
        Assert.NotNull(GameObject.Find("imgStop"));
        SoundManager.Instance.Win();
        SoundManager.Instance.Lose();
        SoundManager.Instance.Cut();
        SoundManager.Instance.Hit();
        Assert.DoesNotContain("PlayOneShot", log.ToString());

        // Turning the sound back on restarts the music, and one Cut call then logs exactly one cut
        // effect.
        World.Press("BtnAudio");
        Assert.True(music.isPlaying);
        Assert.Null(GameObject.Find("imgStop"));
        SoundManager.Instance.Cut();
        Assert.Equal(1, World.Count(log, "Sfx: PlayOneShot cut"));
    }

    [Fact]
    public void RopeHangsThePlayerOnLinksDrawnAsASmoothedLine()
    {
        World.Fresh();
        Scenes.Boot();
        Engine.Run(1f);
        // After a second of settling the player hangs at height 1, three below the node at 4.
        Assert.Equal(1f, GameObject.Find("Player").transform.position.y, 3);
        LineRenderer line = GameObject.Find("Rope 1").GetComponentInChildren<LineRenderer>();
        // Node, four links one apart and the player: five pieces of 0.15 between each pair of links.
        Assert.Equal(21, line.positionCount);
        // The smoothed line starts at the node's height 4, passes 2.5 at its middle point 10 and
        // ends at the player's height 1 at point 20.
        Assert.Equal(4f, line.GetPosition(0).y, 3);
        Assert.Equal(2.5f, line.GetPosition(10).y, 3);
        Assert.Equal(1f, line.GetPosition(20).y, 3);
    }

    [Fact]
    public void DragCutsTheRopeInTwoAndDropsThePlayer()
    {
        var log = World.Fresh();
        World.Start();
        // The drag crosses between the second and third links, so the rope is swapped for a left
        // and a right half.
        World.CutRope();
        Assert.Contains("Sfx: PlayOneShot cut", log.ToString());
        Assert.Null(GameObject.Find("Rope 1"));
        Assert.NotNull(GameObject.Find("Rope 1 Cut Left"));
        Assert.NotNull(GameObject.Find("Rope 1 Cut Right"));
        // The player falls below 0.9 but stays hinged to a body, the half it still hangs from.
        Assert.True(GameObject.Find("Player").transform.position.y < 0.9f);
        Assert.True(GameObject.Find("Player").GetComponent<HingeJoint2D>().connectedBody);
    }

    [Fact]
    public void CutWaitsOutItsGraceTriggersItsEndsAndAFreeHalfFadesAway()
    {
        World.Fresh();
        Scenes.Boot();
        // The weight starts at x 2, and MoveLoop is given its single point at x 8 before it wakes,
        // so the weight only moves once the rope lets go.
        GameObject weight = Scenes.Body(null, "Weight", "Untagged", 2f, 1f, 0.5f, false);
        World.Add<MoveLoop>(weight, "points", new[] { Scenes.Child(null, "Goal", 8f, 1f).transform });
        Rope rope = new GameObject("Free").AddComponent<Rope>();
        rope.Generate(GameObject.Find("Node").transform, weight.transform);
        Transform link = rope.transform.Find("Link(Clone)");

        // A cut this early is ignored: a frame later the rope is still there and the weight has
        // not moved.
        rope.Cut(link, link.position);
        Engine.Frame();
        Assert.True(rope);
        Assert.Equal(2f, weight.transform.position.x, 3);

        Engine.Run(0.3f);
        // After 0.3 seconds the same cut takes effect, the rope is destroyed and MoveLoop carries
        // the weight past x 2.5.
        rope.Cut(link, link.position);
        Engine.Run(0.1f);
        Assert.False(rope);
        Assert.True(weight.transform.position.x > 2.5f);
        // Two more seconds remove the weight and the right half that hung from it, while the left
        // half on the node stays.
        Engine.Run(2f);
        Assert.False(weight);
        Assert.Null(GameObject.Find("Free Cut Right"));
        Assert.NotNull(GameObject.Find("Free Cut Left"));
    }

    [Fact]
    public void PlayerLandsRunsIntoTheDoorAndTheRopeOnItFades()
    {
        World.Fresh();
        World.Start();
        World.CutRope();
        Engine.Run(1f);
        GameObject player = GameObject.Find("Player");
        // Once landed, the player's Speed parameter is 1 and it has moved right.
        Assert.Equal(1f, player.GetComponent<Animator>().GetFloat("Speed"));
        Assert.True(player.transform.position.x > 0.1f);
        Engine.Run(1f);
        // The right half hanging on the player fades away and its hinge is removed, while the left
        // half stays on the node.
        Assert.Null(GameObject.Find("Rope 1 Cut Right"));
        Assert.Null(player.GetComponent<HingeJoint2D>());
        Assert.NotNull(GameObject.Find("Rope 1 Cut Left"));
        Engine.Run(1f);
        // Reaching the door opens it and saves LastLevel as 2.
        Assert.True(GameObject.Find("Door").GetComponent<Animator>().GetBool("Open"));
        Assert.Equal(2, PlayerPrefs.GetInt("LastLevel", 1));
    }

    [Fact]
    public void WinShowsTheWinScreenTwoSecondsLaterAndItsNextButtonLoadsTheNextLevel()
    {
        var log = World.Fresh();
        World.Start();
        World.CutRope();
        // The loop waits, for at most 600 frames, until the win saves a LastLevel other than 1, so
        // the delay below is timed from that save.
        for (int i = 0; i < 600 && PlayerPrefs.GetInt("LastLevel", 1) == 1; i++)
        {
            Engine.Frame();
        }
        // The win screen is still absent at 1.9 seconds and present at 2.1, which places its delay
        // at about two seconds.
        Engine.Run(1.9f);
        Assert.Null(GameObject.Find("winScreen"));
        Engine.Run(0.2f);
        Assert.NotNull(GameObject.Find("winScreen"));
        Assert.Null(GameObject.Find("btnMore"));

        // A kill after the win must not play the lose sound.
        GameObject.Find("Player").GetComponent<PlayerController>().Kill();
        Assert.DoesNotContain("PlayOneShot lose", log.ToString());
        World.Press("btnNext");
        Engine.Run(1f);
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        World.InOrder(log, "Advertisements: ShowInterstitial", "Sfx: PlayOneShot win", "Activity: DisplayAD 2", "Activity: DisplayAD2 22",
            "winEffect: Play particles", "Activity: ShowBtnMore 0", "Activity: DisplayAD2 25", "Activity: CloseAD2 25", "Level 2 loaded");
    }

    [Fact]
    public void PlayerKilledOnSpikesLosesOnceAndTheLevelRestarts()
    {
        var log = World.Fresh();
        World.Start();
        // Spikes in Collider mode sit just below the player, so the fall after the cut lands on
        // them.
        Scenes.Body(null, "Spikes", "Untagged", 0f, -1f, 1f, true).AddComponent<Spikes>().mode = Spikes.Mode.Collider;
        GameManager level = GameManager.Instance;
        World.CutRope();
        Engine.Run(0.3f);
        // A second Kill still leaves one Die trigger and one lose sound, so losing happens only
        // once.
        Assert.Equal(1, World.Count(log, "Player: trigger Die"));
        GameObject.Find("Player").GetComponent<PlayerController>().Kill();
        Assert.Equal(1, World.Count(log, "Player: trigger Die"));
        Assert.Equal(1, World.Count(log, "Sfx: PlayOneShot lose"));

        // A second later a new GameManager runs the same level 1.
        Engine.Run(1f);
        Assert.NotSame(level, GameManager.Instance);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        World.InOrder(log, "Advertisements: ShowInterstitial", "Sfx: PlayOneShot lose", "Activity: DisplayAD 3", "Activity: DisplayAD2 22",
            "Activity: DisplayAD2 24", "Level 1 loaded");
    }

    [Fact]
    public void MoreButtonFollowsTheActivityAndEscapeQuitsThroughIt()
    {
        var log = World.Fresh();
        Scenes.Boot();
        GameObject winScreen = GameObject.Find("Game").transform.Find("winScreen").gameObject;
        // With moreAnswer at 1, activating the win screen shows btnMore; the answer is then set to
        // 0 before the press.
        GameActivity.moreAnswer = 1;
        winScreen.SetActive(true);
        GameActivity.moreAnswer = 0;
        World.Press("btnMore");
        // Re-enabling the win screen asks again, gets 0 and hides btnMore.
        winScreen.SetActive(false);
        winScreen.SetActive(true);
        Assert.Null(GameObject.Find("btnMore"));

        bool quit = false;
        Action onQuit = () => quit = true;
        Application.quitting += onQuit;
        // Escape must raise Application.quitting within one frame, and the log shows QuitGame
        // after the More button calls.
        Input.PressKey(KeyCode.Escape);
        Engine.Frame();
        Application.quitting -= onQuit;
        Assert.True(quit);
        World.InOrder(log, "Activity: ShowBtnMore 1", "Activity: DisplayAD2 25", "Activity: OnClickBtnMore", "Activity: ShowBtnMore 0",
            "Activity: QuitGame");
    }

    [Fact]
    public void NativeMessagesPauseAndResumeAndTheKeptUiOutlivesTheLevels()
    {
        var log = World.Fresh();
        GameObject ui = null;
        // The handler stores only the first Game object it sees, so the Same check proves the
        // menu's Game object survives the level load.
        SceneManager.sceneLoaded += (scene, mode) => ui = ui ?? GameObject.Find("Game");
        World.Start();
        World.CutRope();
        Assert.Same(ui, GameObject.Find("Game"));

        Transform player = GameObject.Find("Player").transform;
        // While paused the player's height stays fixed for half a second, and after GameContinue
        // it falls again.
        ui.SendMessage("GamePause", "");
        float y = player.position.y;
        Engine.Run(0.5f);
        Assert.Equal(y, player.position.y);
        ui.SendMessage("GameContinue", "");
        Engine.Run(0.1f);
        Assert.True(player.position.y < y);
        // ADAward passes its string argument through to the log.
        ui.SendMessage("ADAward", "7");
        Assert.Contains("ADAward-str=7", log.ToString());
    }
}
