/*
 * Runs the game's scripts as a console program. It takes the prefs file and smartwatch mode from
 * the arguments, registers the scene builders and loads scene 0. It then turns each input line
 * into a command: run frames, set input, call a script method, or print the active object tree.
 * Game time only moves when a command runs frames, each a fixed 1/60 s through Engine.Frame. A
 * command that throws prints its message, and the loop goes on to the next line.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The start: does Unity's part for the game's scripts. It loads the loading scene, then reads
/// the player's commands, one a line, until its input ends.
/// </summary>
public static class Program
{
    /// <summary>
    /// Each frame moves Time.time by this times Time.timeScale, so "frames 60" is one second of
    /// game time at normal scale.
    /// </summary>
    public const float FrameTime = 1f / 60f;

    public static void Main(string[] args)
    {
        int prefs = Array.IndexOf(args, "--prefs");
        // This is set before any scene is built, so scripts see the saved values from their first
        // frame. Without --prefs, the values live in a fixed file in the temp folder and carry
        // over between runs.
        PlayerPrefs.file = prefs >= 0 ? args[prefs + 1] : Path.Combine(Path.GetTempPath(), "runner-prefs.txt");
        // This must be set before Load(0), because each scene builder copies it into that scene's
        // SmartwatchManager.
        Scenes.smartwatch = args.Contains("--smartwatch");
        Scenes.Register();
        Engine.Load(0);
        string line;
        // The loop ends when input ends, which makes ReadLine return null.
        while ((line = Console.ReadLine()) != null)
        {
            // Each command is echoed so the output shows which command produced which lines.
            Console.WriteLine("> " + line);
            try
            {
                Run(line);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
        }
    }

    public static void Run(string line)
    {
        // A blank or all-space line splits to an empty array, so FirstOrDefault gives null and the
        // null case does nothing.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (w.FirstOrDefault())
        {
            case null:
                break;
            case "frames":
                Frames(int.Parse(w[1]));
                break;
            case "call":
                // The form is "call Type.Method [arg]". Only the third word is passed on, so an
                // argument can't contain spaces.
                Call(w[1].Split('.'), w.Length > 2 ? w[2] : null);
                break;
            case "key":
                // The parse ignores case, so "key escape" works. The key counts as pressed only
                // during the single frame run here.
                Input.nextKey = Enum.Parse<KeyCode>(w[1], true);
                Frames(1);
                break;
            case "drag":
                // The form is "drag x0 y0 x1 y1". The button is held for six frames at step 0 to
                // 5, then released on a seventh frame, which is where GetMouseButtonUp is true.
                float[] p = w.Skip(1).Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
                Input.mouseHeld = true;
                for (int step = 0; step <= 5; step++)
                {
                    // Linear steps of a fifth each. For "drag 0 0 100 50", step 2 puts the mouse
                    // at (40, 20).
                    Input.mousePosition = new Vector3(p[0] + (p[2] - p[0]) * step / 5, p[1] + (p[3] - p[1]) * step / 5);
                    Frames(1);
                }
                Input.mouseHeld = false;
                Frames(1);
                break;
            case "tap":
                // Every handler on an active object gets the press, whatever the pointer's
                // position, and no frame is run. ToArray stops a handler that adds or removes
                // objects from breaking the loop.
                foreach (IPointerDownHandler handler in Engine.Active().OfType<IPointerDownHandler>().ToArray())
                {
                    handler.OnPointerDown(new PointerEventData());
                }
                break;
            case "focus":
                // "focus on" sends true; any other word sends false.
                Engine.Focus(w[1] == "on");
                break;
            case "show":
                // With a name, every active object of that name is printed with its subtree.
                // Without one, every active root is printed.
                foreach (GameObject go in Engine.objects.Where(o => o.activeInHierarchy && (w.Length > 1 ? o.name == w[1] : o.transform.parent == null)).ToArray())
                {
                    Show(go, 0);
                }
                break;
            default:
                Console.WriteLine("unknown command: " + w[0]);
                break;
        }
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Frame(FrameTime);
        }
    }

    /// <summary>What a button, input field or animation event does: a public method of the active component of that type.</summary>
    private static void Call(string[] target, string arg)
    {
        // The match is on the exact class name without namespace, and the first active component
        // in creation order wins.
        Component component = Engine.Active().FirstOrDefault(c => c.GetType().Name == target[0]);
        if (component == null)
        {
            Console.WriteLine("no active " + target[0]);
            return;
        }
        // GetMethod finds only public methods. An unknown name gives null, and the call below then
        // throws, which Main catches and prints.
        MethodInfo method = component.GetType().GetMethod(target[1]);
        // Every parameter gets the same argument string, converted to its type. With no argument,
        // a value-type parameter makes ChangeType throw, while a reference-type parameter gets
        // null.
        object[] args = method.GetParameters().Select(p => Convert.ChangeType(arg, p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
        // DoNotWrapExceptions makes Main print the script's own exception message instead of a
        // TargetInvocationException.
        object result = method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, args, null);
        if (method.ReturnType != typeof(void))
        {
            Console.WriteLine(result);
        }
    }

    private static void Show(GameObject go, int depth)
    {
        Text text = go.GetComponent<Text>();
        Button button = go.GetComponent<Button>();
        // Each line is indented two spaces per depth and shows the name, the world position, any
        // Text in quotes, and whether a Button is locked.
        Console.WriteLine(new string(' ', 2 * depth) + go.name + " " + go.transform.position
            + (text != null ? " \"" + text.text + "\"" : "")
            + (button != null ? (button.interactable ? " [button]" : " [button, locked]") : ""));
        // Only children that are active themselves are printed. The parent has already been
        // checked as active.
        for (int i = 0; i < go.transform.childCount; i++)
        {
            if (go.transform.GetChild(i).gameObject.activeSelf)
            {
                Show(go.transform.GetChild(i).gameObject, depth + 1);
            }
        }
    }
}
