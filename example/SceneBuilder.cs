// The host's part of the game: scene 0 as Unity's scene and prefabs would hold it.
using System;
using System.Collections.Generic;
using System.Reflection;
using SecretIO;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds scene 0 in code: the objects, components and Inspector values of the game's scene and
/// prefabs. Everything is built under an inactive root and activated once wired, so each Awake finds
/// its references set. Prefabs are inactive objects outside the scene. Buttons call the game's
/// methods as the scene's onClick entries would.
/// </summary>
public static class SceneBuilder
{
    /// <summary>
    /// Buttons by object name, read by Tap in Program; Button stores each one here, so a second
    /// button with the same name replaces the first. Build clears it, because the static dictionary
    /// would otherwise keep the buttons of an earlier build.
    /// </summary>
    public static readonly Dictionary<string, Button> buttons = new Dictionary<string, Button>();
    /// <summary>
    /// Input fields by object name, which the type command fills; Input adds each one, and Build
    /// clears the dictionary the same way as the buttons.
    /// </summary>
    public static readonly Dictionary<string, InputField> inputs = new Dictionary<string, InputField>();
    /// <summary>
    /// Read by TouchScreen to pick the stick a finger lands on; it holds the stick returned by
    /// Stick for LeftPad.
    /// </summary>
    public static AnalogController leftStick;
    /// <summary>
    /// The right stick is a DynamicAnalogController, kept here through its base type.
    /// </summary>
    public static AnalogController rightStick;
    /// <summary>
    /// The root of all UI; ScreenObject parents each screen to it, so it must be set before the
    /// first ScreenObject call, and PrintScreen walks the shown texts from here.
    /// </summary>
    public static Transform canvas;

