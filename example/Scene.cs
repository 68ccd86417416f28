// The engine's part, played here in Unity's stead: builds the game's scene and prefabs as the editor
// would hold them (blank art), delivers taps, typing and drags, runs the frames and prints the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class Scene
{
    public Camera camera;
    public DefineUI defineUI;
    public MainMenu mainMenu;
    public PurchaseMenu purchaseMenu;
    public WordGameUI wordGameUI;
    public WordGameMenu wordGameMenu;
    public ActionGameUI actionGameUI;
    public ActionGameMenu actionGameMenu;
    public ActionGameLayer actionGameLayer;

    /// <summary>A new scene on the define screen, its objects awake; no frame has run yet.</summary>
    public static Scene Build()
    {
        Engine.NewScene();
        BuildPrefabs();
        var s = new Scene();
        var root = new GameObject("Scene");
        root.SetActive(false);
        var scene = root.transform;

        s.camera = Go("Main Camera", scene).AddComponent<Camera>();
        s.camera.transform.localPosition = new Vector3(0, 0, -10);
        var store = Go("Store", scene).AddComponent<PurchaseManager>();

        var defineLayer = Go("DefineLayer", scene).AddComponent<DefineLayer>();
        defineLayer.RenderCam = s.camera;
        defineLayer.DogeBG = Art(Go("DogeBG", defineLayer.transform), 5.625f, 10);

        var wordLayer = Go("WordGameLayer", scene, active: false).AddComponent<WordGameLayer>();
        wordLayer.RenderCam = s.camera;
        wordLayer.DogeBG = Art(Go("DogeBG", wordLayer.transform), 5.625f, 10);
        Transform Anchor(string name, float x, float y) => Go(name, wordLayer.transform, x, y).transform;
        wordLayer.particleAnchor = Anchor("ParticleAnchor", 0, 0);
        wordLayer.AnchorLeftMid = Anchor("AnchorLeftMid", -2, 0);
        wordLayer.AnchorBottomRight = Anchor("AnchorBottomRight", 2, -4);
        wordLayer.AnchorBottomLeft = Anchor("AnchorBottomLeft", -2, -4);
        wordLayer.AnchorTopRight = Anchor("AnchorTopRight", 2, 4);
        wordLayer.AnchorTopLeft = Anchor("AnchorTopLeft", -2, 4);
        wordLayer.AnchorRightMid = Anchor("AnchorRightMid", 2, 0);

        var actionLayer = Go("ActionGameLayer", scene, active: false);
        var layer = s.actionGameLayer = actionLayer.AddComponent<ActionGameLayer>();
        actionLayer.AddComponent<AudioSource>();
        layer.mainCamera = s.camera;
        var hitBox = layer.dogeHeroHb = Go("DogeHeroHitBox", actionLayer.transform).AddComponent<DogeHeroHitBox>();
        hitBox.mainCamera = s.camera;
        hitBox.actionGameLayer = layer;
        hitBox.tranny = hitBox.transform;
        hitBox.sr = Art(hitBox.gameObject, 1.5f, 1.5f);
        hitBox.sr.color = new Color(0, 1, 0, 0.4f);
        var shrink = hitBox.gameObject.AddComponent<Animator>();
        shrink.enabled = false;
        shrink.AddState("DogeHitAreaToEarf", At(1, "DoneShrinkingIntoEarf"));
        var hero = hitBox.dogeHero = Go("DogeHero", hitBox.transform).AddComponent<DogeHero>();
        hero.actionGameLayer = layer;
        hero.sr = Art(hero.gameObject, 1, 1);
        hero.gameObject.AddComponent<Collider2D>();
        hero.gameObject.AddComponent<Animator>();
        layer.spawnPoolGO = Go("SpawnPool", actionLayer.transform);
        layer.enemyPoolGO = Go("EnemyPool", actionLayer.transform);
        layer.earf = Go("Earf", actionLayer.transform).AddComponent<Earf>();
        layer.earf.actionGameLayer = layer;
        layer.earf.gameObject.AddComponent<Animator>().AddState("EarfIntro", At(2, "EarthFinishedExpanding"), At(4, "EarthDoneAnimating"));
        layer.twinkleSystems = Enumerable.Range(0, 4).Select(i => Go("Twinkle" + i, actionLayer.transform).AddComponent<ParticleSystem>()).ToArray();

        var canvas = Go("Canvas", scene, 270, 480).transform;

        var define = s.defineUI = Go("DefineUI", canvas).AddComponent<DefineUI>();
        var d = define.transform;
        Button("Background", d, define.DidTap);
        define.TitleText = Label("TitleText", d);
        define.DefTexts = Enumerable.Range(0, 5).Select(i => Label("DefText" + i, d)).ToArray();
        foreach (var text in define.DefTexts)
        {
            text.enabled = false;
            text.gameObject.AddComponent<Animator>();
        }
        define.MenuButton = Animated(Button("Menu", d, define.DidTapMenu));
        define.DefineButton = Animated(Button("Define", d, define.DidTapDefine));
        define.HideUIButton = Animated(Button("HideUI", d, define.HideUI));

        var menu = s.mainMenu = Go("MainMenu", canvas, active: false).AddComponent<MainMenu>();
        var m = menu.transform;
        ((RectTransform)m).sizeDelta = new Vector2(400, 700);
        define.Menu = menu.gameObject;
        menu.DefineUIGO = define.gameObject;
        menu.DefineLayer = defineLayer.gameObject;
        menu.Btns = new[] {
            Button("Random", m, menu.DidTapRandomButton), Button("Refresh", m, menu.DidTapRefreshButton),
            Button("WordGame", m, menu.DidTapWordGameButton), Button("ActionGame", m, menu.DidTapActionGameButton),
            Button("Music", m, menu.DidTapMusicButton), Button("Purchase", m, menu.DidTapPurchaseButton),
            Button("Back", m, menu.DidTapBackButton)
        };
        foreach (var button in menu.Btns)
            ((RectTransform)button.transform).sizeDelta = new Vector2(300, 80);
        menu.RandomButton = menu.Btns[0].gameObject;
        menu.RefreshButton = menu.Btns[1].gameObject;

        var music = menu.MusicMenu = Go("MusicMenu", canvas, active: false);
        Label("MusicTitle", music.transform, "Music");
        Button("Back", music.transform, () => { music.SetActive(false); menu.gameObject.SetActive(true); });

        var purchase = s.purchaseMenu = Go("PurchaseMenu", canvas, active: false).AddComponent<PurchaseMenu>();
        var p = purchase.transform;
        menu.purchaseMenu = purchase.gameObject;
        purchase.mainMenu = menu.gameObject;
        purchase.purchaseManager = store;
        purchase.throbber = Go("Throbber", p, active: false);
        purchase.throbber.AddComponent<Image>();
        Button("Purchase", p, purchase.DidTapPurchase);
        purchase.restoreButton = Button("Restore", p, purchase.DidTapRestore);
        Button("Back", p, purchase.DidTapBack);

        var wordUI = s.wordGameUI = Go("WordGameUI", canvas, active: false).AddComponent<WordGameUI>();
        var w = wordUI.transform;
        wordUI.wordGameLayer = wordLayer;
        wordUI.dogeBG = wordLayer.DogeBG;
        wordUI.ScoreText = Label("ScoreText", w);
        wordUI.dogeTimer = Go("DogeTimer", w, active: false).AddComponent<DogeTimer>();
        wordUI.dogeTimer.timerText = wordUI.dogeTimer.gameObject.AddComponent<Text>();
        wordUI.DefButtons = Enumerable.Range(0, 3).Select(i => Animated(Button("Guess" + i, w, () => wordUI.DidTapGuess(i)))).ToArray();
        foreach (var button in wordUI.DefButtons)
            Label("Word", button.transform);
        wordUI.DefTexts = Enumerable.Range(0, 5).Select(i => Label("DefText" + i, w)).ToArray();
        Button("Menu", w, wordUI.DidTapMenu);
        Button("Cheat", w, wordUI.DidTapCheat);

        var wordMenu = s.wordGameMenu = Go("WordGameMenu", canvas, active: false).AddComponent<WordGameMenu>();
        menu.WordGameMenu = wordUI.wordGameMenu = wordMenu.gameObject;
        wordMenu.mainMenuGO = menu.gameObject;
        wordMenu.wordGameUI = wordUI;
        wordMenu.wordGameLayer = wordLayer.gameObject;
        wordMenu.HighScoreLabel = Label("HighScore", wordMenu.transform);
        wordMenu.RankLabel = Label("Rank", wordMenu.transform);
        Button("Play", wordMenu.transform, wordMenu.DidTapPlayButton);
        Button("Back", wordMenu.transform, wordMenu.DidTapBackButton);

        var actionUI = s.actionGameUI = Go("ActionGameUI", canvas, active: false).AddComponent<ActionGameUI>();
        var a = actionUI.transform;
        layer.actionGameUI = actionUI;
        actionUI.actionGameLayer = layer;
        actionUI.descriptionText = Label("Description", a, "drag the doge to play").gameObject;
        actionUI.botLeftGo = Go("BotLeft", a, -270, -480);
        actionUI.topRightGo = Go("TopRight", a, 270, 480);
        actionUI.levelText = Label("LevelText", a, "Level: 1");
        actionUI.levelText.gameObject.AddComponent<Animator>();
        actionUI.heartContainer = Go("HeartContainer", a, -200, 430).AddComponent<HeartContainer>();
        actionUI.heartContainer.hearts = Enumerable.Range(0, 5).Select(i => Heart(actionUI.heartContainer.transform, i)).ToArray();
        Button("Menu", a, actionUI.DidTapMenuButton);
        actionUI.congratsPanel = Go("CongratsPanel", a, active: false);
        Label("Congrats", actionUI.congratsPanel.transform, "wow such win");
        Button("OK", actionUI.congratsPanel.transform, actionUI.HideCongratsScreen);

        var actionMenu = s.actionGameMenu = Go("ActionGameMenu", canvas, active: false).AddComponent<ActionGameMenu>();
        menu.ActionGameMenu = actionUI.actionGameMenu = actionMenu.gameObject;
        actionMenu.mainMenuGO = menu.gameObject;
        actionMenu.actionGameUI = actionUI;
        actionMenu.actionGameLayer = actionLayer;
        actionMenu.HighScoreLabel = Label("HighScore", actionMenu.transform);
        actionMenu.RankLabel = Label("Rank", actionMenu.transform);
        actionMenu.trophyImage = Go("Trophy", actionMenu.transform, active: false);
        actionMenu.trophyImage.AddComponent<Image>();
        Button("Play", actionMenu.transform, actionMenu.DidTapPlayButton);
        Button("Back", actionMenu.transform, actionMenu.DidTapBackButton);

        root.SetActive(true);
        return s;
    }

    static void BuildPrefabs()
    {
        var input = Prefab("Prefabs/InputBox").AddComponent<InputBox>();
        input.titleText = Label("Title", input.transform);
        input.messageText = Label("Message", input.transform);
        input.inputField = Go("InputField", input.transform).AddComponent<InputField>();
        Button("OK", input.transform, input.DidTapOK);

        var message = Prefab("Prefabs/MessageBox").AddComponent<MessageBox>();
        message.titleText = Label("Title", message.transform);
        message.messageText = Label("Message", message.transform);
        Button("OK", message.transform, message.DidTapOK);

        var confirm = Prefab("Prefabs/ConfirmBox").AddComponent<ConfirmBox>();
        confirm.titleText = Label("Title", confirm.transform);
        confirm.messageText = Label("Message", confirm.transform);
        Button("Cancel", confirm.transform, confirm.DidTapCancel);
        confirm.confirmButtonText = Label("Label", Button("Confirm", confirm.transform, confirm.DidTapConfirm).transform);

        foreach (var color in new[] { "Blue", "Yellow", "Red" })
        {
            var portal = Prefab("Prefabs/SpawnPortal" + color);
            portal.AddComponent<SpawnPortal>();
            foreach (var side in new[] { "Left", "Right" })
            {
                var main = Go(side, portal.transform).AddComponent<ParticleSystem>().main;
                main.duration = 1;
            }
        }
        foreach (var path in new[] { "Prefabs/DogeEnemy", "Prefabs/DogeItemHealth" })
        {
            var mover = Prefab(path);
            Art(mover, 0.8f, 0.8f);
            mover.AddComponent<Collider2D>();
            mover.AddComponent(path.EndsWith("Enemy") ? typeof(DogeEnemy) : typeof(PIckup));
        }

        var flying = Prefab("Prefabs/FlyingText").AddComponent<FlyingText>();
        flying.text = flying.gameObject.AddComponent<TextMesh>();
        var flight = flying.gameObject.AddComponent<Animator>();
        flight.defaultState = "FlyingTextAnim";
        flight.AddState("FlyingTextAnim", At(1.5f, "FlyingTextAnimationEnded"));

        foreach (var name in new[] { "FireWork", "Aurora", "HealthCollectExplosion", "ImplodingStar", "PurpleCloud", "BlackImplosion", "WordTwinkle", "DarkCloud", "BlueFireWork" })
            Prefab("Prefabs/Particles/" + name).AddComponent<ParticleSystem>();
    }

    static GameObject Go(string name, Transform parent, float x = 0, float y = 0, bool active = true)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        go.SetActive(active);
        return go;
    }

    static GameObject Prefab(string path)
    {
        var go = new GameObject(path.Substring(path.LastIndexOf('/') + 1), typeof(RectTransform));
        Resources.Register(path, go);
        return go;
    }

    static SpriteRenderer Art(GameObject go, float width, float height)
    {
        var art = go.AddComponent<SpriteRenderer>();
        art.size = new Vector2(width, height);
        return art;
    }

    static Text Label(string name, Transform parent, string text = "")
    {
        var label = Go(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Button Button(string name, Transform parent, UnityAction onClick)
    {
        var button = Go(name, parent).AddComponent<Button>();
        button.onClick.AddListener(onClick);
        return button;
    }

    static Button Animated(Button button)
    {
        button.gameObject.AddComponent<Animator>();
        return button;
    }

    static GameObject Heart(Transform parent, int i)
    {
        var heart = Go("Heart" + i, parent, 40 * i, 0, active: i < 3);
        heart.AddComponent<UIHeart>();
        heart.AddComponent<Image>();
        var animator = heart.AddComponent<Animator>();
        animator.AddState("HeartPopAnim", At(0.5f, "PopAnimEnded"));
        animator.AddState("HeartIncreaseAnim", At(0.5f, "IncreaseAnimEnded"));
        return heart;
    }

    static AnimationEvent At(float time, string functionName) => new AnimationEvent { time = time, functionName = functionName };

    public void Frame() => Engine.Step(1f / 60);

    /// <summary>Runs one typed command, then one frame (wait: 60 frames a second); false if it can't.</summary>
    public bool Run(string line)
    {
        var parts = line.Trim().Split(' ', 2);
        var argument = parts.Length > 1 ? parts[1] : "";
        switch (parts[0])
        {
            case "tap":
                if (!Tap(argument))
                    return false;
                break;
            case "type":
                var field = Object.FindObjectsOfType<InputField>().LastOrDefault();
                if (field == null)
                    return false;
                field.text = argument;
                break;
            case "drag":
                var xy = argument.Split(' ').Select(n => float.Parse(n, CultureInfo.InvariantCulture)).ToArray();
                if (!Drag(xy[0], xy[1]))
                    return false;
                break;
            case "wait":
                for (int i = 1; i < Math.Round(float.Parse(argument, CultureInfo.InvariantCulture) * 60); i++)
                    Frame();
                break;
            default:
                return false;
        }
        Frame();
        return true;
    }

    /// <summary>Clicks the newest shown button of that name, as the one on top.</summary>
    bool Tap(string name)
    {
        var button = Object.FindObjectsOfType<Button>().LastOrDefault(b => b.name == name && Shown(b));
        button?.onClick.Invoke();
        return button != null;
    }

    /// <summary>Drags the doge from where it stands to screen point x, y; an open menu blocks it.</summary>
    bool Drag(float x, float y)
    {
        var hitBox = actionGameLayer.dogeHeroHb;
        if (!hitBox.gameObject.activeInHierarchy || actionGameMenu.gameObject.activeInHierarchy)
            return false;
        var pointer = new PointerEventData();
        Input.mousePosition = camera.WorldToScreenPoint(hitBox.transform.position);
        hitBox.OnBeginDrag(pointer);
        Input.mousePosition = new Vector3(x, y, 0);
        hitBox.OnDrag(pointer);
        hitBox.OnEndDrag(pointer);
        return true;
    }

    static bool Shown(Button button) => button.GetComponent<Animator>()?.state != "ButtonHide";

    public string Screen()
    {
        var texts = Object.FindObjectsOfType<Text>().Where(t => t.IsActive() && t.text != "" && t.transform.parent.GetComponent<Button>() == null).Select(t => t.text)
            .Concat(Object.FindObjectsOfType<TextMesh>().Where(t => t.text != "").Select(t => t.text));
        var buttons = Object.FindObjectsOfType<Button>().Where(Shown).Select(b => b.GetComponentInChildren<Text>() is Text label ? b.name + "[" + label.text + "]" : b.name);
        var lines = new List<string> { "texts: " + string.Join(" | ", texts), "buttons: " + string.Join(" ", buttons) };
        var fields = Object.FindObjectsOfType<InputField>();
        if (fields.Length > 0)
            lines.Add("input: " + fields.Last().text);
        var images = Object.FindObjectsOfType<Image>().Where(i => i.GetComponent<UIHeart>() == null).Select(i => i.name).ToList();
        if (images.Count > 0)
            lines.Add("shown: " + string.Join(" ", images));
        if (actionGameUI.gameObject.activeInHierarchy)
            lines.Add("hearts: " + actionGameUI.heartContainer.hearts.Count(h => h.activeSelf));
        if (actionGameLayer.dogeHeroHb.gameObject.activeInHierarchy)
            lines.Add("doge: " + Pixels(actionGameLayer.dogeHeroHb.transform));
        var movers = Object.FindObjectsOfType<DogeEnemy>().Select(e => "enemy " + Pixels(e.transform))
            .Concat(Object.FindObjectsOfType<PIckup>().Select(h => "heart " + Pixels(h.transform))).ToList();
        if (movers.Count > 0)
            lines.Add("enemies: " + string.Join(", ", movers));
        if (wordGameUI.gameObject.activeInHierarchy)
            lines.Add(FormattableString.Invariant($"background: ({wordGameUI.dogeBG.color.r}, {wordGameUI.dogeBG.color.g}, {wordGameUI.dogeBG.color.b})"));
        return string.Join("\n", lines);
    }

    string Pixels(Transform t)
    {
        var point = camera.WorldToScreenPoint(t.position);
        return FormattableString.Invariant($"({point.x:0}, {point.y:0})");
    }
}
