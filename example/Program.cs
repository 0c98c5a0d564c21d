// Starts the game as the engine would: registers the two scenes, loads "Launch", then plays an
// input script (a file, or standard input) one command a line and prints what the game does.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        Scenes.Register();
        Host.LoadScene("Launch");
        // With a path argument the script is read from that file; otherwise commands come from
        // standard input until it ends.
        TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        string line;
        while ((line = input.ReadLine()) != null)
        {
            // Everything from the first '#' on is a comment, so a command can never carry a '#'
            // itself: "press Jump # tap" becomes "press Jump", and lines left empty are skipped.
            line = line.Split('#')[0].Trim();
            if (line.Length == 0) continue;
            Console.WriteLine("> " + line);
            Run(line);
        }
    }

    /// <summary>
    /// Parses with the invariant culture, so "0.5" reads the same whatever the machine's locale.
    /// </summary>
    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    static void Run(string line)
    {
        string[] words = line.Split(' ');
        // rest is the line after the command word, trimmed: for "hold Fire1" it is "Fire1"; words
        // splits on single spaces, so two spaces in a row give an empty word.
        string rest = line.Substring(words[0].Length).Trim();
        switch (words[0])
        {
            case "frames": Host.Frames(int.Parse(rest)); break;
            case "hold": Host.Hold(rest); break;
            case "release": Host.Release(rest); break;
            // Holds for one frame and releases on the next, so the game sees the button go down
            // and come up in separate frames.
            case "press": Host.Hold(rest); Host.Frame(); Host.Release(rest); Host.Frame(); break;
            // Axis names may contain spaces: "axis Mouse X 0.5" gives the name "Mouse X" and the
            // value 0.5, taken from the last word.
            case "axis": Host.SetAxis(rest.Substring(0, rest.LastIndexOf(' ')), Number(words.Last())); break;
            case "mouse": Host.MoveMouse(Number(words[1]), Number(words[2])); break;
            case "click":
                Host.MoveMouse(Number(words[1]), Number(words[2]));
                Host.SetMouseButton(0, true);
                Host.Frame();
                Host.SetMouseButton(0, false);
                Host.Frame();
                break;
            case "rightmouse": Host.SetMouseButton(1, rest == "on"); break;
            case "send":
                GameObject target = GameObject.Find(words[1]);
                // Words after the method name join into one string argument, or null when there
                // are none: "send Menu Open Map page" calls Open on Menu with "Map page".
                object arg = words.Length > 3 ? string.Join(" ", words.Skip(3)) : null;
                if (target == null) Console.WriteLine("no object " + words[1]);
                else target.SendMessage(words[2], arg, SendMessageOptions.DontRequireReceiver);
                break;
            case "screen": Host.SetScreen(int.Parse(words[1]), int.Parse(words[2])); break;
            case "webplayer": Host.webPlayer = rest == "on"; break;
            case "show": Show(); break;
            case "where": Where(rest); break;
            default: Console.WriteLine("unknown command: " + line); break;
        }
    }

    static void Show()
    {
        foreach (GUI.Drawn d in Host.Drawn) Console.WriteLine("  " + d);
        foreach (GUIText t in Host.Active<GUIText>()) Console.WriteLine("  GUIText " + t.name + ": \"" + t.text + "\" alpha " + t.material.color.a.ToString("0.00", CultureInfo.InvariantCulture));
        foreach (UILabel l in Host.Active<UILabel>()) Console.WriteLine("  UILabel " + l.name + ": \"" + l.text + "\" " + l.color);
    }

    static void Where(string name)
    {
        // Looks the name up in Host.SceneObjects rather than through GameObject.Find, and reports
        // activeInHierarchy, so the object printed may be inactive.
        GameObject g = Host.SceneObjects().FirstOrDefault(o => o.name == name);
        if (g == null)
        {
            Console.WriteLine("  no object " + name);
            return;
        }
        Rigidbody rb = g.GetComponent<Rigidbody>();
        Console.WriteLine("  " + name + ": position " + g.transform.position + ", rotation " + g.transform.eulerAngles + ", scale " + g.transform.localScale
                          + (rb != null ? ", velocity " + rb.velocity : "") + (g.activeInHierarchy ? ", active" : ", inactive"));
    }
}
