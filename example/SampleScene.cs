// The host's part: the objects, components and inspector values that the scene SampleScene would
// hold, wired as the scene would wire them. Prefabs, materials, clips and sprites are blank placeholders.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class SampleScene
{
    static GameObject Obj(string name, Transform parent, Vector3 position = default, bool active = true, bool ui = false)
    {
        var go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        go.transform.SetParent(parent, false);
        go.transform.localPosition = position;
        go.SetActive(active);
        return go;
    }

    // Inspector values of private serialised fields.
    static void Set(object target, string field, object value)
    {
        for (var type = target.GetType(); type != null; type = type.BaseType)
            if (type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) is FieldInfo f) { f.SetValue(target, value); return; }
        throw new MissingFieldException(target.GetType().Name, field);
    }

    static Material Mat(string name) => new Material((Shader)null) { name = name };
    static Text Txt(string name, Transform parent, string text = "") { var t = Obj(name, parent, ui: true).AddComponent<Text>(); t.text = text; return t; }
    static Image Img(string name, Transform parent, bool active = true) => Obj(name, parent, active: active, ui: true).AddComponent<Image>();
    static GameObject Panel(string name, Transform parent, bool active) => Img(name, parent, active).gameObject;
    static TextMesh Mesh(string name, Transform parent, Vector3 position) => Obj(name, parent, position).AddComponent<TextMesh>();
    static InputField Input(string name, Transform parent) => Obj(name, parent, ui: true).AddComponent<InputField>();

    static Button Btn(string name, Transform parent, string label, Action onClick = null, bool active = true)
    {
        var go = Panel(name, parent, active);
        var button = go.AddComponent<Button>();
        Txt("Text", go.transform, label);
        if (onClick != null) button.onClick.AddListener(() => onClick());
        return button;
    }

    static GameObject Block(string name, Transform parent)
    {
        var go = Obj(name, parent);
        go.AddComponent<MeshRenderer>().sharedMaterial = Mat(name);
        go.AddComponent<BoxCollider>();
        go.AddComponent<Rigidbody>().useGravity = false;
        return go;
    }

    static GameObject Pieces(string name, Transform parent, int count)
    {
        var go = Obj(name, parent);
        for (int i = 0; i < count; i++)
        {
            var piece = Block("piece" + i, go.transform);
            piece.transform.localPosition = new Vector3((i % 2 - 0.5f) * 0.5f, (i / 2 % 2 - 0.5f) * 0.5f, (i / 4 - 0.5f) * 0.5f);
        }
        return go;
    }

    public static void Build()
    {
        var prefabs = Obj("Prefabs", null, active: false).transform;

        // Camera and audio first: the level generator's Start reads the camera size and plays music.
        var camGo = Obj("Main Camera", null, new Vector3(0, -6.5f, -9.4f));
        camGo.tag = "MainCamera";
        var cam = camGo.AddComponent<Camera>();
        cam.orthographic = true;
        var camBody = camGo.AddComponent<Rigidbody>();
        camBody.useGravity = false;
        var camController = camGo.AddComponent<MyCameraController>();
        camController.mainCam = cam;
        camController.cameraRigidBody = camBody;
        camController.TopDistanceOfCameCenter = 7f;
        var bottom = Obj("BottomBlock", camGo.transform, new Vector3(0, -6.7f, 12.9f));
        bottom.AddComponent<BoxCollider>().size = new Vector3(10, 0.1f, 10);
        bottom.AddComponent<BottomBlock>();
        camController.bottomBlock = bottom.transform;
        camGo.AddComponent<CameraShaker>();

        var audioManager = Obj("AudioManager", null).AddComponent<AudioManager>();
        foreach (var clip in new[] { "victory", "click", "defeat", "back" }) Set(audioManager, clip, new AudioClip { name = clip });
        Set(audioManager, "general", new List<AudioClip> { new AudioClip { name = "general0" }, new AudioClip { name = "general1" } });

        var vfx = Obj("VFX", null).AddComponent<VFXController>();
        vfx.ballStartParticle = Obj("BallStartFX", vfx.transform).AddComponent<ParticleSystem>();
        vfx.victory_left = Obj("VictoryLeft", vfx.transform).AddComponent<ParticleSystem>();
        vfx.victory_right = Obj("VictoryRight", vfx.transform).AddComponent<ParticleSystem>();
        vfx.ballRunParticle = Obj("BallRunFX", vfx.transform);

        // The player's ball, under a holder that sets its start place.
        var playerRoot = Obj("Player", null, new Vector3(0, -10f, 3.5f)).transform;
        var ball = Obj("Sphere", playerRoot);
        ball.tag = "Player";
        ball.layer = LayerMask.NameToLayer("Player");
        var ballBody = ball.AddComponent<Rigidbody>();
        ballBody.useGravity = false;
        ballBody.drag = 1.8f;
        ballBody.constraints = RigidbodyConstraints.FreezeAll;
        ball.AddComponent<SphereCollider>();
        ball.AddComponent<MeshRenderer>().sharedMaterial = Mat("ball");
        var player = ball.AddComponent<PlayerController>();
        var touch = ball.AddComponent<TouchController>();
        touch.rb = ballBody;
        player.touchController = touch;
        player.glowMaterial = Mat("glow");
        player.fracturedBallPref = Pieces("ShatteredBall", prefabs, 8);
        var shell = Pieces("BallShell", prefabs, 2);
        var fade = shell.AddComponent<ShellFadeOut>();
        fade.fractureMat = Mat("shell");
        fade.shellParts = new[] { shell.transform.GetChild(0).gameObject, shell.transform.GetChild(1).gameObject };
        player.ballShellPref = shell;

        var shadow = camGo.AddComponent<SimpleShadowMap>();
        shadow.playertrans = ball.transform;
        shadow.baseParent = playerRoot;

        // The UI.
        var canvas = Obj("Canvas", null, ui: true).AddComponent<Canvas>().transform;
        var ui = canvas.gameObject.AddComponent<UIManager>();
        ui.btns = new UIManager.Buttons();
        ui.imgs = new UIManager.Images();
        ui.panels = new UIManager.Panels();
        ui.txts = new UIManager.Texts();
        ui.inps = new UIManager.InputFields();
        var p = ui.panels;
        p.pnl_inGame = Panel("pnl_inGame", canvas, true);
        p.pnl_menu = Panel("pnl_menu", canvas, true);
        p.pnl_touch = Panel("pnl_touch", canvas, true);
        p.pnl_continue = Panel("pnl_continue", canvas, false);
        p.pnl_restart = Panel("pnl_restart", canvas, false);
        p.pnl_gameEnd = Panel("pnl_gameEnd", canvas, false);
        p.pnl_pause = Panel("pnl_pause", canvas, false);
        p.pnl_pause_root = Panel("pnl_pause_root", p.pnl_pause.transform, true);

        var t = ui.txts;
        var inGame = p.pnl_inGame.transform;
        ui.imgs.img_bar = Img("img_bar", inGame);
        ui.imgs.img_bar.fillAmount = 0;
        t.txt_score = Txt("txt_score", inGame, "0");
        t.txt_lvlStart = Txt("txt_lvlStart", inGame);
        t.txt_lvlEnd = Txt("txt_lvlEnd", inGame);
        t.txt_coin = Txt("txt_coin", inGame);
        ui.imgs.img_flash = Img("img_flash", canvas, false);

        var menu = p.pnl_menu.transform;
        var b = ui.btns;
        b.btn_setting = Btn("btn_setting", menu, "");
        b.btn_sound = Btn("btn_sound", menu, "");
        ui.imgs.img_sound_diable = Img("img_sound_disable", b.btn_sound.transform);
        b.btn_vibrate = Btn("btn_vibrate", menu, "");
        ui.imgs.img_vib_disable = Img("img_vib_disable", b.btn_vibrate.transform);
        b.btn_fivestars = Btn("btn_fivestars", menu, "");
        b.btn_noAds = Btn("btn_noAds", menu, "");
        b.btn_leisure = Btn("btn_leisure", menu, "");
        b.btn_exchange = Btn("btn_exchange", menu, "");
        // The settings buttons' tweens, played forward and backward by the settings button.
        var slide = b.btn_sound.gameObject.AddComponent<TweenAnchorPos>();
        slide.to = new Vector2(0, -150);
        var grow = b.btn_vibrate.gameObject.AddComponent<TweenScale>();
        grow.from = Vector2.zero;
        grow.to = Vector2.one;
        var tint = b.btn_fivestars.gameObject.AddComponent<TweenColor>();
        tint.from = Color.clear;
        tint.to = Color.white;
        b.btn_noAds.gameObject.AddComponent<Text>();
        b.btn_noAds.gameObject.AddComponent<TweenText>().text = "NO ADS";
        ui.handAnimation = Obj("hand", menu, new Vector3(160, -300, 0), ui: true);
        ui.handAnimation.AddComponent<Image>();

        var cont = p.pnl_continue.transform;
        b.btn_continue = Btn("btn_continue", cont, "");
        b.btn_noThanks = Btn("btn_noThanks", cont, "");
        t.txt_timer = Txt("txt_timer", cont);
        ui.imgs.img_continueCountDownBar = Img("img_countDownBar", cont);
        t.txt_continueQ = Txt("txt_continueQ", cont);
        t.txt_continueStage = Txt("txt_continueStage", cont);
        t.txt_continueBest = Txt("txt_continueBest", cont);

        var restart = p.pnl_restart.transform;
        b.btn_restart = Btn("btn_restart", restart, "");
        t.txt_restartStage = Txt("txt_restartStage", restart);
        t.txt_restartBest = Txt("txt_restartBest", restart);
        t.txt_tapToRestart = Txt("txt_tapToRestart", restart);
        ui.nativeAdPosition = Img("nativeAdPosition", restart).gameObject;
        ui.nativeAdPosition.GetComponent<RectTransform>().sizeDelta = new Vector2(600, 400);

        var pause = p.pnl_pause.transform;
        b.btn_tap_continue = Btn("btn_tap_continue", pause, "");
        t.txt_tap_continue = Txt("txt_tap_continue", pause);
        t.txt_resume_time = Txt("txt_resume_time", pause);

        ui.tips.root = Obj("tip", canvas, active: false, ui: true);
        ui.tips.img = ui.tips.root.AddComponent<Image>();
        ui.tips.txt = Txt("txt_tip", ui.tips.root.transform);

        // World-space texts and the height lines.
        t.swipeText = Mesh("swipeText", null, new Vector3(0, -8f, 0));
        t.swipeText.gameObject.SetActive(false);
        t.txt_welcome = Mesh("txt_welcome", null, new Vector3(0, -4f, 0));
        t.successRate = Mesh("successRate", null, new Vector3(0, -5f, 0));
        t.bestLine = Obj("bestLine", null, active: false);
        Mesh("bestText", t.bestLine.transform, Vector3.zero);
        t.line25 = Obj("line25", null, active: false);
        t.line50 = Obj("line50", null, active: false);
        t.line75 = Obj("line75", null, active: false);

        // Game manager and level generator.
        var gm = Obj("GameManager", null).AddComponent<GameManager>();
        gm.uiManager = ui;
        gm.cameraController = camController;
        gm.endLevelParticle = vfx.victory_left;
        gm.backgroundStars = Obj("BackgroundStars", null, active: false);
        gm.leftBorder = Obj("LeftBorder", null, new Vector3(-3.95f, 0, 3.5f));
        gm.leftBorder.AddComponent<BoxCollider>();
        gm.rightBorder = Obj("RightBorder", null, new Vector3(3.95f, 0, 3.5f));
        gm.rightBorder.AddComponent<BoxCollider>();

        var lg = Obj("LevelGenerator", null).AddComponent<LevelGenerator>();
        gm.levelGenerator = lg;
        lg.playerController = player;
        lg.levelOrder = new[] { "700", "701" };
        lg.materials = new Material[6];
        for (int i = 0; i < 6; i++) lg.materials[i] = Mat("mat" + i);
        lg.floorMaterial = Mat("floor");
        lg.holeMaterial = Mat("hole");
        lg.physMats = new[] { new PhysicMaterial { name = "noFriction" }, new PhysicMaterial { name = "friction" } };
        lg.finishLine = Obj("FinishLine", null, new Vector3(0, 0, 3.5f));
        lg.finishLine.tag = "Finish";
        lg.finishLine.AddComponent<BoxCollider>().isTrigger = true;

        const string shapes = "KCDUSHXAWZQGPLRE";
        lg.obstacles = new GameObject[shapes.Length];
        lg.fracturedObstacles = new GameObject[shapes.Length];
        for (int i = 0; i < shapes.Length; i++)
        {
            var shape = shapes[i].ToString();
            lg.fracturedObstacles[i] = Pieces("Fractured" + shape, prefabs, 4);
            if (shape == "G")
            {
                // The colour gate: a trigger with its four parts.
                var gate = Obj("Gate", prefabs);
                gate.AddComponent<BoxCollider>().isTrigger = true;
                for (int k = 0; k < 4; k++) Obj("part" + k, gate.transform, active: false).AddComponent<MeshRenderer>().sharedMaterial = Mat("gate" + k);
                gate.AddComponent<ColorSwap>();
                lg.obstacles[i] = gate;
            }
            else if (shape == "H")
            {
                // The hole: its parts, and the trigger that changes the layer of what enters it.
                var holeGo = Obj("Hole", prefabs);
                var hole = holeGo.AddComponent<Hole>();
                Transform Part(string name, bool active = true) { var part = Obj(name, holeGo.transform, active: active); part.AddComponent<MeshRenderer>().sharedMaterial = lg.holeMaterial; return part.transform; }
                hole.bridge = Part("bridge");
                hole.leftHalfCircle = Part("leftHalfCircle");
                hole.rightHalfCircle = Part("rightHalfCircle");
                hole.leftWall = Part("leftWall", false);
                hole.rightWall = Part("rightWall", false);
                hole.layerChanger = Part("layerChanger");
                hole.layerChanger.gameObject.AddComponent<BoxCollider>().isTrigger = true;
                hole.layerChanger.gameObject.AddComponent<HoleTrigger>();
                lg.obstacles[i] = holeGo;
            }
            else
            {
                var block = Block("Obstacle" + shape, prefabs);
                block.AddComponent<BaseObstacle>();
                lg.obstacles[i] = block;
            }
        }

        // The rate popup, hidden until the game shows it.
        var rateGo = Panel("pnl_rate", canvas, false);
        var rate = rateGo.AddComponent<RateManager>();
        gm.rateManager = rate;
        rate.emptyStar = new Sprite { name = "emptyStar" };
        rate.filledStar = new Sprite { name = "filledStar" };
        rate.starHolder = Obj("stars", rateGo.transform, ui: true).transform;
        for (int i = 0; i < 5; i++)
        {
            Button star = null;
            star = Btn("btn_star" + i, rate.starHolder, "", () => rate.OnClickStarButton(star));
        }
        Btn("btn_rate", rateGo.transform, "RATE", rate.OnClickRateButton);
        Btn("btn_submit", rateGo.transform, "SUBMIT", rate.OnClickSubmitButton);
        Btn("btn_close", rateGo.transform, "X", () => { rate.CloseAndroidPopup(); rateGo.SetActive(false); });
        ui.inps.inp_review = Input("inp_review", rateGo.transform);
        ui.inps.inp_review.gameObject.SetActive(false);
        ui.inps.inp_review.onEndEdit.AddListener(_ => rate.OnInputEndReview(ui.inps.inp_review));
        t.txt_rate = Txt("txt_rate", rateGo.transform, "Rate us");
        t.txt_review = Txt("txt_review", rateGo.transform, "How can we make it better?");
        t.txt_review.gameObject.SetActive(false);

        // The build mode (admin) panel and its buttons.
        var build = Obj("BuildManager", canvas, ui: true).AddComponent<BuildManager>();
        build.levelGenerator = lg;
        build.buildButton = Btn("btn_build", canvas, "BUILD", build.BuildButtonOnClick, false);
        build.buildButtonImg = build.buildButton.GetComponent<Image>();
        ui.buildButton = build.buildButton.gameObject;
        ui.restartButton = Btn("btn_adminRestart", canvas, "RESTART", () => GameManager.instance.resetGame(), false).gameObject;
        build.buildPanel = Panel("pnl_build", canvas, false);
        var bp = build.buildPanel.transform;
        build.appVersionText = Txt("txt_version", bp);
        build.levelNoInput = Input("inp_levelNo", bp);
        build.levelNoInput.onEndEdit.AddListener(_ => build.OnLevelNoInput(build.levelNoInput));
        var theme = Input("inp_theme", bp);
        theme.onEndEdit.AddListener(_ => build.OnThemeNoInput(theme));
        var speed = Input("inp_camSpeed", bp);
        speed.onEndEdit.AddListener(_ => build.OnCameraSpeedInput(speed));
        var sensitivity = Input("inp_sensitivity", bp);
        sensitivity.onEndEdit.AddListener(_ => build.OnSensitivityInput(sensitivity));
        Btn("btn_arrowUp", bp, "+", () => build.ArrowButtonsOnClick(1));
        Btn("btn_arrowDown", bp, "-", () => build.ArrowButtonsOnClick(-1));
        build.nextLevelButton = Btn("btn_nextLevel", bp, ">", build.OnButtonClickNextLevel);
        build.prevLevelButton = Btn("btn_prevLevel", bp, "<", build.OnButtonClickPrevLevel);
        build.prevLevelButton.interactable = false;

        // The on-screen log and the FPS label.
        var logGo = Obj("Log", canvas, ui: true);
        var log = logGo.AddComponent<Log>();
        log.bg = logGo.AddComponent<RawImage>();
        log.list = Obj("list", logGo.transform, ui: true).transform;
        log.template = Obj("row", log.list, active: false, ui: true);
        Txt("Text", log.template.transform);
        log.btn = Btn("btn_log", logGo.transform, "Show");
        log.txt_btn = log.btn.GetComponentInChildren<Text>();
        Obj("FPS", null).AddComponent<FpsShow>();

        // Field helpers: the line spawner and a collider it removes.
        var spawner = Obj("LineSpawner", null, new Vector3(0, 8f, 3.5f)).AddComponent<LineSpawner>();
        spawner.gameObject.AddComponent<BoxCollider2D>();
        spawner.levelGenerator = lg;
        var creator = Obj("Creator", null, new Vector3(0, 8f, 3.5f));
        creator.tag = "Creator";
        creator.AddComponent<BoxCollider2D>();

        Obj("EventSystem", null).AddComponent<EventSystem>();
    }
}
