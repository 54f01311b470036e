// The start: what the Unity player does on a phone. It registers the scenes and prefabs, loads
// "home", runs the frames and turns typed lines into the player's input (see README.md).
using System;
using System.Collections;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Main seeds, registers and loads, then reads commands; Run dispatches each one by its first word.
/// Peer packs remote messages into byte payloads. Show, Print, Details and Describe render the
/// active hierarchy and the game scripts' fields as indented text.
/// </summary>
public static class Program
{
    /// <summary>"--seed N" seeds Random, so that a session replays the same rolls.</summary>
    public static void Main(string[] args)
    {
        // Only the exact two-word form is honoured, so a lone "--seed" or any extra argument
        // leaves Random unseeded. A non-numeric seed makes int.Parse throw before any scene is
        // registered.
        if (args.Length == 2 && args[0] == "--seed")
        {
            UnityEngine.Random.InitState(int.Parse(args[1]));
        }
        // Registration comes first so that "home" has a builder when it is loaded, and one
        // Host.Step runs before the first command is read.
        Scenes.Register();
        SceneManager.LoadScene("home");
        Host.Step();
        string line;
        // The loop ends when ReadLine returns null at end of input. Blank lines and lines starting
        // with "#" are skipped without being echoed, so a script can hold comments.
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length > 0 && !line.StartsWith("#"))
            {
                Console.WriteLine("> " + line);
                // The line splits into at most three words, so the last one keeps its inner
                // spaces: "type Name1 Ann Lee" gives "type", "Name1" and "Ann Lee". The line is
                // trimmed and not empty, so the first word always exists.
                Run(line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries));
            }
        }
    }

    static void Run(string[] words)
    {
        // A bare command word leaves argument null and rest empty, and each case below handles
        // that itself.
        string argument = words.Length > 1 ? words[1] : null;
        string rest = words.Length > 2 ? words[2] : string.Empty;
        switch (words[0])
        {
            case "click":
                // GameObject.Find sees only active objects, hence "Nothing active". A missing name
                // searches for the empty string. A found object for which Host.Tap returns false
                // gets "does not respond". Step runs either way.
                GameObject target = GameObject.Find(argument ?? string.Empty);
                if (target == null || !Host.Tap(target))
                {
                    Console.WriteLine(target == null ? "Nothing active is called " + argument : argument + " does not respond");
                }
                Host.Step();
                break;
            case "type":
                // The field's text is replaced by everything after its name, and "type Name1" on
                // its own empties it. Unlike click, no Step follows.
                InputField field = GameObject.Find(argument ?? string.Empty)?.GetComponent<InputField>();
                if (field == null)
                {
                    Console.WriteLine("No active input field " + argument);
                    break;
                }
                field.text = rest;
                break;
            case "key":
                // Enum.TryParse is case-sensitive here and also accepts numeric strings. A missing
                // or unknown key prints every KeyCode name instead of pressing anything.
                if (Enum.TryParse(argument, out KeyCode key))
                {
                    Host.PressKey(key);
                }
                else
                {
                    Console.WriteLine("Keys: " + string.Join(", ", Enum.GetNames(typeof(KeyCode))));
                }
                break;
            case "wait":
                // The invariant culture makes "0.5" parse the same in every locale. With no
                // argument the wait is 0, and a non-number throws FormatException.
                Host.Run(float.Parse(argument ?? "0", System.Globalization.CultureInfo.InvariantCulture));
                break;
            case "show":
                Show(argument);
                break;
            case "peer":
                // Rest is split into the message word and its argument: "peer p2 D 3" gives id
                // "p2" and ["D", "3"]. An empty rest gives [""], which falls through to the usage
                // text.
                Peer(argument, rest.Split(' ', 2));
                break;
            default:
                Console.WriteLine("Commands: click NAME, type NAME TEXT, key KEY, wait SECONDS, show [NAME], peer ID MESSAGE");
                break;
        }
    }

    /// <summary>A remote participant sends "I USERID", "D n", "P n", "R", "N" or "M n", or leaves or drops out.</summary>
    static void Peer(string id, string[] message)
    {
        var room = PlayGamesPlatform.Instance.RealTime;
        // Only a one-character word becomes a type. "leave", "drop" or "" give ' ', which matches
        // no letter branch.
        char type = message[0].Length == 1 ? message[0][0] : ' ';
        if (message[0] == "leave")
        {
            room.Leave(id);
        }
        else if (message[0] == "drop")
        {
            room.Drop(id);
        }
        else if (type == 'I' && message.Length > 1)
        {
            room.Deliver(id, new[] { (byte)'I' }.Concat(message[1].Select(c => (byte)c)).ToArray());
        }
        else if ("DPM".IndexOf(type) >= 0 && message.Length > 1 && short.TryParse(message[1], out short number))
        {
            // D, P and M need a number that fits a short. BitConverter adds its two bytes in
            // machine order, so "D 3" on a little-endian machine sends 'D', 3, 0.
            room.Deliver(id, new[] { (byte)type }.Concat(BitConverter.GetBytes(number)).ToArray());
        }
        else if (type == 'R' || type == 'N')
        {
            room.Deliver(id, new[] { (byte)type });
        }
        else
        {
            // The early return skips Step, so a malformed peer command leaves the game untouched.
            Console.WriteLine("peer ID takes: I USERID, D n, P n, R, N, M n, leave or drop");
            return;
        }
        Host.Step();
    }

    static void Show(string name)
    {
        // With no name, every tree that Host.Roots returns is printed, and no fields are listed.
        if (name == null)
        {
            foreach (GameObject root in Host.Roots())
            {
                Print(root, 0);
            }
            return;
        }
        GameObject target = GameObject.Find(name);
        if (target == null)
        {
            Console.WriteLine("Nothing active is called " + name);
            return;
        }
        Print(target, 0);
        // Only scripts and fields from the assembly that defines Player are listed, so Unity's own
        // components are left out. GetFields with no flags yields public members only.
        foreach (MonoBehaviour script in target.GetComponents<MonoBehaviour>().Where(s => s.GetType().Assembly == typeof(Player).Assembly))
        {
            foreach (var field in script.GetType().GetFields().Where(f => !f.IsStatic && f.DeclaringType.Assembly == typeof(Player).Assembly))
            {
                Console.WriteLine("  " + script.GetType().Name + "." + field.Name + " = " + Describe(field.GetValue(script)));
            }
        }
    }

    static string Describe(object value)
    {
        // Unity's overloaded == also treats a destroyed object as null, so it prints "none" rather
        // than a stale name.
        if (value is UnityEngine.Object obj)
        {
            return obj == null ? "none" : obj.name;
        }
        // Collections recurse element by element: an int array {100, 250} prints "[100, 250]". A
        // string is not an ICollection, so it reaches the quoting below.
        if (value is ICollection items)
        {
            return "[" + string.Join(", ", items.Cast<object>().Select(Describe)) + "]";
        }
        return value is string text ? "\"" + text + "\"" : value?.ToString() ?? "none";
    }

    /// <summary>One active object a line with what it shows; a run of more than five bare leaves is counted.</summary>
    static void Print(GameObject go, int depth)
    {
        string line = new string(' ', depth * 2) + go.name + Details(go);
        // Inactive children and all their descendants are left out. The object passed in is
        // printed whatever its own state.
        var children = Enumerable.Range(0, go.transform.childCount).Select(i => go.transform.GetChild(i).gameObject).Where(c => c.activeInHierarchy).ToList();
        // A run of more than five childless, detail-free children collapses into a count, so 52
        // bare ring squares would print as "Ring (52 objects)". Five or fewer are printed one per
        // line.
        if (children.Count > 5 && children.All(c => c.transform.childCount == 0 && Details(c) == string.Empty))
        {
            Console.WriteLine(line + " (" + children.Count + " objects)");
            return;
        }
        Console.WriteLine(line);
        foreach (GameObject child in children)
        {
            Print(child, depth + 1);
        }
    }

    static string Details(GameObject go)
    {
        // Parts are appended in a fixed order: text, field, sprite, fill, texture, button. An
        // object with none of them returns the empty string, which Print relies on when it
        // collapses children.
        string details = string.Empty;
        Text text = go.GetComponent<Text>();
        InputField field = go.GetComponent<InputField>();
        Image image = go.GetComponent<Image>();
        RawImage raw = go.GetComponent<RawImage>();
        Button button = go.GetComponent<Button>();
        if (text != null)
        {
            details += " \"" + text.text + "\"";
        }
        if (field != null)
        {
            details += " [" + field.text + "]";
        }
        if (image != null && image.sprite != null)
        {
            details += " <" + image.sprite.name + ">";
        }
        // A fill below 1 shows as a truncated percentage: 0.375 gives " 37%".
        if (image != null && image.fillAmount < 1)
        {
            details += " " + (int)(image.fillAmount * 100) + "%";
        }
        if (raw != null && raw.texture != null)
        {
            details += " <" + raw.texture.name + ">";
        }
        if (button != null)
        {
            details += button.interactable ? " (button)" : " (button, off)";
        }
        return details;
    }
}
