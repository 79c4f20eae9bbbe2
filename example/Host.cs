// The host's part of the example, in place of Unity: loads the scene and applies typed commands,
// running frames after each. The tests drive the level through the same calls.
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Each command is followed by this many frames unless "wait" sets its own count; deltaTime is
    /// timeScale/60, so at a timeScale of 1 five frames are about 0.083 seconds of game time.
    /// </summary>
    const int FramesPerCommand = 5;

    /// <summary>Builds "SampleScene" through SceneManager, so that a reload builds it again.</summary>
    public static void Start()
    {
        // Removing the handler before adding it means a second call to Start still leaves one
        // Build per load; two would build the whole level twice.
        SceneManager.sceneLoaded -= Build;
        SceneManager.sceneLoaded += Build;
        // The load only takes effect at the end of a frame, so the frames that follow are what
        // actually build the level.
        SceneManager.LoadScene("SampleScene");
        Frames(FramesPerCommand);
    }

    static void Build(Scene scene, LoadSceneMode mode) => Level.Build();

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.RunFrame();
    }

    /// <summary>The object of that name, an active one first, then the latest made.</summary>
    public static GameObject Find(string name) =>
        Engine.Objects.Where(o => o.name == name).OrderBy(o => o.activeInHierarchy).LastOrDefault();

    public static void Apply(string line)
    {
        // This splits off the command word from the rest: "choose LanguageDropdown 1" gives
        // "choose" and "LanguageDropdown 1", and a blank line gives an empty command, which falls
        // to the default case.
        string[] words = line.Trim().Split(' ', 2);
        string argument = words.Length > 1 ? words[1] : "";
        // The name is everything before the last space and the last word is everything after it:
        // "LanguageDropdown 1" gives "LanguageDropdown" and "1". With no space, both hold the
        // whole argument.
        int lastSpace = argument.LastIndexOf(' ');
        string name = lastSpace < 0 ? argument : argument.Substring(0, lastSpace);
        string last = argument.Substring(lastSpace + 1);
        int frames = FramesPerCommand;

        switch (words[0])
        {
            case "goto":
                // The chained assignment gives the player and the camera the target's position. An
                // unknown name throws NullReferenceException, which the input loop in Program
                // reports as "Cannot do that".
                Find("Player").transform.position = Find("Main Camera").transform.position = Find(argument).transform.position;
                break;
            case "press":
                // The key name is matched without regard to case, so "press e" works; an unknown
                // name throws ArgumentException. The key counts as down for the next frame only.
                Engine.PressKey(Enum.Parse<KeyCode>(argument, true));
                break;
            case "click":
                var button = Find(argument)?.GetComponent<Button>();
                // A button that is missing, inactive or not interactable is reported and not
                // clicked, as a player could not click it either.
                if (button != null && button.gameObject.activeInHierarchy && button.interactable)
                {
                    button.onClick.Invoke();
                }
                else
                {
                    Console.WriteLine(argument + " is not an active, interactable button");
                }
                break;
            case "type":
                var input = UnityEngine.Object.FindObjectOfType<TMP_InputField>();
                input.text = argument;
                input.onSubmit.Invoke(argument);
                break;
            case "choose":
                Find(name).GetComponent<Dropdown>().value = int.Parse(last);
                break;
            case "call":
                Find(name).SendMessage(last, null, SendMessageOptions.RequireReceiver);
                break;
            case "wait":
                // This turns seconds into frames at 60 a second: "wait 1.5" runs 90 frames. The
                // invariant culture makes "." the decimal separator whatever the machine's locale
                // is.
                frames = (int)Math.Round(double.Parse(argument, CultureInfo.InvariantCulture) * 60);
                break;
            case "show":
                Console.WriteLine(Describe(Find(argument)));
                // Returning here skips Frames, so "show", "screen" and unknown commands never
                // advance the game.
                return;
            case "screen":
                foreach (var gameObject in Engine.Objects.Where(o => o.activeInHierarchy && Text(o) != null))
                {
                    Console.WriteLine($"[{gameObject.name}] {Text(gameObject)}");
                }
                return;
            default:
                Console.WriteLine("Unknown command: " + words[0]);
                return;
        }
        Frames(frames);
    }

    /// <summary>
    /// This tries TextMeshPro text, then UI Text, then an input field's text. It gives null for an
    /// object with none of them, and "screen" uses that to skip the object.
    /// </summary>
    static string Text(GameObject gameObject) =>
        gameObject.GetComponent<TMP_Text>()?.text ?? gameObject.GetComponent<Text>()?.text ?? gameObject.GetComponent<TMP_InputField>()?.text;

    static string Describe(GameObject gameObject)
    {
        if (gameObject == null) return "No such object";
        string state = $"{gameObject.name}: {(gameObject.activeInHierarchy ? "active" : "inactive")}, position {gameObject.transform.position}";
        var dropdown = gameObject.GetComponent<Dropdown>();
        // This adds the label of the selected option, so for index 1 it shows "English".
        if (dropdown != null) state += $", value {dropdown.value} ({dropdown.options[dropdown.value].text})";
        string text = Text(gameObject);
        return text == null ? state : state + ", text: " + text;
    }
}
