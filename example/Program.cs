// Plays the part of the Unity player: builds the game's two scenes as their scene files wire
// the scripts, runs frames, and turns typed commands into taps, drags, pinches and button
// presses, printing after each one what the screen shows.
using System;
using System.Linq;
using System.Reflection;
using GoogleMobileAds.Api;
using SelleTix;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Vuforia;

/// <summary>
/// Holds the scene objects that Status reads, as static fields. Start must come first: it loads the
/// chooser and runs its first frame, and Status needs the main camera that this scene provides.
/// </summary>
public static class Program
{
    // What the status line reads, in the scene now shown.
    static Text unlockText, noteText;
    /// <summary>
    /// BuildChooser sets these. BuildAr clears adsPanel, unlockText, lookImage and firstButton.
    /// adsButton is read only while adsPanel is set, and BuildNote replaces noteText in both
    /// scenes.
    /// </summary>
    static GameObject adsPanel, adsButton;
    static Image lookImage;
    static Transform firstButton;

    /// <summary>
    /// Prints the status once at the start and then after each command. A command that calls
    /// Application.Quit ends the loop before its status is printed, and so does the end of input.
    /// </summary>
    public static void Main()
    {
        Start();
        Console.WriteLine(Status());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Run(line);
            if (Application.quitting)
                break;
            Console.WriteLine(Status());
        }
    }

    public static void Start()
    {
        // LoadScene(0) picks the first entry, the chooser that BuildChooser makes.
        SceneManager.scenes = new (string, Action)[] { ("NoneAR", BuildChooser), ("AR", BuildAr) };
        SceneManager.LoadScene(0);
        // This frame gives each component its Start, so the first status line shows a scene that
        // is already set up.
        PlayerLoop.Frame();
    }

    /// <summary>Runs one command: an input for one frame, a wait, or a button press.</summary>
    public static void Run(string command)
    {
        // An empty or blank line does nothing and runs no frame.
        string[] w = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0)
            return;
        // A missing or unreadable number counts as 0, so "tap 540" taps at (540, 0).
        float a = 0, b = 0;
        if (w.Length > 2)
            float.TryParse(w[2], out b);
        if (w.Length > 1)
            float.TryParse(w[1], out a);
        switch (w[0])
        {
            // Tap, drag and pinch set input for one frame and then fall through to the end, where
            // it is cleared.
            case "tap":
                Input.mousePosition = new Vector3(a, b, 0);
                Input.touches = new[] { new Touch { position = new Vector2(a, b) } };
                Event.current = new Event { type = EventType.MouseDown };
                break;
            case "drag":
                // Moves on from where the mouse was left. After "tap 100 200", "drag 30 -10"
                // reaches (130, 190), with mouse axes (3, -1) and an event delta of (30, 10).
                Input.mousePosition = Input.mousePosition + new Vector3(a, b, 0);
                Input.touches = new[] { new Touch { position = new Vector2(Input.mousePosition.x, Input.mousePosition.y), deltaPosition = new Vector2(a, b) } };
                Input.mouseAxes = new Vector2(a, b) / 10;
                Event.current = new Event { type = EventType.MouseDrag, delta = new Vector2(a, -b) };
                break;
            case "pinch":
                // Two fingers on the screen's middle row, 800 + a pixels apart, each moving a/2
                // outward. On a 1080-wide screen, "pinch 100" puts them at x 90 and 990, moving by
                // -50 and 50. A negative a pinches in.
                Vector2 centre = new Vector2(Screen.width / 2, Screen.height / 2), gap = new Vector2(400 + a / 2, 0);
                Input.touches = new[] {
                    new Touch { position = centre - gap, deltaPosition = new Vector2(-a / 2, 0) },
                    new Touch { position = centre + gap, deltaPosition = new Vector2(a / 2, 0) } };
                break;
            case "pause":
            case "resume":
                // Sends OnApplicationPause, then runs a frame with no input.
                PlayerLoop.Pause(w[0] == "pause");
                PlayerLoop.Frame();
                return;
            case "wait":
                // Runs a/deltaTime frames, rounded. With 1/64-second frames, "wait 1" runs 64
                // frames, "wait 0.01" runs 1, and a bare "wait" runs none.
                for (int i = 0; i < Math.Round(a / Time.deltaTime); i++)
                    PlayerLoop.Frame();
                return;
            default:
                // Any other first word names a button, which is pressed before a frame with no
                // input.
                Press(w);
                PlayerLoop.Frame();
                return;
        }
        // The input lasts exactly one frame, then touches, key, axes and event go back to rest.
        // The mouse position stays where it is, so the next drag starts from there.
        Input.anyKey = true;
        PlayerLoop.Frame();
        Input.touches = new Touch[0];
        Input.anyKey = false;
        Input.mouseAxes = new Vector2(0, 0);
        Event.current = new Event();
    }

    // "Class.Method [arg]": the button wired to that public method of the scene's component.
    static void Press(string[] w)
    {
        string[] name = w[0].Split('.');
        // Takes the first match in creation order among components on active objects, matched by
        // the type's short name.
        Component c = PlayerLoop.live.FirstOrDefault(x => x.GetType().Name == name[0] && x.gameObject.activeSelf);
        // Only public methods are found, and the word needs exactly one dot, as in "Class.Method".
        MethodInfo m = c == null || name.Length != 2 ? null : c.GetType().GetMethod(name[1]);
        if (m == null)
        {
            Console.WriteLine("No button for " + w[0] + " in this scene");
            return;
        }
        bool flag;
        // Each parameter takes the next word: "true" or "false" as a bool, anything else through
        // int.Parse, which throws on a non-number. A missing word gives the parameter's default
        // value.
        PlayerLoop.Send(c, m.Name, m.GetParameters().Select((p, i) => i + 1 >= w.Length ? p.DefaultValue
            : bool.TryParse(w[i + 1], out flag) ? flag : (object)int.Parse(w[i + 1])).ToArray());
    }

    /// <summary>One line of what the screen shows.</summary>
    public static string Status()
    {
        // Starts with the scene name, then adds one part for each element now on screen.
        string s = Application.loadedLevelName;
        CloneEri clone = PlayerLoop.live.OfType<CloneEri>().FirstOrDefault();
        if (clone != null && clone.character != null)
        {
            Transform t = clone.character.transform;
            Animator animator = clone.animatorController;
            s += " | " + clone.character.name + " at " + t.position + " turned " + t.eulerAngles + " scaled " + t.localScale
                + " | state " + animator.state + " animation " + animator.GetInteger("animation") + " trigger " + animator.trigger;
        }
        if (unlockText != null && unlockText.gameObject.activeSelf)
            s += " | unlock \"" + unlockText.text.Replace("\n", "\\n") + "\"";
        if (adsPanel != null && adsPanel.activeSelf)
            s += adsButton.activeSelf ? " | ads panel with button" : " | ads panel";
        // First() needs a UINoteHowtoPlay in the scene. BuildNote adds one in each scene and sets
        // noteText, so the two go together.
        if (noteText != null && PlayerLoop.live.OfType<UINoteHowtoPlay>().First().gameObject.activeSelf)
            s += " | note \"" + noteText.text.Replace("\n", "\\n") + "\"";
        if (BannerView.shown != null)
            s += " | banner";
        if (lookImage != null)
            s += " | look " + lookImage.sprite.name;
        if (firstButton != null)
            s += " | menu at x " + firstButton.position.x;
        if (PlayerLoop.live.OfType<VuforiaAutoFocus>().Any())
            s += " | focus " + CameraDevice.Instance.focusMode;
        // Camera.main is the first active camera, so in the chooser it is Main Camera, which is
        // made before Orbit Camera.
        return s + " | camera at " + Camera.main.transform.position + " fov " + Camera.main.fieldOfView;
    }

    /// <summary>
    /// While PlayerLoop.building is set, a new component joins the scene without waking, so fields
    /// Set after Make are in place before Awake.
    /// </summary>
    static GameObject Make(string name, float x = 0, float y = 0, float z = 0)
    {
        GameObject g = new GameObject(name);
        g.transform.position = new Vector3(x, y, z);
        return g;
    }

    // Sets serialized fields by name, as a scene file does.
    static T Set<T>(T component, params object[] fieldsAndValues)
    {
        // Takes pairs of field name and value. Each field is looked up on T itself, public or not,
        // and a name that T lacks throws.
        for (int i = 0; i < fieldsAndValues.Length; i += 2)
            typeof(T).GetField((string)fieldsAndValues[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .SetValue(component, fieldsAndValues[i + 1]);
        return component;
    }

    /// <summary>
    /// One button per y, all at the same x: Buttons(100, 1500, 1300, 1100) makes a column of three.
    /// </summary>
    static Transform[] Buttons(float x, params float[] ys)
    {
        return ys.Select(y => Make("Button", x, y).transform).ToArray();
    }

    /// <summary>
    /// Sprites are named tip1 to tipN, so BuildNote(3) gives tip1, tip2 and tip3.
    /// </summary>
    static void BuildNote(int sprites)
    {
        noteText = Make("Note Text").AddComponent<Text>();
        Set(Make("How To Play").AddComponent<UINoteHowtoPlay>(), "textNote", noteText, "imageTip", Make("Note Tip").AddComponent<Image>(),
            "listSprite", Enumerable.Range(1, sprites).Select(i => new Sprite { name = "tip" + i }).ToList());
    }

    static CloneEri BuildEri(Transform spawn)
    {
        return Set(Make("Eri").AddComponent<CloneEri>(), "spawObject", spawn);
    }

    static void BuildChooser()
    {
        GameObject main = Make("Main Camera", 0, 1, -4);
        main.AddComponent<Camera>();
        Set(main.AddComponent<CameraNormal>(), "distance", 1f);
        GameObject orbit = Make("Orbit Camera", 0, 1, -10);
        orbit.AddComponent<Camera>();
        UIControl control = orbit.AddComponent<UIControl>();
        Make("EventSystem").AddComponent<EventSystem>();

        GameObject manager = Make("Manager");
        Transform[] left = Buttons(100, 1500, 1300, 1100);
        // The top-left button, whose x Status reports as the menu's position.
        firstButton = left[0];
        UIMainSceneManager ui = Set(manager.AddComponent<UIMainSceneManager>(), "listButtonHide", left, "listRight", Buttons(980, 1700, 1500));
        manager.AddComponent<Inap>();
        unlockText = Make("Unlock Text").AddComponent<Text>();
        adsPanel = Make("Ads Video");
        adsPanel.SetActive(false);
        adsButton = Make("Ads Button");
        Set(manager.AddComponent<UIInApAndAds>(), "textUnlock", unlockText, "AdsVideo", adsPanel, "ButtonAds", adsButton);
        manager.AddComponent<Ads>();
        lookImage = Make("Look Button").AddComponent<Image>();
        Set(manager.AddComponent<UILookPlayerCustoms>(), "spriteOn", new Sprite { name = "look-on" },
            "SpriteOFF", new Sprite { name = "look-off" }, "imageShow", lookImage);
        BuildNote(3);

        // The orbit camera's target and the character's spawn point are one transform.
        control.target = Make("Spawn").transform;
        Set(ui, "swaper", BuildEri(control.target));
    }

    static void BuildAr()
    {
        // Clears the chooser's elements so that Status does not report them in this scene.
        unlockText = null;
        adsPanel = null;
        lookImage = null;
        firstButton = null;
        GameObject camera = Make("AR Camera", 0, 6, -6);
        // From (0, 6, -6), the camera looks down at 45 degrees toward the origin.
        camera.transform.LookAt(Vector3.zero);
        camera.AddComponent<Camera>();
        camera.AddComponent<VuforiaBehaviour>();
        camera.AddComponent<VuforiaAutoFocus>();
        // A 20 by 20 box, 0.1 thick, centred 0.05 below zero, so its top face lies at y = 0 and
        // rays from the camera land on that plane.
        GameObject ground = Make("Ground", 0, -0.05f, 0);
        ground.transform.localScale = new Vector3(20, 0.1f, 20);
        ground.AddComponent<BoxCollider>();

        GameObject manager = Make("Manager");
        UIMainSceneManager ui = manager.AddComponent<UIMainSceneManager>();
        manager.AddComponent<Ads>();
        CloneEri clone = BuildEri(Make("Spawn").transform);
        clone.gameObject.AddComponent<EriTransformControlerAR>();
        // PlanTrackAr gets the AR camera and the same CloneEri that the manager swaps.
        Set(clone.gameObject.AddComponent<PlanTrackAr>(), "_cameraTarget", camera.GetComponent<Camera>(), "cloneEri", clone);
        Set(ui, "swaper", clone);
        BuildNote(5);
    }
}
