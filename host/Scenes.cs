// The host's part of the Unity player: builds in code the first scene, the stage scenes and the
// bike prefabs that the editor's files would hold, with the game's own components wired as the
// inspector would wire them. Sprites and sounds are blank placeholders.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public static class Scenes
{
    /// <summary>The placeholder track: road pieces as lists of points, uphill from the start, a gap after the ramp.</summary>
    public static readonly Vector2[][] Track =
    {
        new[] { new Vector2(0, 0), new Vector2(6, 1.2f), new Vector2(30, 1.2f), new Vector2(40, 2.7f) },
        new[] { new Vector2(40, 2.7f), new Vector2(44, 3.7f) },
        new[] { new Vector2(52, 0), new Vector2(70, 0), new Vector2(80, 2), new Vector2(90, 0), new Vector2(130, 0) },
    };
    /// <summary>
    /// At x 3 the first road piece is at y 0.6, so the start is 1.1 above it. The bike's wheels
    /// hang 0.6 below the body, which puts them 0.5 above the road.
    /// </summary>
    public static readonly Vector2 StartPoint = new Vector2(3, 1.7f);
    /// <summary>
    /// The flag stands 1 above the flat last piece, which runs at y 0 from x 90 to 130.
    /// </summary>
    public static readonly Vector2 FlagPoint = new Vector2(120, 1);

    /// <summary>
    /// Both builders must be in place before any scene load or GameObject Resources.Load, or those
    /// find nothing to build from.
    /// </summary>
    public static void Register()
    {
        Engine.SceneBuilder = BuildScene;
        Resources.PrefabBuilder = BuildPrefab;
    }

    static GameObject Make(string name, Transform parent, params Type[] components)
    {
        var go = new GameObject(name, components);
        // worldPositionStays false keeps the new object's local values as they are. A null parent
        // leaves it a root.
        go.transform.SetParent(parent, false);
        return go;
    }

    static RectTransform Rect(string name, Transform parent, float width = 100, float height = 100, params Type[] components)
    {
        // RectTransform is added after the given components so the object's transform is a
        // RectTransform, which the cast on the next line needs.
        var list = new List<Type>(components) { typeof(RectTransform) };
        var rt = (RectTransform)Make(name, parent, list.ToArray()).transform;
        rt.sizeDelta = new Vector2(width, height);
        return rt;
    }

    static Text Label(string name, Transform parent, string text = "")
    {
        Text t = Rect(name, parent, 200, 60, typeof(Text)).GetComponent<Text>();
        t.text = text;
        return t;
    }

    static Image Picture(string name, Transform parent, string sprite = null)
    {
        Image image = Rect(name, parent, 100, 100, typeof(Image)).GetComponent<Image>();
        // A null sprite name leaves the sprite null, which Print shows as "image=none".
        image.sprite = sprite == null ? null : new Sprite(sprite, 1, 1);
        return image;
    }

    /// <summary>A button whose click calls target's method, as wired in the inspector.</summary>
    static Button Button(string name, Transform parent, UnityEngine.Object target = null, string method = null, object argument = null)
    {
        // Image is added before Button. A child label named "Text" shows the button's own name, so
        // Look prints what each button is.
        Button b = Rect(name, parent, 160, 80, typeof(Image), typeof(Button)).GetComponent<Button>();
        Label("Text", b.transform, name);
        if (target != null)
        {
            // Without a target the button gets no persistent listener. The classify, PayTest and
            // guide OK buttons are built that way.
            b.onClick.AddPersistentListener(target, method, argument);
        }
        return b;
    }

    static T Panel<T>(Transform canvas) where T : Component
    {
        // The panel is named after its component type, for example "WinPanel", so host paths read
        // like "Canvas/WinPanel/Next".
        return Rect(typeof(T).Name, canvas, 1920, 1080, typeof(T)).GetComponent<T>();
    }

    public static void BuildFirstScene()
    {
        new GameObject("Game", typeof(Game));
        new GameObject("SDK", typeof(SDK));
        AudioManager audio = new GameObject("AudioManager", typeof(AudioManager)).GetComponent<AudioManager>();
        audio.MusicSource = Make("MusicSource", audio.transform, typeof(AudioSource)).GetComponent<AudioSource>();
        // Four sound sources, SoundSource1 to SoundSource4, each a child of AudioManager.
        audio.SoundSourceList = new AudioSource[4];
        for (int i = 0; i < 4; i++)
        {
            audio.SoundSourceList[i] = Make("SoundSource" + (i + 1), audio.transform, typeof(AudioSource)).GetComponent<AudioSource>();
        }
        foreach (string clip in new[] { "bgm", "click", "star", "victory", "destroy", "fail", "openning1" })
        {
            audio.clips.Add(new AudioClip(clip, clip == "bgm" ? 60f : 0.5f));
        }

        // The canvas is a root carrying the UI component. The Build calls add the panels in this
        // order, which is also the order Look prints them in.
        Transform canvas = Rect("Canvas", null, 1920, 1080, typeof(UI));
        BuildHome(canvas);
        BuildClassify(canvas);
        BuildStages(canvas);
        BuildStore(canvas);
        BuildGame(canvas);

        WinPanel win = Panel<WinPanel>(canvas);
        win.stars = new[] { Picture("star1", win.transform, "star"), Picture("star2", win.transform, "star"), Picture("star3", win.transform, "star") };
        win.textTimer = Label("timer", win.transform);
        win.textStar1 = Label("star1Time", win.transform);
        win.textStar2 = Label("star2Time", win.transform);
        win.textStar3 = Label("star3Time", win.transform);
        Button("Home", win.transform, win, "ButtonHome_Click");
        Button("Restart", win.transform, win, "ButtonRestart_Click");
        Button("Next", win.transform, win, "ButtonNext_Click");

        FailPanel fail = Panel<FailPanel>(canvas);
        fail.imageBike = Picture("imageBike", fail.transform);
        fail.imageCircle = Picture("imageCircle", fail.transform, "circle");
        // The trial button holds the test bike's picture and name as its own children, under
        // Canvas/FailPanel/trial.
        Button trial = Button("trial", fail.transform, fail, "ButtonTestBike");
        fail.imageTestBike = Picture("imageTestBike", trial.transform);
        fail.textBikeName = Label("textBikeName", trial.transform);
        Button("Home", fail.transform, fail, "ButtonHome_Click");
        Button("Restart", fail.transform, fail, "ButtonRestart_Click");

        PausePanel pause = Panel<PausePanel>(canvas);
        Button("Home", pause.transform, pause, "ButtonHome_Click");
        Button("Restart", pause.transform, pause, "ButtonRestart_Click");
        Button("Continue", pause.transform, pause, "ButtonContinue_Click");

        MessagePanel message = Panel<MessagePanel>(canvas);
        // The message panel gets an Image beside its MessagePanel component, and its label is a
        // child named "Text".
        message.gameObject.AddComponent<Image>();
        message.content = Label("Text", message.transform);

        GuidePanel guide = Panel<GuidePanel>(canvas);
        Label("Text", guide.transform, "右侧按住加速，左侧按住刹车，倾斜手机控制车身");
        // buttonOK is stored on the panel but has no listener here.
        guide.buttonOK = Button("buttonOK", guide.transform);
    }

    static void BuildHome(Transform canvas)
    {
        HomePanel home = Panel<HomePanel>(canvas);
        Button("Start", home.transform, home, "ButtonStart_Click");
        Button("Store", home.transform, home, "ButtonStore_Click");
        Button("Pay", home.transform, home, "ButtonPayClick");
        // The Sound toggle's value changes go to ToggleSound_Changed, so the host's "toggle"
        // command reaches the home panel through it.
        Rect("Sound", home.transform, 100, 100, typeof(Toggle)).GetComponent<Toggle>().onValueChanged.AddPersistentListener(home, "ToggleSound_Changed");
        Transform payTest = Rect("PayTest", home.transform, 800, 600, typeof(PayTest));
        foreach (string name in new[] { "1", "2", "3", "4", "5", "6", "7", "close" })
        {
            Button(name, payTest);
        }
        // PayTest starts inactive, so Find reports its buttons off screen until something
        // activates it.
        payTest.gameObject.SetActive(false);
        home.payTest = payTest.gameObject;
    }

    static void BuildClassify(Transform canvas)
    {
        ClassifyPanel classify = Panel<ClassifyPanel>(canvas);
        // The classify buttons are children of "bg", so their paths are
        // Canvas/ClassifyPanel/bg/Button1 and so on.
        Transform bg = Picture("bg", classify.transform, "背景1").transform;
        foreach (string name in new[] { "Button1", "Button2", "Button3", "Back" })
        {
            Button(name, bg);
        }
        Button("Store", classify.transform, classify, "ButtonStore_Click");
    }

    static void BuildStages(Transform canvas)
    {
        StagePanel stages = Panel<StagePanel>(canvas);
        stages.gameObject.AddComponent<Image>();
        Button("Back", stages.transform, stages, "ButtonBack_Click");
        stages.textStar = Label("textStar", stages.transform);
        stages.tags = Rect("tags", stages.transform, 200, 40);
        Picture("tag", stages.tags);
        RectTransform view = Rect("ScrollView", stages.transform, 1920, 800, typeof(ScrollView));
        stages.contentTFM = Rect("content", view, 1920, 800);
        // The same content transform is handed to both the StagePanel and its ScrollView.
        view.GetComponent<ScrollView>().contentTFM = stages.contentTFM;
        stages.page = Rect("StagePage", stages.contentTFM, 1920, 800, typeof(StagePage)).GetComponent<StagePage>();
        // Ten cells, Cell1 to Cell10, each with a number label, a lock picture and three stars.
        stages.page.cells = new StageCell[10];
        for (int i = 0; i < 10; i++)
        {
            StageCell cell = Rect("Cell" + (i + 1), stages.page.transform, 150, 150, typeof(Image), typeof(StageCell)).GetComponent<StageCell>();
            cell.textId = Label("textId", cell.transform);
            cell.imageLock = Picture("lock", cell.transform, "lock");
            cell.stars = new[] { Picture("star1", cell.transform, "star"), Picture("star2", cell.transform, "star"), Picture("star3", cell.transform, "star") };
            stages.page.cells[i] = cell;
        }
    }

    static void BuildStore(Transform canvas)
    {
        StorePanel store = Panel<StorePanel>(canvas);
        store.textStar = Label("textStar", store.transform);
        Button("Back", store.transform, store, "ButtonBack_Click");
        RectTransform scroll = Rect("ScrollRect", store.transform, 1920, 700, typeof(ScrollRect));
        // The content holds a single BikeBox, laid out horizontally with 80 units of spacing.
        store.contentTFM = Rect("content", scroll, 474, 700, typeof(SmartSize), typeof(HorizontalLayoutGroup));
        store.contentTFM.GetComponent<HorizontalLayoutGroup>().spacing = 80;
        BikeBox box = Rect("BikeBox", store.contentTFM, 474, 498, typeof(Button), typeof(BikeBox)).GetComponent<BikeBox>();
        // Clicking the box calls OnFocus, while its inner "button" calls Button_Click.
        box.GetComponent<Button>().onClick.AddPersistentListener(box, "OnFocus");
        store.bikeBox = box;
        box.TFM = (RectTransform)box.transform;
        box.ContentTFM = Rect("content", box.transform, 474, 498);
        box.imageBackground = Picture("bg", box.ContentTFM, "box");
        box.imageIcon = Picture("icon", box.ContentTFM);
        box.textBikeName = Label("name", box.ContentTFM);
        box.objectInfo = Rect("info", box.ContentTFM).gameObject;
        box.textMaxSpeed = Label("maxSpeed", box.objectInfo.transform);
        box.textAccSpeed = Label("accSpeed", box.objectInfo.transform);
        box.textControl = Label("control", box.objectInfo.transform);
        box.objectLock = Rect("lock", box.ContentTFM).gameObject;
        box.textLock = Label("textLock", box.objectLock.transform);
        Button button = Button("button", box.ContentTFM, box, "Button_Click");
        box.objectButton = button.gameObject;
        // textButton is the "Text" label that the Button helper put under the inner button.
        box.textButton = button.GetComponentInChildren<Text>();
        box.objectSelected = Picture("selected", box.ContentTFM, "selected").gameObject;
        // The selected mark and the inner button both start hidden.
        box.objectSelected.SetActive(false);
        box.objectButton.SetActive(false);
    }

    static void BuildGame(Transform canvas)
    {
        GamePanel game = Panel<GamePanel>(canvas);
        Transform content = Rect("content", game.transform, 1920, 1080);
        game.objTips = Label("tips", content, "点击屏幕开始").gameObject;
        // The start tip fades between white and transparent. Loop -1 with Yoyo repeats for as long
        // as the tween lives.
        TweenColor blink = game.objTips.AddComponent<TweenColor>();
        blink.beginColor = Color.white;
        blink.endColor = new Color(1, 1, 1, 0);
        blink.loop = -1;
        blink.loopType = LoopType.Yoyo;
        game.textTimer = Label("timer", content);
        Button("Pause", content, game, "ButtonPause_Click");
        Button("Restart", content, game, "ButtonRestart_Click");
        foreach (string name in new[] { "ButtonLeft", "ButtonRight", "ButtonSpeedUp", "ButtonSpeedDown" })
        {
            // The four long-press controls get no listeners here; they carry only an Image and a
            // LongPressButton.
            Rect(name, content, 160, 160, typeof(Image), typeof(LongPressButton));
        }
    }

    static SpriteRenderer Sprite(string name, Transform parent, Vector2 position, float width = 1, float height = 1)
    {
        SpriteRenderer sr = Make(name, parent, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        // The sprite is positioned locally and named after its object, with the given world size.
        sr.transform.localPosition = position;
        sr.sprite = new Sprite(name, width, height);
        return sr;
    }

    /// <summary>"Clear" holds a camera; "1" to "60" share one placeholder stage.</summary>
    static void BuildScene(string name)
    {
        // Every scene gets a camera tagged MainCamera at z -10, which is how Camera.main finds it.
        Transform camera = Make("Main Camera", null, typeof(Camera)).transform;
        camera.gameObject.tag = "MainCamera";
        camera.position = new Vector3(0, 0, -10);
        // "Clear" stops after the camera. Any other name, not only "1" to "60", builds the same
        // stage.
        if (name == "Clear")
        {
            return;
        }

        Transform background = Make("Background", null, typeof(Follow)).transform;
        background.GetComponent<Follow>().target = camera;
        for (int layer = 0; layer < 2; layer++)
        {
            Transform strip = Make("Layer" + (layer + 1), background, typeof(SpriteCycle), typeof(SpriteCycleParallax)).transform;
            // Layer1 gets a factor of -0.2 and Layer2 -0.5. Each layer holds three 8-by-5
            // background sprites, and the whole background follows the camera.
            strip.GetComponent<SpriteCycleParallax>().factor = new Vector2(-0.2f - 0.3f * layer, 0);
            for (int i = 0; i < 3; i++)
            {
                strip.GetComponent<SpriteCycle>().spriteRenderers.Add(Sprite("bg" + (layer + 1) + "_" + (i + 1), strip, Vector2.zero, 8, 5));
            }
        }

        GameController controller = new GameObject("Stage", typeof(GameController)).GetComponent<GameController>();
        controller.startPoint = Make("StartPoint", controller.transform).transform;
        controller.startPoint.position = StartPoint;
        OpeningAni opening = Sprite("OpeningAni", controller.transform, Vector2.zero, 4, 2).gameObject.AddComponent<OpeningAni>();
        // The opening sprite grows from scale 0 at 12 units right of the start to scale 1 above
        // the start, both at height 4.
        opening.startPoint = new Vector3(StartPoint.x + 12, 4, 0);
        opening.startScale = Vector3.zero;
        opening.endPoint = new Vector3(StartPoint.x, 4, 0);
        opening.endScale = Vector3.one;
        controller.openingAni = opening;

        Transform roads = Make("Road", controller.transform).transform;
        for (int r = 0; r < Track.Length; r++)
        {
            Road road = Make("Road" + (r + 1), roads, typeof(LineRenderer), typeof(Road)).GetComponent<Road>();
            road.lineRender = road.GetComponent<LineRenderer>();
            Vector2[] points = Track[r];
            for (int i = 0; i < points.Length; i++)
            {
                GameObject point = Make("p" + i, road.transform);
                point.transform.position = points[i];
                // Every point except the last gets a collider covering the segment to the next
                // point. For p0 of the first piece, (0,0) to (6,1.2), the offset is (3, 0.6) and
                // the size is (6, 1.4).
                if (i + 1 < points.Length)
                {
                    Collider2D ground = point.AddComponent<Collider2D>();
                    ground.offset = (points[i + 1] - points[i]) * 0.5f;
                    ground.size = new Vector2(points[i + 1].x - points[i].x, Math.Abs(points[i + 1].y - points[i].y) + 0.2f);
                }
            }
        }
        Transform flag = Sprite("Flag", roads, FlagPoint, 1, 2).transform;
        // The flag is a child of "Road", tagged "Flag", with a 1-by-6 collider.
        flag.gameObject.tag = "Flag";
        flag.gameObject.AddComponent<Collider2D>().size = new Vector2(1, 6);
    }

    /// <summary>"Prefab/BikeN": a bike whose power grows with N; its own object is the body, with wheels at Bike's offsets and an inactive rider.</summary>
    static GameObject BuildPrefab(string path)
    {
        // "Prefab/Bike" is 11 characters, so Substring(11) is the number. Any other path, or a
        // non-numeric suffix, returns null. For example, "Prefab/Bike3" gives n 3: power 176,
        // acceleration 33 and braking 42.
        if (!path.StartsWith("Prefab/Bike") || !int.TryParse(path.Substring(11), out int n))
        {
            return null;
        }
        var bike = new GameObject("Bike" + n, typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(TweenSprite), typeof(BikeController), typeof(BikeBody));
        BikeController controller = bike.GetComponent<BikeController>();
        controller.maxPower = 140 + 12 * n;
        controller.maxAcceleration = 24 + 3 * n;
        controller.maxBreaking = 30 + 4 * n;
        TweenSprite frames = bike.GetComponent<TweenSprite>();
        frames.render = bike.GetComponent<SpriteRenderer>();
        frames.sprites = new[] { new Sprite("frame1", 2, 1), new Sprite("frame2", 2, 1), new Sprite("frame3", 2, 1) };

        // The bike's own transform is the body, and both wheels and the rider are its children.
        controller.bodyTFM = bike.transform;
        bike.AddComponent<Collider2D>().size = new Vector2(1.4f, 0.6f);
        controller.frontWheelTFM = Make("frontWheel", bike.transform, typeof(WheelState), typeof(Collider2D)).transform;
        controller.frontWheelTFM.localPosition = new Vector3(0.598f, -0.6f);
        controller.backWheelTFM = Make("backWheel", bike.transform, typeof(WheelState), typeof(Collider2D)).transform;
        controller.backWheelTFM.localPosition = new Vector3(-0.534f, -0.6f);
        GameObject man = Make("man", bike.transform, typeof(Rigidbody2D));
        Sprite("rider", man.transform, new Vector2(0, 0.6f));
        // The rider starts inactive; its Rigidbody2D is handed to the controller as man.
        man.SetActive(false);
        controller.man = man.GetComponent<Rigidbody2D>();
        return bike;
    }
}