    /// <summary>
    /// Program registers this as scene 0's builder, so it runs each time that scene loads; the
    /// static lookups and the fingers are reset first so that nothing from an earlier load stays.
    /// </summary>
    public static void Build()
    {
        buttons.Clear();
        inputs.Clear();
        TouchScreen.Clear();
        // With no parent the root starts inactive, so no component added below it gets Awake until
        // the root is activated at the end.
        Transform scene = Make("Scene", null).transform;

        GameObject managers = Make("GameManager", scene);
        Values values = managers.AddComponent<Values>();
        // Private serialized fields of the rate settings: afterSession 2 and minGameTime 60, and 3
        // and 60 for laterRate.
        Serialize(values.rate, "afterSession", 2);
        Serialize(values.rate, "minGameTime", 60);
        Serialize(values.laterRate, "afterSession", 3);
        Serialize(values.laterRate, "minGameTime", 60);
        GameManager gm = managers.AddComponent<GameManager>();
        managers.AddComponent<AdManager>();
        managers.AddComponent<SocialPlatformsManager>();
        managers.AddComponent<Utils>();
        managers.AddComponent<FormationBuilder>();
        managers.AddComponent<UIScreenController>();
        managers.AddComponent<NotificationHandler>();
        managers.AddComponent<FPSDisplay>();
        UIEventManager uiEvents = managers.AddComponent<UIEventManager>();

        GameObject cameraObject = Make("Main Camera", scene);
        // The camera is assigned while still inactive, so FollowingCamera finds it in Awake.
        gm.cam = cameraObject.AddComponent<Camera>();
        gm.cam.orthographicSize = 10;
        cameraObject.AddComponent<FollowingCamera>();

        // A prefab: with no parent it stays inactive outside the scene, and ShipSpace gets it as
        // shipPrefab.
        GameObject ship = Make("Ship", null);
        ship.AddComponent<SpriteRenderer>();
        ship.AddComponent<Rigidbody2D>();
        ship.AddComponent<Ship>();
        Make("ShipSpace", scene).AddComponent<ShipSpace>().shipPrefab = ship;

        gm.bs = Make("BulletSpace", scene).AddComponent<BulletSpace>();
        // Bullets and indicators share one prefab shape; Bullet.Take instantiates it into each
        // pool when no idle child is left.
        gm.bs.bulletPrefab = BulletPrefab("Bullet");
        Make("BulletIndicatorSpace", scene).AddComponent<BulletIndicatorSpace>().indicatorPrefab = BulletPrefab("BulletIndicator");

        gm.astroidSpace = Make("AstroidSpace", scene).AddComponent<AstroidSpace>();
        gm.astroidSpace.astroidPrefab = Make("Astroid", null);
        gm.astroidSpace.astroidPrefab.AddComponent<SpriteRenderer>();
        // AstroidSpace.Start makes 80 asteroids, and FillAstroidsAroundRespawnPoint moves 8 of
        // them into a respawn's spawning zone.
        gm.astroidSpace.count = 80;
        gm.astroidSpace.fillCount = 8;

        gm.afs = Make("AIFleetSpace", scene).AddComponent<AIFleetSpace>();
        // The AI fleet is a prefab; AIFleetSpace.Start makes 12 copies, places children 1 and 2
        // and activates each copy.
        gm.afs.aiFleetPrefab = Fleet<AIFleet>("AIFleet", null).gameObject;
        gm.afs.count = 12;
        // The player's fleet is built in the scene itself, under the inactive root, so it wakes
        // with everything else.
        gm.playerFleet = Fleet<PlayerFleet>("PlayerFleet", scene);

        canvas = Make("Canvas", scene).transform;

        Transform first = ScreenObject("FirstScreen", UIScreenType.First);
        FirstScreen firstScreen = first.gameObject.AddComponent<FirstScreen>();
        firstScreen.nameInput = Input("NameInput", first);
        firstScreen.playerFleet = gm.playerFleet;
        Button("Play", first, firstScreen.StartGame).gameObject.AddComponent<ButtonAnim>();

        Transform menu = ScreenObject("MainMenu", UIScreenType.MainMenu);
        MainMenuScreen mainMenu = menu.gameObject.AddComponent<MainMenuScreen>();
        mainMenu.nameInput = Input("MenuNameInput", menu);
        mainMenu.playerFleet = gm.playerFleet;
        Button("MenuPlay", menu, mainMenu.StartGame);
        // The main menu's stat texts, which GameManager fills.
        gm.lastScoreText = Text("LastScore", menu);
        gm.bestScoreText = Text("BestScore", menu);
        gm.lastKillText = Text("LastKills", menu);
        gm.bestKillText = Text("BestKills", menu);
        gm.lastShipsDestroyedText = Text("LastShipsDestroyed", menu);
        gm.bestShipsDestroyedText = Text("BestShipsDestroyed", menu);
        gm.lastFleetSizeText = Text("LastFleetSize", menu);
        gm.bestFleetSizeText = Text("BestFleetSize", menu);
        gm.lastSurvivalTimeText = Text("LastSurvivalTime", menu);
        gm.bestSurvivalTimeText = Text("BestSurvivalTime", menu);
        // Each tap flips the GameManager setting; PlayerFleet reads AutoShoot every physics step
        // and copies AutoAdd at respawn.
        Button("AutoShoot", menu, () => gm.AutoShoot = !gm.AutoShoot);
        Button("AutoAdd", menu, () => gm.AutoAdd = !gm.AutoAdd);
        Button("Ad", menu, gm.ShowShortAd);
        // It gets no listener here; it is registered so Tap can reach it and is handed to the
        // popup below as rateButtonAtMenu.
        Button rateAtMenu = Button("RateMenu", menu, null);
        Button("Reload", menu, uiEvents.Reload);

        Transform map = ScreenObject("Map", UIScreenType.Map);
        leftStick = Stick<AnalogController>("LeftPad", "LeftStick", map, AnalogType.L_CONTROL);
        rightStick = Stick<DynamicAnalogController>("RightPad", "RightStick", map, AnalogType.R_CONTROL);
        // The pad object, parent of the right stick, given to GameManager as RightPad.
        gm.RightPad = rightStick.transform.parent.gameObject;
        Button("AutoGrow", map, gm.playerFleet.AutoAddShipToogle);

        // It sits directly on the canvas, not on a screen, so no UIScreen hides it and it is shown
        // on every screen.
        ColorSelection colors = Make("ColorSelection", canvas).AddComponent<ColorSelection>();
        colors.pColorImage = Make("PlayerColor", colors.transform);
        colors.pColorImage.AddComponent<Image>();
        Button("NextColor", colors.transform, colors.getNextColor);
        Button("PrevColor", colors.transform, colors.getPrevColor);

        UINotifier notifier = Make("Notifier", canvas).AddComponent<UINotifier>();
        notifier.normalMessage = Message("Message", notifier.transform);
        notifier.warningMessage = Message("Warning", notifier.transform);
        notifier.dangerMessage = Message("Danger", notifier.transform);

        RatePopup popup = Make("RatePopup", canvas).AddComponent<RatePopup>();
        // ShownHere counts the popup's children as shown only while this animator's state is
        // "Show".
        popup.popupAnim = popup.gameObject.AddComponent<Animator>();
        popup.titleText = Text("RateTitle", popup.transform);
        popup.messageText = Text("RateMessage", popup.transform);
        // The popup's three buttons get no listener here; they are registered so Tap can find
        // them.
        popup.rateButton = Button("Rate", popup.transform, null);
        popup.laterButton = Button("Later", popup.transform, null);
        popup.noButton = Button("No", popup.transform, null);
        // Each label is a child of its button, so it is hidden whenever the button is.
        popup.rateText = Text("RateLabel", popup.rateButton.transform);
        popup.laterText = Text("LaterLabel", popup.laterButton.transform);
        popup.noText = Text("NoLabel", popup.noButton.transform);
        popup.rateButtonAtMenu = rateAtMenu;

        GameObject toast = Make("ExitToast", canvas);
        CanvasGroup toastGroup = toast.AddComponent<CanvasGroup>();
        // At alpha 0 ShownHere treats the toast as hidden, so its text is not printed until the
        // alpha is raised.
        toastGroup.alpha = 0;
        toast.AddComponent<ExitToast>().toast = toastGroup;
        Text("ExitToastText", toast.transform).text = "Press back again to exit";

        GameObject test = Make("Test", canvas);
        test.AddComponent<Test>().test = test.AddComponent<Image>();

        // The last step: activating the root wakes every object built under it, with all
        // references already set.
        scene.gameObject.SetActive(true);
    }

