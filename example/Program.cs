/*
 * Parses the command line, starts the version server and publishes its address in an environment
 * variable, then loads "_Init" and steps frames until the active scene is "Hall", quit is
 * requested or 10 s pass. After that, a background thread copies stdin lines into _input and the
 * main thread alone drives the engine: it runs each queued command, or one frame when none arrives
 * within a step. _scene tracks the last active scene name reported, and _done ends both loops;
 * only Quit sets it, whether from "quit", end of input or the game's Application.Quit.
 */
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The Unity player's part: starts the version server, loads "_Init", runs frames at a fixed
/// step (in real time while no command is waiting) and carries out the commands read from stdin.
/// </summary>
internal static class Program
{
    /// <summary>
    /// Printed with exit code 2 when the arguments are not flag/value pairs of the two known flags.
    /// </summary>
    private const string Usage = "usage: dotnet run --project example [-- --reply R --prefs FILE]";
    private const string Help = "commands: click PATH | select PATH INDEX | key NAME | wait SECONDS | show [PATH] | prefs | scene | quit";

    /// <summary>
    /// Filled by the ReadInput thread and drained by the main loop, so console reads never touch
    /// engine objects.
    /// </summary>
    private static readonly BlockingCollection<string> _input = new BlockingCollection<string>();
    /// <summary>
    /// Starts empty so the first NoteScene call always reports the loaded scene.
    /// </summary>
    private static string _scene = "";
    private static bool _done;

    private static int Main(string[] args)
    {
        string reply = "1";
        string prefs = null;
        // Arguments are read two at a time; ["--reply","2","--prefs","p.txt"] gives reply "2" and
        // prefs "p.txt", a repeated flag keeps its last value, and an odd count or any other flag
        // stops with usage.
        for (int i = 0; i < args.Length; i += 2)
        {
            if (i + 1 >= args.Length || (args[i] != "--reply" && args[i] != "--prefs"))
            {
                Console.WriteLine(Usage);
                return 2;
            }
            if (args[i] == "--reply")
            {
                reply = args[i + 1];
            }
            else
            {
                prefs = args[i + 1];
            }
        }
        Console.OutputEncoding = Encoding.UTF8;
        // Without --prefs the engine's own PrefsFile setting is left as it is.
        if (prefs != null)
        {
            EngineHost.PrefsFile = prefs;
        }
        VersionServer server = VersionServer.Start(reply);
        // HttpPost reads the server address from here at each request.
        Environment.SetEnvironmentVariable("VERSION_SERVER_URL", server.Url);
        Console.WriteLine("[host] version server " + server.Url + " replies \"" + reply + "\"");

        Scenes.Register();
        SceneManager.LoadScene("_Init");
        NoteScene();
        // Ten seconds of real time; the loop also stops early on quit or once "Hall" is active.
        DateTime limit = DateTime.UtcNow.AddSeconds(10);
        while (!_done && _scene != "Hall" && DateTime.UtcNow < limit)
        {
            Step();
        }
        if (_scene == "Hall")
        {
            // Runs frames for one more second before printing the UIHall tree.
            RunSeconds(1f);
            Show("UIHall");
        }
        else if (!_done)
        {
            Console.WriteLine("[host] the hall did not load within 10 s");
        }
        Console.WriteLine("[host] " + Help);

        // Background so a ReadLine still blocked at exit does not keep the process alive.
        new Thread(ReadInput) { IsBackground = true }.Start();
        while (!_done)
        {
            // Waits at most one fixed step in milliseconds for a command; a received command runs
            // without a frame step, so game time advances by itself only while no input is
            // waiting.
            if (_input.TryTake(out string line, (int)(EngineHost.FixedStep * 1000f)))
            {
                try
                {
                    // An exception is logged and the loop keeps reading commands.
                    Execute(line);
                }
                catch (Exception e)
                {
                    // As Unity's EventSystem does with an exception from a click handler.
                    Debug.LogException(e);
                }
            }
            else
            {
                Step();
            }
        }
        server.Stop();
        return 0;
    }

    private static void ReadInput()
    {
        string line;
        // Null means stdin closed; the queued "quit" then ends the main loop.
        while ((line = Console.ReadLine()) != null)
        {
            _input.Add(line);
        }
        _input.Add("quit");
    }

    /// <summary>One frame, paced a little in real time so HTTP replies can arrive.</summary>
    private static void Step()
    {
        EngineHost.RunFrame();
        Thread.Sleep(1);
        // The scene name is checked after each frame so loads are printed as soon as they happen,
        // and CheckQuit sees Application.Quit from that frame.
        NoteScene();
        CheckQuit();
    }

    private static void RunSeconds(float seconds)
    {
        // Frame count is the ceiling of seconds over the step; the 1e-4 keeps a quotient a hair
        // above a whole number from adding a frame, e.g. 1 s at a 0.02 step gives 50 frames. Zero
        // or negative seconds run none.
        int frames = (int)Math.Ceiling(seconds / EngineHost.FixedStep - 1e-4);
        for (int i = 0; i < frames && !_done; i++)
        {
            Step();
        }
    }

    private static void NoteScene()
    {
        string name = SceneManager.GetActiveScene().name;
        if (name != _scene)
        {
            _scene = name;
            Console.WriteLine("[host] scene loaded: " + name);
        }
    }

    /// <summary>Ends the loop once the game has called Application.Quit.</summary>
    private static void CheckQuit()
    {
        // The _done test makes the message print once even though both Step and Execute call this.
        if (EngineHost.QuitRequested && !_done)
        {
            Console.WriteLine("[host] the game quit (Application.Quit)");
            Quit();
        }
    }

    /// <summary>Saves PlayerPrefs (to the --prefs file, if any) and ends the loop.</summary>
    private static void Quit()
    {
        PlayerPrefs.Save();
        _done = true;
    }

