/*
 * Builds scenes 0, 1 and 3 in code. Register files a builder delegate for each build index, and
 * Engine.Load runs the one asked for. Each builder creates plain GameObjects through Obj, Label
 * and Btn, adds the game's components and fills their public fields the way the scripts read them.
 * Creation order matters: FindObjectOfType returns the first active match in creation order. Awake
 * only runs after the builder returns, so every reference is set before any script wakes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

/// <summary>
/// The game's scenes, built in code with plain objects and no art, wired as the scripts need:
/// 0 loading, 1 the game, 3 the same game as the smartwatch build has it.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Road parts, prefabs and the start platform go on this layer. The mask 1 &lt;&lt; 8 = 256 is
    /// what CharController's ground check tests.
    /// </summary>
    public const int RoadLayer = 8;

    /// <summary>
    /// Smartwatch() reads this on every build, so a change applies from the next scene load.
    /// </summary>
    public static bool smartwatch;

    public static void Register()
    {
        Engine.scenes[0] = BuildLoading;
        // Both game scenes use one builder; the level only ends up in SceneTransition.levelToLoad.
        Engine.scenes[1] = () => BuildGame(1);
        Engine.scenes[3] = () => BuildGame(3);
    }

    private static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, bool active = true)
    {
        GameObject go = new GameObject(name);
        // With no parent the object is a root. SetParent keeps the local position, so the
        // coordinates below are relative to the parent.
        go.transform.SetParent(parent?.transform);
        go.transform.localPosition = new Vector3(x, y, z);
        // An inactive object gets no Awake until it is shown, and FindObjectOfType skips it.
        go.SetActive(active);
        return go;
    }

    private static Text Label(string name, GameObject parent = null, string text = "")
    {
        Text label = Obj(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    private static Button Btn(string name, GameObject parent = null, float x = 0)
    {
        GameObject go = Obj(name, parent, x);
        // The Image must exist because Button.image finds it through GetComponent.
        go.AddComponent<Image>();
        return go.AddComponent<Button>();
    }

    private static void Smartwatch()
    {
        SmartwatchManager manager = Obj("SmartwatchManager").AddComponent<SmartwatchManager>();
        // Each scene gets its own manager, with the flag copied in at build time.
        manager.isSmartwatch = smartwatch;
        manager.proVersionDialog = Obj("ProVersionDialog", active: false);
    }

    private static void BuildLoading()
    {
        Obj("Loading").AddComponent<LoadScene>();
        Smartwatch();
    }

    private static void BuildGame(int level)
    {
        // GameManager comes first: its Start hands the chosen ball to the camera and the light
        // before their own Start reads it.
        GameManager gameManager = Obj("GameManager").AddComponent<GameManager>();
        // The message note starts hidden, and its Label child hides with it.
        gameManager.messageNote = Obj("MessageNote", active: false);
        Label("Message", gameManager.messageNote);
        gameManager.inGamePanel = Obj("InGamePanel", active: false);
        gameManager.inGamePanel.AddComponent<PlayerSwitch>().gameManager = gameManager;
        // FollowCam stores its offset at Start from this position. Targeting the Classic ball at
        // (0, 1, 0) gives an offset of (0, 5, -6); the light at y 10 gives (0, 9, 0).
        GameObject camera = Obj("Main Camera", y: 6, z: -6);
        camera.AddComponent<FollowCam>();
        Obj("Directional Light", y: 10).AddComponent<FollowCam1>();

        // Prefabs are kept out of the scene under an inactive holder.
        GameObject prefabs = Obj("Prefabs", active: false);
        Road road = Obj("Road").AddComponent<Road>();
        // Clones of these prefabs come out active although the holder is inactive. Instantiate
        // copies each prefab's own activeSelf, which is true, and gives the copy no parent.
        road.RoadPrefab = Obj("RoadPart", prefabs);
        // CharController reads a part's first child's first child as its crystal. CrystalHolder
        // must stay RoadPart's first child, and Crystal must stay the holder's first child.
        Obj("Crystal", Obj("CrystalHolder", road.RoadPrefab, y: 0.5f), active: false);
        road.TrapPrefab = Obj("Trap", prefabs);
        road.ChestPrefab = Obj("ChestPart", prefabs);
        road.BiggerWayRoadPart = Obj("BiggerWayPart", prefabs);
        Obj("Grow", road.BiggerWayRoadPart).AddComponent<Animator>().enabled = false;
        GameObject startPlatform = Obj("StartPlatform");
        // The start platform at the origin is what keeps the Classic ball alive at first. Its
        // ground capsule runs from (0, 1, 0) to (0, -1, 0) with radius 0.6, which passes through
        // the platform.
        road.RoadPrefab.layer = road.TrapPrefab.layer = road.ChestPrefab.layer = road.BiggerWayRoadPart.layer = startPlatform.layer = RoadLayer;
        road.whatIsRoad = 1 << RoadLayer;
        road.roads = new List<GameObject>();
        road.BiggerWayRoads = new List<GameObject>();

        BallShop shop = Obj("BallShop").AddComponent<BallShop>();
        shop.allBallsParent = Obj("Balls");
        shop.itemholder = Obj("ItemHolder");
        // Names and prices pair up by index, so Classic costs 0 and Cube costs 1000.
        string[] names = { "Classic", "FireBall", "IceBlock", "Tennis", "Football", "Golden", "Planet", "Cube" };
        int[] prices = { 0, 50, 100, 150, 200, 500, 300, 1000 };
        for (int i = 0; i < names.Length; i++)
        {
            // The balls sit 75.6 apart on x at height 1, from Classic at (0, 1, 0) to Cube at
            // (529.2, 1, 0).
            GameObject ball = Obj(names[i], shop.allBallsParent, 75.6f * i, 1);
            ball.AddComponent<Rigidbody>();
            CharController character = ball.AddComponent<CharController>();
            character.rayStart = Obj("RayStart", ball).transform;
            // Crystal pickup measures from this point, half a unit below the ball's centre.
            character.contactPoint = Obj("ContactPoint", ball, y: -0.5f).transform;
            ball.AddComponent<RotateBall>();
            // Buttons are named BuyButton1 to BuyButton8, matching ballID, and spaced 1000 apart
            // in the item holder.
            GameObject buyButton = Btn("BuyButton" + (i + 1), shop.itemholder, 1000 * i).gameObject;
            Obj("CrystalImage", Label("Label", buyButton).gameObject);
            shop.ballList.Add(new Balls { ballName = names[i], ballPrefab = ball, ballID = i + 1, ballPrice = prices[i], ballBuyButton = buyButton });
        }
        // Index 2 is IceBlock and index 7 is Cube.
        GameObject particles = Obj("Particles", shop.ballList[2].ballPrefab);
        particles.AddComponent<ParticleManagerIceBlock>();
        Obj("Snow", particles, active: false);
        Obj("Frost", particles, active: false);
        GameObject cube = Obj("TwistyCube", shop.ballList[7].ballPrefab);
        cube.AddComponent<CubeController>();
        for (int n = 0; n < 27; n++)
        {
            // Cubie n sits at (n % 3 - 1, n / 3 % 3 - 1, n / 9 - 1). For example, n = 5 gives (1,
            // 0, -1). Every coordinate is exactly -1, 0 or 1, which CubeController's layer test
            // compares against.
            Obj("Cubie" + n, cube, n % 3 - 1, n / 3 % 3 - 1, n / 9 - 1);
        }
        shop.ArrowLeft = Btn("ArrowLeft").gameObject;
        shop.ArrowRight = Btn("ArrowRight").gameObject;
        shop.currentballText = Label("CurrentBall");
        shop.vectoreMoveText = Label("VectorMove");
        shop.crystalTextShop = Label("CrystalScore");
        shop.topBar = Obj("ShopTopBar", active: false);
        shop.backMenuBtn = Btn("ShopBackButton").gameObject;
        shop.backMenuBtn.SetActive(false);
        shop.swishAudio = shop.gameObject.AddComponent<AudioSource>();
        Obj("Swipe").AddComponent<Swipe>();
        SaveBall saveBall = Obj("SaveBall").AddComponent<SaveBall>();
        saveBall.allBallParentsObject = shop.allBallsParent;
        saveBall.cameraObject = camera;
        // The cast holds because GameObject gives every object a RectTransform.
        saveBall.itemholder = (RectTransform)shop.itemholder.transform;

        Obj("Pause").AddComponent<PauseScreen>().pauseScreen = Obj("PauseScreen", active: false);

        GameObject settingsPanel = Obj("Settings");
        SettingsManager settings = settingsPanel.AddComponent<SettingsManager>();
        settings.lowGraphicBtn = Btn("LowGraphics", settingsPanel);
        settings.mediumGraphicBtn = Btn("MediumGraphics", settingsPanel);
        settings.highGraphicBtn = Btn("HighGraphics", settingsPanel);
        settings.soundOnBtn = Btn("SoundOn", settingsPanel);
        settings.soundOffBtn = Btn("SoundOff", settingsPanel);
        settings.audioManager = Obj("AudioManager");
        settings.googlePlayLoginBtn = Btn("GooglePlayLogin", settingsPanel);
        settings.googlePlayConnectedText = Label("GooglePlayStatus", settingsPanel);
        settings.connectedColor = new Color(0, 1, 0);
        settings.disconnectedColor = new Color(1, 0, 0);
        settings.fpsDisplayBtn = Btn("FpsDisplay", settingsPanel);
        // The restore panel starts hidden, so its RestoreBalls script gets Awake only when the
        // panel is shown.
        settings.RestoreBallsInput = Obj("RestoreBallsPanel", settingsPanel, active: false);
        settings.RestoreBallsInput.AddComponent<RestoreBalls>().UnlockedText = Label("UnlockedText", settings.RestoreBallsInput).gameObject;

        GameObject fader = Obj("SceneTransition");
        Animator fade = fader.AddComponent<Animator>();
        // The keys are trigger names and the values are message names. SetTrigger("FadeOut") calls
        // OnFadeComplete on every script on this object, including the SceneTransition added next.
        fade.events["FadeOut"] = "OnFadeComplete";
        fade.events["FadeOutIngame"] = "onDark";
        SceneTransition transition = fader.AddComponent<SceneTransition>();
        transition.animator = fade;
        transition.levelToLoad = level;

        GameObject tutorial = Obj("Tutorial");
        tutorial.AddComponent<Animator>();
        tutorial.AddComponent<Tutorial>();
        gameManager.tutorialGameObject = tutorial;
        Obj("ChestFinger", tutorial);
        Obj("ItemArrow", Label("TutorialText", tutorial).gameObject, active: false);
        Obj("ItemFinger", tutorial);
        Btn("ExitTutorialButton", tutorial).gameObject.SetActive(false);

        // The only chest item is BiggerWay, with a 5-second effect. Its prefab lives under the
        // inactive Prefabs holder.
        Obj("Chest").AddComponent<Chest>().itemList.Add(new Items { itemName = "BiggerWay", itemPrefab = Obj("BiggerWayItem", prefabs), effectSeconds = 5 });
        InstantiateItems items = Obj("Items").AddComponent<InstantiateItems>();
        // CreateItems lays items out 150 apart on x from these points: the lobby at y -300, the
        // chest at y 300.
        items.lobbyPlace = Obj("LobbyItems", y: -300).transform;
        items.chestPlace = Obj("ChestItems", y: 300).transform;
        items.tutorialPlace = Obj("TutorialItems").transform;

        GameObject store = Obj("IAP");
        // The AdMob component shares the IAP object and is handed to IAPManager.
        store.AddComponent<IAPManager>().adMob = store.AddComponent<AdMob>();
        Obj("Share").AddComponent<NativeShareAndroid>();
        GameObject video = Obj("Video");
        StreamVideo streamVideo = video.AddComponent<StreamVideo>();
        streamVideo.rawImage = Obj("VideoImage", video).AddComponent<RawImage>();
        streamVideo.videoPlayer = video.AddComponent<VideoPlayer>();
        video.AddComponent<StartStreamVideo>();
        Smartwatch();
    }
}
