// The host's part, as Unity scenes are not written here: builds the level "SampleScene" in code,
// with every script of src/ wired as the scene would wire it in the inspector.
using System;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Level
{
    /// <summary>
    /// These are shared by Panel and Computer. Build sets them before making any panel, because
    /// panels are parented under the canvas and given the first prompt.
    /// </summary>
    static Transform canvas;
    static TMP_Text interactionText;
    static TMP_Text interactionText2;

    public static void Build()
    {
        // Most scripted objects get a CircleCollider2D from Trigger; the player's radius is 0.5
        // and the computers' radius is 1.
        var player = Trigger(Make("Player", 0), 0.5f);
        player.tag = "Player";
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Hero>().health = 3;
        var background = Make("Background", 0).AddComponent<Parallax>();
        // The camera field holds the "Main Camera" object, and Host's "goto" moves that object
        // together with the player.
        background.camera = Make("Main Camera", 0);
        background.parallax = 0.5f;

        canvas = Make("Canvas", 0).transform;
        canvas.gameObject.AddComponent<Canvas>();
        // Both shared prompts start inactive under the canvas.
        interactionText = Label("InteractionText", canvas, false);
        interactionText2 = Label("InteractionText2", canvas, false);
        var language = Make("LanguageDropdown", 0, canvas);
        var dropdown = language.AddComponent<Dropdown>();
        // The option indices are 0 for Русский, 1 for English and 2 for Deutsch, so "choose
        // LanguageDropdown 1" selects English.
        dropdown.options.AddRange(new[] { "Русский", "English", "Deutsch" }.Select(text => new Dropdown.OptionData(text)));
        language.AddComponent<DropdownLanguage>().dropdown = dropdown;
        var exit = Make("ExitButton", 0, canvas);
        // The Exit component is created inside the same expression, and its ExitFunction becomes
        // the button's click listener.
        exit.AddComponent<Button>().onClick.AddListener(exit.AddComponent<Exit>().ExitFunction);
        var tutorE = Make("TutorE", 0, canvas);
        tutorE.AddComponent<tutorText>().canvas = tutorE;
        var tutorMove = Make("TutorMove", 0, canvas);
        tutorMove.AddComponent<TutorText2>().canvas = tutorMove;
        // CanvasA starts hidden while CanvasB starts shown; both are handed to the Trigger at x
        // 12.
        var canvasA = Make("CanvasA", 0, canvas, false);
        var canvasB = Make("CanvasB", 0, canvas);
        var secretImage = Make("SecretImage", 0, canvas, false);
        secretImage.AddComponent<Image>();

        // BearGolo's field is set through Set by name, so it may be private with [SerializeField].
        // Disk1's Text is assigned directly, so that field is public.
        Set(Trigger(Make("BearGolo", 5), 1).AddComponent<BearGolo>(), "Text", Make("BearText", 0, canvas, false));
        Trigger(Make("Disk1", 8), 1).AddComponent<Disk1>().Text = Make("Disk1Text", 0, canvas, false);
        // Three identical disks lie at x 10, 30 and 50, each with a 0.5 trigger radius.
        Trigger(Make("Disk", 10), 0.5f).AddComponent<Disk>();
        Trigger(Make("Disk_2", 30), 0.5f).AddComponent<Disk>();
        Trigger(Make("Disk_3", 50), 0.5f).AddComponent<Disk>();
        var trigger = Trigger(Make("Trigger", 12), 1).AddComponent<Trigger>();
        trigger.canvas = canvasA;
        trigger.canvas2 = canvasB;
        var poshalk = Trigger(Make("Poshalk", 14), 1).AddComponent<Poshalk>();
        poshalk.image = secretImage;
        // The secret blocks are a root object at x 14 that starts inactive.
        poshalk.Blocks = Make("SecretBlocks", 14, null, false);
        // Teleport is the one scripted object here given no trigger collider.
        Make("Teleport", 16).AddComponent<Teleport>();

        // The action string is turned into the field's enum value by Set. Passing a second panel
        // also sets requiresDisk, so this computer needs a disk.
        var wall = Computer<PC>("PC_Wall", 20, "DisabledGameObjects", Panel<ErrorScript>("ErrorScript"), Panel<ErrorScript5>("ErrorScript5_PC_Wall"));
        wall.platformsToDisable = new[] { Make("Wall", 22) };
        // This wasp patrols between x 17 and x 23, near the wall at 22.
        Wasp("Wasp", 17, 23);
        Computer<PC>("PC_Lift", 25, "ActivateMovement", Panel<ErrorScript2>("ErrorScript2")).movingPlatform =
            Make("Lift", 26).AddComponent<MovingPlatformVertical>();
        Computer<PC>("PC_Spawn", 35, "ActivateGameObjects", Panel<ErrorScript6>("ErrorScript6")).platformsToActivate =
            new[] { Make("Bridge", 37, null, false) };
        Computer<PC>("PC_Door", 40, "DisabledGameObjects", Panel<ErrorScript8>("ErrorScript8")).platformsToDisable =
            new[] { Make("Door", 42) };
        // PC_Quiz is given no platform or objects to act on, only its panel.
        Computer<PC>("PC_Quiz", 45, "ActivateMovement", Panel<ErrorScript3>("ErrorScript3"));
        Computer<PC2>("PC2_Platform", 55, "ActivateMovement", Panel<ErrorScript4>("ErrorScript4"), Panel<ErrorScript5>("ErrorScript5_PC2_Platform"))
            .movingPlatform = Make("Platform", 56).AddComponent<MovingPlatform>();
        Wasp("Wasp_2", 52, 58);
        // Like PC_Wall and PC2_Platform, this computer gets a second panel and so requires a disk.
        // It also disables two objects and hands out the remote pickup.
        var barrier = Computer<PC3>("PC3_Barrier", 60, "DisabledGameObjects", Panel<ErrorScript7>("ErrorScript7"), Panel<ErrorScript5>("ErrorScript5_PC3_Barrier"));
        barrier.platformsToDisable = new[] { Make("Barrier1", 62) };
        barrier.barriersToDisable = new[] { Make("Barrier2", 64) };
        barrier.givesRemote = true;

        // Prefabs sit under an inactive holder, so they never run themselves. The terminal comes
        // before the remote's screen, so that its Start runs before the screen's Start hides it.
        var prefabs = Make("Prefabs", 0, null, false).transform;
        var remote = Make("Remote", 0, prefabs);
        remote.AddComponent<RectTransform>();
        var terminal = Make("Terminal", 0, remote.transform);
        var puzzle = terminal.AddComponent<TerminalHackPuzzle>();
        // This builds twelve labels, ScreenLine1 to ScreenLine12, as one array in order.
        puzzle.screenLines = Enumerable.Range(1, 12).Select(i => Label("ScreenLine" + i, terminal.transform)).ToArray();
        puzzle.passwordInput = Make("PasswordInput", 0, terminal.transform).AddComponent<TMP_InputField>();
        puzzle.submitButton = Make("SubmitButton", 0, terminal.transform).AddComponent<Button>();
        puzzle.closeButton = Make("CloseButton", 0, terminal.transform).AddComponent<Button>();
        puzzle.hintText = Label("HintText", terminal.transform);
        var back = Make("BackButton", 0, terminal.transform).AddComponent<Button>();
        var screen = Make("RemoteScreen", 0, remote.transform).AddComponent<AreaRemoteController>();
        screen.terminalUI = terminal;
        // The back button in the terminal returns to the remote screen.
        back.onClick.AddListener(screen.ReturnToRemote);
        // The pickup is a prefab under the inactive holder. When it is cloned, its remotePrefab
        // still points at the original Remote, because Clone remaps only references into the
        // copied hierarchy.
        barrier.remotePickupPrefab = Trigger(Make("RemotePickup", 0, prefabs), 0.5f);
        barrier.remotePickupPrefab.AddComponent<RemotePickup>().remotePrefab = remote;
    }

    static GameObject Make(string name, float x, Transform parent = null, bool active = true)
    {
        // Every object sits on the x axis at the given x. Activation is set last, after the
        // parent, so an object made active under an inactive holder still does not run.
        var gameObject = new GameObject(name);
        gameObject.transform.position = new Vector3(x, 0, 0);
        gameObject.transform.SetParent(parent);
        gameObject.SetActive(active);
        return gameObject;
    }

    static GameObject Trigger(GameObject gameObject, float radius)
    {
        gameObject.AddComponent<CircleCollider2D>().radius = radius;
        return gameObject;
    }

    static TMP_Text Label(string name, Transform parent, bool active = true) => Make(name, 0, parent, active).AddComponent<TMP_Text>();

    /// <summary>Sets a field by name, as the scene's serialized data does; private [SerializeField] ones too.</summary>
    static void Set(object target, string field, object value)
    {
        var info = target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        // A string sent to an enum field is parsed by name, so "ActivateMovement" becomes that
        // enum value; any other value is stored as it is. The field must be found on the runtime
        // type, and GetField with these flags does not return private fields declared in a base
        // class; if the field is not found, info is null and this line throws.
        info.SetValue(target, value is string name && info.FieldType.IsEnum ? Enum.Parse(info.FieldType, name) : value);
    }

    /// <summary>A code panel: code and feedback texts, four option buttons with a child Text, and a close button.</summary>
    static GameObject Panel<T>(string name) where T : MonoBehaviour
    {
        // Every panel starts inactive under the canvas until its computer opens it.
        var panel = Make(name, 0, canvas, false);
        var script = panel.AddComponent<T>();
        Set(script, "codeText", Label(name + "_Code", panel.transform));
        Set(script, "feedbackText", Label(name + "_Feedback", panel.transform));
        Set(script, "codeErrorPanel", panel);
        // This makes four option buttons, each with a child named like "ErrorScript_Option1_Text"
        // that holds a UI Text.
        Set(script, "optionButtons", Enumerable.Range(1, 4).Select(i =>
        {
            var option = Make($"{name}_Option{i}", 0, panel.transform);
            Make($"{name}_Option{i}_Text", 0, option.transform).AddComponent<Text>();
            return option.AddComponent<Button>();
        }).ToArray());
        // The delegate is bound to ClosePanel by name. CreateDelegate throws ArgumentException if
        // T has no parameterless void method of that name.
        var close = (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), script, "ClosePanel");
        Make(name + "_Close", 0, panel.transform).AddComponent<Button>().onClick.AddListener(close);
        // GetField without binding flags finds only public fields, so only panel scripts with a
        // public interactionText get the shared prompt.
        if (typeof(T).GetField("interactionText") != null)
        {
            Set(script, "interactionText", interactionText);
        }
        return panel;
    }

    /// <summary>A computer with its trigger, panels, the shared prompts, and its visuals and disk slot as children.</summary>
    static T Computer<T>(string name, float x, string action, GameObject panel, GameObject secondPanel = null) where T : MonoBehaviour
    {
        var computer = Trigger(Make(name, x), 1);
        var script = computer.AddComponent<T>();
        Set(script, "actionType", action);
        Set(script, "interactionText", interactionText);
        Set(script, "interactionText2", interactionText2);
        Set(script, "codeErrorPanel", panel);
        // This makes four children at the computer's x, named like "PC_Wall_Normal". Only the
        // normal visual starts active.
        foreach (var (field, part) in new[] { ("normalPC", "Normal"), ("interferedPC", "Interfered"), ("solvedPC", "Solved"), ("diskSlotObject", "DiskSlot") })
        {
            Set(script, field, Make($"{name}_{part}", x, computer.transform, field == "normalPC"));
        }
        // Only a computer given a second panel requires a disk.
        if (secondPanel != null)
        {
            Set(script, "requiresDisk", true);
            Set(script, "secondCodePanel", secondPanel);
        }
        return script;
    }

    static void Wasp(string name, float left, float right)
    {
        var wasp = Trigger(Make(name, left), 0.5f);
        wasp.tag = "Wasp";
        // A gravity scale of 0 keeps the wasp from falling while it patrols.
        wasp.AddComponent<Rigidbody2D>().gravityScale = 0;
        wasp.AddComponent<SpriteRenderer>();
        var move = wasp.AddComponent<WaspMove>();
        // The patrol points are separate root objects, so they stay where they are while the wasp
        // moves between them.
        move.leftPoint = Make(name + "_Left", left).transform;
        move.rightPoint = Make(name + "_Right", right).transform;
    }
}