    /// <summary>
    /// A new object under parent; one without a parent (the scene's root or a prefab) starts inactive.
    /// </summary>
    static GameObject Make(string name, Transform parent)
    {
        // A new GameObject starts active.
        GameObject go = new GameObject(name);
        // Only parentless objects are deactivated; children need not be, since an inactive root or
        // prefab keeps them asleep.
        if (parent == null) go.SetActive(false);
        else go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>
    /// Sets a private [SerializeField] field, as Unity's serializer does with the Inspector's value.
    /// </summary>
    static void Serialize<T>(T target, string field, object value)
    {
        // The field is looked up on the type argument T, not on the object's runtime type; if no
        // private instance field of that name exists, GetField returns null and the call throws.
        typeof(T).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    /// <summary>
    /// A parentless, inactive prefab with a sprite and a Bullet component.
    /// </summary>
    static GameObject BulletPrefab(string name)
    {
        GameObject bullet = Make(name, null);
        bullet.AddComponent<SpriteRenderer>();
        bullet.AddComponent<Bullet>();
        return bullet;
    }

    /// <summary>
    /// A fleet: child 0 holds the ships, child 1 the Pivot (and an AI's Perception), child 2 the
    /// FormationHandler with the name and score plates.
    /// </summary>
    static T Fleet<T>(string name, Transform parent) where T : Fleet, new()
    {
        // The child order is what other code counts on: AIFleetSpace places GetChild(1) and
        // GetChild(2), and Perception reads each fleet's Pivot as GetChild(1).
        GameObject fleet = Make(name, parent);
        Make("Ships", fleet.transform);
        GameObject pivot = Make("Pivot", fleet.transform);
        pivot.AddComponent<Rigidbody2D>();
        pivot.AddComponent<Pivot>();
        // Only AI fleets get a Perception, on the Pivot child, whose parent is the fleet object
        // Perception looks up in Awake.
        if (typeof(T) == typeof(AIFleet)) pivot.AddComponent<Perception>();
        GameObject handler = Make("FormationHandler", fleet.transform);
        handler.AddComponent<FormationHandler>();
        Make("NamePlate", handler.transform).AddComponent<TextMeshPro>();
        Make("ScorePlate", handler.transform).AddComponent<TextMeshPro>();
        // The fleet component is added last, after its children exist.
        return fleet.AddComponent<T>();
    }

    static Transform ScreenObject(string name, UIScreenType type)
    {
        GameObject screen = Make(name, canvas);
        UIScreen uiScreen = screen.AddComponent<UIScreen>();
        uiScreen.type = type;
        // Each screen gets its own animator, and animSpeed is set to 1.
        uiScreen.screenAnim = screen.AddComponent<Animator>();
        uiScreen.animSpeed = 1;
        return screen.transform;
    }

    static AnalogController Stick<T>(string padName, string stickName, Transform parent, AnalogType type) where T : AnalogController, new()
    {
        GameObject pad = Make(padName, parent);
        Image background = pad.AddComponent<Image>();
        // The pad's background is set to a 200 by 200 rect starting at the origin.
        background.rectTransform.rect = new Rect(0, 0, 200, 200);
        GameObject stickObject = Make(stickName, pad.transform);
        AnalogController stick = stickObject.AddComponent<T>();
        // Called with T as AnalogController, so these private fields are looked up on
        // AnalogController even when the stick is a DynamicAnalogController.
        Serialize(stick, "jsBackground", background);
        Serialize(stick, "analogstick", stickObject.AddComponent<Image>());
        Serialize(stick, "analogType", type);
        return stick;
    }

    static Button Button(string name, Transform parent, Action onClick)
    {
        Button button = Make(name, parent).AddComponent<Button>();
        // A null onClick leaves the button without a listener, for components that wire it
        // themselves.
        if (onClick != null) button.onClick.AddListener(onClick);
        buttons[name] = button;
        return button;
    }

    static InputField Input(string name, Transform parent)
    {
        // Registers the field under its name and returns it.
        return inputs[name] = Make(name, parent).AddComponent<InputField>();
    }

    static TextMeshProUGUI Text(string name, Transform parent)
    {
        return Make(name, parent).AddComponent<TextMeshProUGUI>();
    }

    static UIMessage Message(string name, Transform parent)
    {
        // Title and description are sibling texts named after the message.
        UIMessage message = new UIMessage { title = Text(name + "Title", parent), description = Text(name + "Description", parent) };
        // Both texts start inactive, so ShownHere hides them and PrintTexts skips them until they
        // are activated.
        message.title.gameObject.SetActive(false);
        message.description.gameObject.SetActive(false);
        return message;
    }
}