    private static void Execute(string line)
    {
        // Text after '#' is dropped, then the line splits into a command and the rest; "select A/B
        // 1 # x" gives command "select" and argument "A/B 1". A blank line returns before
        // CheckQuit.
        int hash = line.IndexOf('#');
        string[] words = (hash < 0 ? line : line.Substring(0, hash)).Trim().Split(' ', 2);
        string arg = words.Length > 1 ? words[1].Trim() : null;
        switch (words[0])
        {
            case "":
                return;
            case "click":
                GameObject go = Find(arg);
                // Reason when not pressed: no object found, object active but not clickable, or
                // object inactive.
                Console.WriteLine(EngineHost.Click(go) ? "[host] pressed " + arg
                    : "[host] not pressed: " + arg + (go == null ? " (no such object)" : go.activeInHierarchy ? " (not interactable)" : " (inactive)"));
                break;
            case "select":
                // The index is the last space-separated word, so the path may itself hold spaces;
                // cut must be above 0 so a path precedes it, e.g.
                // "UIHall/SettingUI/Content/Dropdown 1" selects index 1.
                int cut = arg == null ? -1 : arg.LastIndexOf(' ');
                bool chosen = cut > 0 && int.TryParse(arg.Substring(cut + 1), out int index)
                    && EngineHost.Select(Find(arg.Substring(0, cut)), index);
                Console.WriteLine(chosen ? "[host] selected " + arg : "[host] not selected: " + arg);
                break;
            case "key":
                // Case-insensitive, so "escape" and "Escape" give the same KeyCode; a missing
                // argument fails here too.
                if (!Enum.TryParse(arg, true, out KeyCode key))
                {
                    Console.WriteLine("[host] unknown key: " + arg);
                    break;
                }
                // The key is held for exactly one frame, then released.
                EngineHost.SetKey(key, true);
                Step();
                EngineHost.SetKey(key, false);
                break;
            case "wait":
                // Invariant culture so "0.5" parses the same whatever the machine's locale.
                if (float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
                {
                    RunSeconds(seconds);
                }
                else
                {
                    Console.WriteLine("[host] wait SECONDS");
                }
                break;
            case "show":
                Show(arg);
                break;
            case "prefs":
                // Sorted by ordinal key so the listing is in a stable order.
                foreach (var pair in EngineHost.Prefs.OrderBy(p => p.Key, StringComparer.Ordinal))
                {
                    Console.WriteLine("  " + pair.Key + " = " + pair.Value);
                }
                break;
            case "scene":
                Console.WriteLine("[host] scene: " + SceneManager.GetActiveScene().name);
                break;
            case "quit":
                Quit();
                break;
            default:
                Console.WriteLine("[host] " + Help);
                break;
        }
        // Commands such as click run game code without a frame step, so a quit requested there is
        // caught here.
        CheckQuit();
    }

    /// <summary>The object at "Root/child/..." (inactive ones too), or null.</summary>
    private static GameObject Find(string path)
    {
        if (string.IsNullOrEmpty(path))
        {
            return null;
        }
        // Slashes at the ends are trimmed, then the first segment names the root and the rest goes
        // to Transform.Find, e.g. "/UIHall/SignUI/Panel/" gives root "UIHall" and "SignUI/Panel".
        // The first root with that exact name wins.
        string[] parts = path.Trim('/').Split('/', 2);
        GameObject root = EngineHost.Roots().FirstOrDefault(r => r.name == parts[0]);
        if (root == null || parts.Length == 1)
        {
            return root;
        }
        Transform t = root.transform.Find(parts[1]);
        return t is null ? null : t.gameObject;
    }

    /// <summary>Prints the active objects under path (or every root), indented, with their UI state.</summary>
    private static void Show(string path)
    {
        if (path == null)
        {
            foreach (GameObject root in EngineHost.Roots())
            {
                Print(root, 0);
            }
            return;
        }
        GameObject go = Find(path);
        // Inactive objects are refused here, since Print would print nothing for them.
        if (go == null || !go.activeInHierarchy)
        {
            Console.WriteLine("[host] " + path + (go == null ? ": no such object" : ": inactive"));
            return;
        }
        Print(go, 0);
    }

    private static void Print(GameObject go, int depth)
    {
        // An object inactive in itself is skipped along with its whole subtree.
        if (!go.activeSelf)
        {
            return;
        }
        var sb = new StringBuilder().Append(' ', depth * 2).Append(go.name);
        Text text = go.GetComponent<Text>();
        if (text != null)
        {
            // Newlines are escaped so each object stays on one output line.
            sb.Append(" \"").Append(text.text.Replace("\n", "\\n")).Append('"');
        }
        Selectable control = go.GetComponent<Selectable>();
        if (control is Toggle toggle)
        {
            sb.Append(toggle.isOn ? " [on]" : " [off]");
        }
        else if (control is Dropdown dropdown)
        {
            // Shows the index and its option text, empty when the index is past the options; value
            // 1 of [中文, English] prints " [1: English]".
            sb.Append(" [").Append(dropdown.value).Append(": ")
              .Append(dropdown.value < dropdown.options.Count ? dropdown.options[dropdown.value].text : "").Append(']');
        }
        else if (control != null)
        {
            sb.Append(" [button]");
        }
        // A disabled control prints " disabled" even when also not interactable; an enabled one
        // prints " not interactable".
        if (control != null && (!control.interactable || !control.enabled))
        {
            sb.Append(control.enabled ? " not interactable" : " disabled");
        }
        Console.WriteLine(sb.ToString());
        for (int i = 0; i < go.transform.childCount; i++)
        {
            Print(go.transform.GetChild(i).gameObject, depth + 1);
        }
    }
}
