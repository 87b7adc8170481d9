/*
 * The start program: does Unity's part on the stand-ins. It loads "Menu", then reads commands, one
 * a line, from standard input until `quit` or the end of input (README lists them). With --editor it
 * runs as in the Unity editor (Application.isEditor).
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        // Editor mode is on when "--editor" is any of the arguments, in any position.
        Application.isEditor = args.Contains("--editor");
        Levels.Register();
        Application.LoadLevel("Menu");
        string line;
        // QuitRequested is tested before ReadLine, so a script that asks to quit during a wait
        // ends the loop without reading another line.
        while (!StandIn.QuitRequested && (line = Console.ReadLine()) != null)
        {
            // Only spaces separate words and runs of them collapse, so "axis  h  0.5" gives three
            // words.
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines whose first word starts with # are skipped as comments.
            if (words.Length == 0 || words[0].StartsWith("#")) continue;
            if (words[0] == "quit") break;
            // rest is every word from the third on, joined by single spaces: "type Name hello
            // world" gives "hello world".
            string rest = string.Join(" ", words.Skip(2));
            try
            {
                // A missing word gives IndexOutOfRangeException and a bad number FormatException;
                // both are printed after "?" and the loop goes on.
                Run(words, rest);
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                Console.WriteLine("? " + e.Message);
            }
        }
    }

    /// <summary>
    /// Invariant culture, so "0.5" parses the same under any locale.
    /// </summary>
    private static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

    /// <summary>
    /// Prints the miss and returns null; each command that uses it then does nothing.
    /// </summary>
    private static GameObject Active(string name)
    {
        GameObject go = GameObject.Find(name);
        if (go == null) Console.WriteLine("? no active object " + name);
        return go;
    }

    public static void Run(string[] words, string rest)
    {
        GameObject go;
        switch (words[0])
        {
            // Frames are 1/30 s and a part frame counts as a whole one: "wait 1" runs 30 frames,
            // "wait 0.05" runs 2.
            case "wait": StandIn.Run(Number(words[1])); break;
            // Press and release are queued and seen in the next frame, so a wait must follow
            // before scripts react.
            case "press": StandIn.Press(words[1]); break;
            case "release": StandIn.Release(words[1]); break;
            case "axis": ETCInput.SetAxis(words[1], Number(words[2])); break;
            case "touch": StandIn.Touch(Number(words[1])); break;
            // The label is every word after "gui", so it may contain spaces.
            case "gui": StandIn.ClickGui(string.Join(" ", words.Skip(1))); break;
            case "load": Application.LoadLevel(words[1]); break;
            case "show": Show(words.Length > 1 ? words[1] : null); break;
            case "click":
                if ((go = Active(words[1])) == null) break;
                Toggle toggle = go.GetComponent<Toggle>();
                // A Button wins over a Toggle; a toggle's isOn is flipped first and the new value
                // is passed to its listeners.
                if (go.GetComponent<Button>() != null) go.GetComponent<Button>().onClick.Invoke();
                else if (toggle != null) toggle.onValueChanged.Invoke(toggle.isOn = !toggle.isOn);
                else Console.WriteLine("? " + words[1] + " has no button");
                break;
            case "type":
                if ((go = Active(words[1])) == null) break;
                InputField field = go.GetComponent<InputField>();
                // The text is set before onEndEdit so listeners that read field.text see the new
                // value.
                field.text = rest;
                field.onEndEdit.Invoke(rest);
                break;
            case "send":
                // The optional fourth word goes to the method as a string.
                if ((go = Active(words[1])) != null) go.SendMessage(words[2], words.Length > 3 ? words[3] : null);
                break;
            case "move":
                // Sets the world position, not the local one.
                if ((go = Active(words[1])) != null) go.transform.position = new Vector3(Number(words[2]), Number(words[3]), Number(words[4]));
                break;
            default: Console.WriteLine("? unknown command " + words[0]); break;
        }
    }

    /// <summary>Prints the active objects (or NAME and its children) with their components' state, then the IMGUI labels.</summary>
    public static void Show(string name)
    {
        GameObject only = name == null ? null : Active(name);
        // A given name with no active object was already reported by Active; with no name every
        // active object is listed.
        if (name != null && only == null) return;
        foreach (GameObject go in StandIn.SceneObjects().Where(g => only == null || g == only || IsUnder(g.transform, only.transform)))
        {
            int depth = 0;
            // depth counts ancestors; each level indents two spaces.
            for (Transform t = go.transform.parent; t != null; t = t.parent) depth++;
            Console.WriteLine(new string(' ', 2 * depth) + go.name + (go.tag != "Untagged" ? " [" + go.tag + "]" : "") + " " + go.transform.Describe());
            // Transform is left out because its state is already on the object's own line.
            foreach (Component c in go.GetComponents<Component>().Where(c => !(c is Transform)))
            {
                Behaviour b = c as Behaviour;
                Console.WriteLine(new string(' ', 2 * depth) + "  - " + c.GetType().Name + (b != null && !b.enabled ? " (disabled)" : "") + (c.Describe() != null ? ": " + c.Describe() : ""));
            }
        }
        // The labels come from the last OnGUI pass, so they reflect the last frame that ran.
        foreach (string label in StandIn.GuiLabels) Console.WriteLine("gui: " + label);
    }

    private static bool IsUnder(Transform t, Transform parent)
    {
        // Starts at t.parent, so an object is not under itself.
        for (Transform p = t.parent; p != null; p = p.parent) if (p == parent) return true;
        return false;
    }
}
