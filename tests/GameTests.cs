/*
 * Tests that drive the game the way a player would, by sending command strings through
 * Program.Run, then checking scene objects, PlayerPrefs and what was written to the console. The
 * commands are "call Type.Method [arg]", "frames N", "drag x1 y1 x2 y2", "tap", "key Name" and
 * "focus off/on". The constructor clears saved prefs, resets the time scale and random seed, and
 * loads the phone game scene, so each test starts from the same state. The assembly attribute runs
 * tests one at a time, because PlayerPrefs, Console.Out, Time.timeScale and the loaded scene are
 * shared static state.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One short test a job, then the rules they rest on: each from a fresh game scene, driven by the
/// start's own commands, as the player drives it.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Looked up once, in the constructor. Tests that call Reload look objects up again through
    /// Find instead of using these fields.
    /// </summary>
    private readonly GameManager gameManager;
    private readonly BallShop shop;

    public GameTests()
    {
        // Wipes owned balls, crystals, high score and settings left over from an earlier test.
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        // A fixed seed makes any draw from UnityEngine.Random repeat from run to run.
        UnityEngine.Random.InitState(7);
        Scenes.Register();
        // The scene must be loaded before the Find calls below, or they would find nothing.
        Reload(false);
        gameManager = Find<GameManager>();
        shop = Find<BallShop>();
    }

    /// <summary>
    /// Loads scene 3 when smartwatch is true and scene 1 otherwise, the two targets the start test
    /// expects, then runs one frame before the caller inspects anything.
    /// </summary>
    private static void Reload(bool smartwatch)
    {
        // The flag is set before loading so the new scene reads the new value.
        Scenes.smartwatch = smartwatch;
        Engine.Load(smartwatch ? 3 : 1);
        Program.Frames(1);
    }

    private static void Do(params string[] commands)
    {
        // Commands run strictly in order, so each one sees the effects of the ones before it.
        foreach (string command in commands)
        {
            Program.Run(command);
        }
    }

    /// <summary>
    /// Returns everything the action wrote to the console, so tests can check messages such as
    /// logged URLs or purchase results.
    /// </summary>
    private static string Output(Action act)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            act();
        }
        finally
        {
            // Restored in finally, so a failing action cannot leave later tests writing into this
            // buffer.
            Console.SetOut(console);
        }
        return output.ToString();
    }

    /// <summary>
    /// Returns null when no object of type T is loaded.
    /// </summary>
    private static T Find<T>() where T : class => UnityEngine.Object.FindObjectOfType<T>();

    /// <summary>
    /// GameObject.Find returns null for a missing name, so a missing object fails here with an
    /// exception.
    /// </summary>
    private static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;

    /// <summary>
    /// Reads the caption of the first child of "BuyButtonN". For example, Label(6) reads the
    /// caption under BuyButton6.
    /// </summary>
    private static string Label(int ball) => GameObject.Find("BuyButton" + ball).transform.GetChild(0).GetComponent<Text>().text;

    /// <summary>
    /// Each step waits 61 frames, which is long enough for the move lock (checked in the swipe
    /// test) to clear before the next press.
    /// </summary>
    private static void MoveRight(int steps)
    {
        for (int i = 0; i < steps; i++)
        {
            Do("call BallShop.RightArrowButton", "frames 61");
        }
    }

    [Fact]
    public void Start_LoadsTheGameScene_OrTheSmartwatchOne()
    {
        // Scene 0 moves on by itself within two frames, to 1 normally or to 3 once the smartwatch
        // flag is set.
        Engine.Load(0);
        Do("frames 2");
        Assert.Equal(1, Engine.scene);
        Scenes.smartwatch = true;
        Engine.Load(0);
        Do("frames 2");
        Assert.Equal(3, Engine.scene);
    }

    [Fact]
    public void ChosenBall_ComesBackAtSceneLoad_AndAnotherPlaysOnItsOwnRay()
    {
        // Key "3" set to 1 marks ball 3 as owned, so the shop lets the player leave on it.
        PlayerPrefs.SetInt("3", 1);
        Do("call GameManager.ShopEnter");
        // Two steps right from ball 1 reaches ball 3, which is child 2 of "Balls".
        MoveRight(2);
        Do("call BallShop.BackMenuBtn");
        Reload(false);
        Transform balls = GameObject.Find("Balls").transform;
        // After the reload only the chosen ball is active, and both cameras follow it.
        Assert.Equal(new[] { "IceBlock" }, Enumerable.Range(0, 8).Select(balls.GetChild).Where(b => b.gameObject.activeSelf).Select(b => b.gameObject.name));
        Assert.Same(balls.GetChild(2), Find<FollowCam>().target);
        Assert.Same(balls.GetChild(2), Find<FollowCam1>().target);
        // These are the same holder offsets the shop shows for ball 3 (-1000 per step for the item
        // holder), so the reload restores the shop's position as well.
        Assert.Equal(-151.2f, balls.position.x, 3);
        Assert.Equal(-2000f, GameObject.Find("ItemHolder").transform.localPosition.x);
        Assert.NotNull(GameObject.Find("Snow"));
        // Two left moves return to ball 1. The run then starts on that ball and it must still be
        // alive after three frames.
        Do("call GameManager.ShopEnter", "call BallShop.LeftArrowButton", "frames 61", "call BallShop.LeftArrowButton", "frames 61",
            "call BallShop.BackMenuBtn", "call GameManager.StartGame", "frames 3");
        Assert.False(Find<GameManager>().character.isDead);
    }

    [Fact]
    public void Shop_SwipeMovesOneBall_AndLocksMovesForASecond()
    {
        // A drag before entering the shop must not move the shop.
        Do("drag 300 300 100 300", "frames 60", "call GameManager.ShopEnter");
        Assert.Equal(1, shop.currentBall);
        Assert.Equal(0f, shop.itemholder.transform.localPosition.x);
        // A 200 px leftward drag advances one ball and disables the left arrow while the move lock
        // runs.
        Do("drag 300 300 100 300");
        Assert.Equal(2, shop.currentBall);
        Assert.False(shop.ArrowLeft.GetComponent<Button>().interactable);
        // A drag during the lock is ignored.
        Do("drag 300 300 100 300");
        Assert.Equal(2, shop.currentBall);
        Do("frames 60", "drag 300 300 100 300", "frames 61");
        Assert.Equal(3, shop.currentBall);
        Assert.Equal(-2000f, shop.itemholder.transform.localPosition.x);
        Assert.Equal(-151.2f, shop.allBallsParent.transform.localPosition.x, 3);
        Assert.True(shop.ArrowLeft.GetComponent<Button>().interactable);
    }

    [Fact]
    public void Shop_ArrowsHideAtTheEnds_AndMovesStopThere()
    {
        // On ball 1 the left arrow is hidden, so a left press changes nothing.
        Do("call GameManager.ShopEnter", "frames 1", "call BallShop.LeftArrowButton");
        Assert.Equal(1, shop.currentBall);
        Assert.False(shop.ArrowLeft.activeSelf);
        // Eight presses from ball 1 stop at ball 8, the last one: the right arrow hides and the
        // count does not pass 8.
        MoveRight(8);
        Assert.Equal(8, shop.currentBall);
        Assert.False(shop.ArrowRight.activeSelf);
        Assert.True(shop.ArrowLeft.activeSelf);
    }

    [Fact]
    public void Swipe_NeedsALongLevelDrag_ByMouseOrTouch()
    {
        // A 40 px drag is too short, and a 60 px drag with 200 px of vertical travel is not level
        // enough, so neither moves the shop.
        Do("call GameManager.ShopEnter", "drag 300 300 260 300", "drag 300 300 240 500");
        Assert.Equal(1, shop.currentBall);
        // A touch that begins, moves 200 px left and then ends over three frames swipes like the
        // mouse drag does.
        Input.touches = new[] { new Touch { position = new Vector2(300, 300), phase = TouchPhase.Began } };
        Do("frames 1");
        Input.touches = new[] { new Touch { position = new Vector2(100, 300), phase = TouchPhase.Moved } };
        Do("frames 1");
        Input.touches = new Touch[0];
        Do("frames 1");
        Assert.Equal(2, shop.currentBall);
    }

    [Fact]
    public void Buy_PaysCrystals_OwnsTheBall_AndOnlyOnce()
    {
        // 200 crystals, and buying balls 2 and 3 leaves 50, so the two cost 150 together.
        PlayerPrefs.SetInt("CrystalScore", 200);
        Reload(false);
        Do("call GameManager.ShopEnter");
        // Balls 6 and 8 cannot be bought with crystals, and their buttons say so.
        Assert.Equal("Only in Reward", Label(6));
        Assert.Equal("Only in Chests", Label(8));
        MoveRight(1);
        // Console output is captured to check the achievement message logged on this purchase.
        string log = Output(() => Do("call BallShop.buyBallBtn"));
        Assert.Contains("Achievement 50 crystals", log);
        MoveRight(1);
        // The second press on an owned ball charges nothing.
        Do("call BallShop.buyBallBtn", "call BallShop.buyBallBtn");
        Assert.Equal(50, Find<GameManager>().allCrystals);
        Assert.Equal(50, PlayerPrefs.GetInt("CrystalScore"));
        Assert.Equal(1, PlayerPrefs.GetInt("3"));
        Assert.Equal("Select", Label(3));
        Assert.NotNull(GameObject.Find("Snow"));
    }

    [Fact]
    public void Buy_RefusedWithTooFewCrystals_AndProOnlyOnTheSmartwatch()
    {
        // 30 crystals is too few for ball 2, so nothing is bought.
        PlayerPrefs.SetInt("CrystalScore", 30);
        Reload(false);
        Do("call GameManager.ShopEnter");
        MoveRight(1);
        Do("call BallShop.buyBallBtn");
        Assert.Equal(0, PlayerPrefs.GetInt("2"));
        PlayerPrefs.SetInt("CrystalScore", 5000);
        // In the smartwatch build ball 7 is marked Pro only. Pressing buy opens the Pro dialog,
        // and neither ownership nor crystals change.
        Reload(true);
        Do("call GameManager.ShopEnter");
        Assert.Equal("150", Label(4));
        Assert.Equal("Only Pro", Label(7));
        MoveRight(6);
        Do("call BallShop.buyBallBtn");
        Assert.NotNull(GameObject.Find("ProVersionDialog"));
        Assert.Equal(0, PlayerPrefs.GetInt("7"));
        Assert.Equal(5000, Find<GameManager>().allCrystals);
    }

    [Fact]
    public void LeaveShop_OnlyOnAnOwnedBall()
    {
        Do("call GameManager.ShopEnter");
        MoveRight(1);
        // Escape on ball 2, which is not owned, keeps the shop open and shows a message.
        Do("key Escape");
        Assert.True(shop.inShop);
        Assert.Equal("Please choose a purchased Ball", Text("Message"));
        // Going back to owned ball 1 and selecting it closes the shop and saves 1 as LastBall.
        Do("call BallShop.LeftArrowButton", "frames 61", "call BallShop.selectBallBtn");
        Assert.False(shop.inShop);
        Assert.Null(GameObject.Find("ShopTopBar"));
        Assert.Null(GameObject.Find("FireBall"));
        Assert.Equal(1, PlayerPrefs.GetInt("LastBall"));
    }

    [Fact]
    public void Cube_ScramblesEachTimeTheShopReachesIt()
    {
        // The 27 pieces of child 2 of ball 8. Positions are truncated to whole numbers so they can
        // be compared as strings.
        Transform cube = GameObject.Find("Balls").transform.GetChild(7).GetChild(2);
        Func<string[]> layout = () => Enumerable.Range(0, 27).Select(i => cube.GetChild(i).localPosition).Select(p => (int)p.x + "," + (int)p.y + "," + (int)p.z).ToArray();
        string[] solved = layout();
        Do("call GameManager.ShopEnter");
        MoveRight(7);
        Do("frames 120");
        string[] first = layout();
        // A scramble changes the layout but keeps the same set of positions, so the pieces are
        // only moved among the same slots.
        Assert.NotEqual(solved, first);
        Assert.Equal(solved.OrderBy(p => p), first.OrderBy(p => p));
        // Leaving ball 8 and coming back scrambles it again, giving a new layout.
        Do("call BallShop.LeftArrowButton", "frames 61", "call BallShop.RightArrowButton", "frames 180");
        Assert.NotEqual(first, layout());
    }

    [Fact]
    public void RestoreCode_UnlocksItsBall_OrIsNotValid()
    {
        // A valid code unlocks its ball and saves it as owned; an unknown code only changes the
        // message.
        Do("call SettingsManager.onRestoreBallsBtn", "call RestoreBalls.CheckCode tomybofubb");
        Assert.Equal("You Unlocked IceBlock", Text("UnlockedText"));
        Assert.Equal(1, PlayerPrefs.GetInt("3"));
        Do("call RestoreBalls.CheckCode NOTACODE");
        Assert.Equal("Code is not valid", Text("UnlockedText"));
        Do("call SettingsManager.onExitRestoreBallsBtn");
        Assert.Null(GameObject.Find("RestoreBallsPanel"));
    }

    [Fact]
    public void Run_TapTurns_CrystalsCollect_AndFallingOffKeepsTheHighScore()
    {
        Road road = Find<Road>();
        Transform ball = gameManager.character.transform;
        Quaternion spin = ball.rotation;
        Do("call GameManager.StartGame", "frames 3");
        // The road must already reach at least 10 units past the ball.
        Assert.True(road.lastPos.z >= ball.position.z + 10f);
        float x = ball.position.x;
        Assert.True(x > 0f);
        // The ball starts moving toward positive x, and a tap turns it so x decreases.
        Do("tap", "frames 3");
        Assert.True(ball.position.x < x);
        // Switches on a crystal on the first road part. The ball taps again if that part lies at
        // positive x, so the crystal is picked up within 20 frames.
        GameObject crystal = road.roads[0].transform.GetChild(0).GetChild(0).gameObject;
        crystal.SetActive(true);
        if (road.roads[0].transform.position.x > 0f)
        {
            Do("tap");
        }
        Do("frames 20");
        Assert.False(crystal.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("CrystalScore"));
        Assert.NotEqual(spin.x, ball.rotation.x);
        // The loop is capped at 3000 frames in case the run never ends.
        for (int i = 0; i < 3000 && gameManager.gameStarted; i++)
        {
            Do("frames 1");
        }
        Assert.True(gameManager.character.isDead);
        // The high score is the whole part of the ball's z at death, and the camera stays 6 units
        // behind it.
        Assert.Equal((int)ball.position.z, PlayerPrefs.GetInt("HighScore"));
        Assert.Equal(ball.position.z - 6f, GameObject.Find("Main Camera").transform.position.z, 3);
    }

    [Fact]
    public void Run_ScoreBelowTheHighScoreLeavesIt()
    {
        // A high score of 1000 is above anything the run reaches, so it stays unchanged.
        PlayerPrefs.SetInt("HighScore", 1000);
        Do("call GameManager.StartGame");
        for (int i = 0; i < 3000 && gameManager.gameStarted; i++)
        {
            Do("frames 1");
        }
        Assert.True(gameManager.character.isDead);
        Assert.Equal(1000, PlayerPrefs.GetInt("HighScore"));
    }

    [Fact]
    public void BiggerWay_WidensTheRoadOnlyWhileTheCountdownRuns()
    {
        Road road = Find<Road>();
        // Builds 80 road parts first, so the widening has road to work along.
        for (int i = 0; i < 80; i++)
        {
            road.CreateNewRoadPart();
        }
        Do("call InstantiateItems.UseItem BiggerWay", "frames 60");
        Assert.NotEmpty(road.BiggerWayRoads);
        // Extra parts are placed beside the road, never within 0.1 of an existing part.
        Assert.DoesNotContain(road.BiggerWayRoads, b => road.roads.Any(r => (r.transform.position - b.transform.position).magnitude < 0.1f));
        Do("frames 300");
        Assert.Null(Find<InstantiateItems>().currentEffect);
        // After the countdown ends, the count of wide parts stops growing.
        int built = road.BiggerWayRoads.Count;
        Do("frames 300");
        Assert.Equal(built, road.BiggerWayRoads.Count);
    }

    [Fact]
    public void Pause_OnlyDuringARun_AndOnlyContinueResumes()
    {
        // Escape outside a run does not pause the game.
        Do("key Escape");
        Assert.Equal(1f, Time.timeScale);
        Do("call GameManager.StartGame", "key Escape");
        Assert.Equal(0f, Time.timeScale);
        Assert.NotNull(GameObject.Find("PauseScreen"));
        // Losing focus after Continue pauses the game again, and regaining focus does not resume
        // it; only the next Continue does.
        Do("call PauseScreen.onContinueGameBtn", "focus off", "focus on");
        Assert.Equal(0f, Time.timeScale);
        Do("call PauseScreen.onContinueGameBtn");
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(GameObject.Find("PauseScreen"));
    }

    [Fact]
    public void Share_SendsAScreenshotAndTheHighScore()
    {
        PlayerPrefs.SetInt("HighScore", 42);
        // One frame is run so the screenshot is written before the file is read.
        string log = Output(() => Do("call NativeShareAndroid.OnShareBtn", "frames 1"));
        string file = Path.Combine(Application.temporaryCachePath, "screenshot.png");
        Assert.Contains("My Highscore is 42!", log);
        Assert.Contains(file, log);
        // The first four bytes of the saved file must match a fixed header.
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(file).Take(4));
    }

    [Fact]
    public void SceneChange_FadeLoadsTheLevel_ChestOnlyInTheFreePhoneBuild_InGameFadeResetsItems()
    {
        Do("call Tutorial.startItemTutorial");
        Transform item = GameObject.Find("BiggerWay").transform;
        // The item is moved, and the in-game fade must put it back at x 0.
        item.position = new Vector3(50, 50, 0);
        Do("call SceneTransition.OnInGameChangeBtn");
        Assert.Equal(0f, item.position.x);
        // In the phone build the chest fade loads level 0. In the smartwatch build the same fade
        // stays on scene 3, while the plain fade still loads 0.
        Do("call SceneTransition.ChangeLevelToLoad 0", "call SceneTransition.OnSceneChangeChestBtn", "frames 1");
        Assert.Equal(0, Engine.scene);
        Reload(true);
        Do("call SceneTransition.ChangeLevelToLoad 0", "call SceneTransition.OnSceneChangeChestBtn", "frames 1");
        Assert.Equal(3, Engine.scene);
        Do("call SceneTransition.OnSceneChangeBtn", "frames 1");
        Assert.Equal(0, Engine.scene);
    }

    [Fact]
    public void Settings_AreKeptAndRestored_WithLinksSignInAndProDialog()
    {
        // Both choices must survive a reload: the high graphics button stays disabled, quality
        // level 2 is used, and audio is off.
        Do("call SettingsManager.OnHighGraphicBtn", "call SettingsManager.OnSoundOffBtn");
        Reload(false);
        SettingsManager settings = Find<SettingsManager>();
        Assert.False(settings.highGraphicBtn.interactable);
        Assert.True(settings.lowGraphicBtn.interactable);
        Assert.Equal(2, QualitySettings.GetQualityLevel());
        Assert.False(settings.audioManager.activeSelf);
        string log = Output(() => Do("call SettingsManager.YouTubeLinkBtn", "call SettingsManager.TwitterLinkBtn",
            "call SettingsManager.PatreonLinkBtn", "call SettingsManager.WebsiteLinkBtn", "call SettingsManager.OnGooglePlayLoginBtn", "call SettingsManager.onProVersionClick"));
        // Each of the four link buttons writes one OpenURL line, and login here reports
        // disconnected.
        Assert.Equal(4, log.Split("OpenURL").Length - 1);
        Assert.Equal("disconnected", settings.googlePlayConnectedText.text);
        Assert.NotNull(GameObject.Find("ProVersionDialog"));
    }

    [Fact]
    public void NoAds_StoreAnswersUnpaid_ABoughtOneLasts()
    {
        // The store answers a purchase that was not paid with a failure, and noAds stays off.
        Assert.Contains("OnPurchaseFailed", Output(() => Do("call IAPManager.BuyNoAds")));
        Assert.False(Find<AdMob>().noAds);
        // A processed "noads" purchase turns noAds on, and it is still on after a reload.
        Find<IAPManager>().ProcessPurchase(new PurchaseEventArgs(new Product("noads")));
        Assert.True(Find<AdMob>().noAds);
        Reload(false);
        Assert.True(Find<AdMob>().noAds);
    }

    [Fact]
    public void Video_IsPreparedAndPlaysIntoTheRawImage()
    {
        // Playback goes to the raw image through the player's own texture.
        Do("call StartStreamVideo.StartPlayVideo");
        StreamVideo video = Find<StreamVideo>();
        Assert.True(video.videoPlayer.isPlaying);
        Assert.NotNull(video.rawImage.texture);
        Assert.Same(video.videoPlayer.texture, video.rawImage.texture);
        video.rawImage.texture = null;
        video.videoPlayer.isPlaying = false;
        // With a 2.5 second preparation time, the video is not yet playing after 90 frames but is
        // playing after 120 more.
        video.videoPlayer.prepareSeconds = 2.5f;
        Do("call StartStreamVideo.StartPlayVideo", "frames 90");
        Assert.False(video.videoPlayer.isPlaying);
        Do("frames 120");
        Assert.True(video.videoPlayer.isPlaying);
        Assert.Same(video.videoPlayer.texture, video.rawImage.texture);
    }

    [Fact]
    public void Tutorials_ChestThenItems_ExitRebuildsThemForTheLobby()
    {
        // The chest tutorial fires the fingerOnChest trigger on the tutorial animator.
        Do("call Tutorial.startChestTutorial");
        Assert.Contains("fingerOnChest", GameObject.Find("Tutorial").GetComponent<Animator>().triggers);
        Do("call Tutorial.startItemTutorial");
        GameObject item = GameObject.Find("BiggerWay");
        Assert.Equal("In chests you can find Items, Crystals or Special Balls!", Text("TutorialText"));
        // Exiting destroys the tutorial's item and builds a single lobby item at y -300.
        Do("call Tutorial.onExitTutorialBtn");
        GameObject lobbyItem = GameObject.Find("BiggerWay");
        Assert.DoesNotContain(item, Engine.objects);
        Assert.Equal(-300f, lobbyItem.transform.position.y);
        Assert.Equal(new[] { lobbyItem }, Find<InstantiateItems>().instantiatedItems);
        Assert.Null(GameObject.Find("Tutorial"));
    }

    [Fact]
    public void SmartwatchPlugin_AnswersItsDefaultOffAndroid()
    {
        string log = Output(() =>
        {
            // Loading the start scene off Android logs the plugin's default answer.
            Engine.Load(0);
            Do("frames 1");
        });
        Assert.Contains("Invalid Response From JNI: Wear Message333333", log);
    }
}
