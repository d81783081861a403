// The start: does the Unity player's part. It loads the first scene, then reads typed commands
// (see README) from standard input, runs frames and passes on the player's input.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Main opens the save file, builds the game and loads the first scene, running one frame so that
/// scene is up before any command is read. Each non-blank line is echoed and handed to Run, which
/// acts on its first word. Frames pass only during wait and key, so axis, button and mouse settings
/// take effect at the next frame run. Bad numbers, missing words and unknown names print a line
/// starting with ? and the loop reads on.
/// </summary>
public static class Program
{
    // Where the saves are kept; deleting the file starts the game as a new install.
    static readonly string SavePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create), "arena", "prefs.json");

    public static void Main()
    {
        PlayerPrefs.Open(SavePath);
        Game.Setup();
        Application.LoadLevel("loading");
        SceneManager.RunFrame();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Blank lines are skipped, so w[0] in Run always exists.
            if (line.Trim().Length == 0) continue;
            Console.WriteLine("> " + line);
            try
            {
                Run(line);
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                Console.WriteLine("? " + e.Message);
            }
        }
    }

    // One typed command.
    public static void Run(string line)
    {
        // RemoveEmptyEntries collapses runs of spaces, so type rejoins its words with single
        // spaces.
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (w[0])
        {
            case "wait":
                // Runs whole frames until Time.time reaches the end: wait 0 runs none, and the
                // last frame may pass the end.
                for (float end = Time.time + float.Parse(w[1]); Time.time < end;) SceneManager.RunFrame();
                break;
            case "click":
                // The optional third word picks among active buttons of the same name, 0 being the
                // first in scene order.
                Named<Button>(w[1], w.Length > 2 ? int.Parse(w[2]) : 0).onClick.Invoke();
                break;
            case "type":
                Named<InputField>(w[1]).text = string.Join(" ", w.Skip(2));
                break;
            case "pick":
                var dropdown = Named<Dropdown>(w[1]);
                // The event is invoked here, so its listeners run before this command ends.
                dropdown.value = int.Parse(w[2]);
                dropdown.onValueChanged.Invoke(dropdown.value);
                break;
            case "key":
                // An unknown key name makes Enum.Parse throw ArgumentException, which Main
                // reports.
                Input.PressKey(Enum.Parse<KeyCode>(w[1]));
                SceneManager.RunFrame();
                break;
            case "axis":
                Input.SetAxis(w[1], float.Parse(w[2]));
                break;
            case "button":
                Input.SetButton(w[1], w[2] == "1");
                break;
            case "mouse":
                Input.mousePosition = new Vector3(float.Parse(w[1]), float.Parse(w[2]), 0);
                break;
            case "net":
                // Any word but on means no network, which ConnectToRegion checks before
                // connecting.
                Application.internetReachability = w[1] == "on" ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
                break;
            case "pause":
                SceneManager.Broadcast("OnApplicationPause", true);
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine("? wait, click, type, pick, key, axis, button, mouse, net, pause or show");
                break;
        }
    }

    /// <summary>
    /// Only active objects are searched; an index past the end gives null, which becomes the
    /// ArgumentException that Main prints.
    /// </summary>
    static T Named<T>(string name, int index = 0) where T : Component =>
        UnityEngine.Object.FindObjectsOfType<T>().Where(c => c.gameObject.name == name).ElementAtOrDefault(index)
        ?? throw new ArgumentException("no active " + typeof(T).Name + " " + name);

    static void Show()
    {
        Console.WriteLine("scene " + SceneManager.activeScene);
        // Texts are grouped by root object; roots tagged Player are listed separately at the end,
        // by name and position.
        foreach (var root in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.transform.root.tag != "Player").GroupBy(t => t.transform.root))
            Console.WriteLine("  " + root.Key.gameObject.name + ": " + string.Join(", ", root.Select(t => t.gameObject.name + " " + t.text)));
        foreach (var slider in UnityEngine.Object.FindObjectsOfType<Slider>())
            Console.WriteLine("  " + slider.gameObject.name + ": " + slider.value);
        foreach (var player in GameObject.FindGameObjectsWithTag("Player"))
            Console.WriteLine("  Player " + player.GetComponentInChildren<Text>().text + " at " + player.transform.position);
    }
}
