using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host: loads level 0, then reads one command a line from standard input as the player's mouse
/// and prints a status line after each.
/// </summary>
public static class Program
{
    private static readonly CultureInfo invariant = CultureInfo.InvariantCulture;

    public static void Main()
    {
        Scene.Load();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // A blank or whitespace-only line would split into no words, and Run reads words[0].
            // Such a line is skipped and prints no status.
            if (line.Trim().Length == 0)
                continue;
            string error = Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
            // A failed command prints its error in place of the status line.
            Console.WriteLine(error ?? Status());
        }
    }

    /// <summary>Carries out one command; returns what is wrong with it, or null.</summary>
    private static string Run(string[] words)
    {
        // These are zeroed because the case guards assign them only on the paths they try.
        float x = 0, y = 0;
        switch (words[0])
        {
            // A case whose guard fails falls on to the later labels and finally to default. A
            // wrong word count or a bad number therefore gives the usage text.
            case "mouse" when words.Length == 3 && Number(words[1], out x) && Number(words[2], out y):
                Engine.SetMouse(x, y);
                return null;
            case "down":
            case "up":
                // Down and up each run one frame, so click takes two. Mouse runs no frame and is
                // read at the next step.
                Engine.SetButton(words[0] == "down");
                Engine.Step();
                return null;
            case "click":
                Run(new[] { "down" });
                return Run(new[] { "up" });
            case "wait" when words.Length == 2 && Number(words[1], out x) && x >= 0:
                // S is rounded to whole frames, with halves going to even. A wait under half a
                // step runs no frame.
                for (int frame = 0; frame < Math.Round(x / Engine.step); frame++)
                    Engine.Step();
                return null;
            case "set" when words.Length == 4:
                return Set(words[1], words[2], words[3]);
            case "show" when words.Length == 2:
                GameObject go = Engine.Find(words[1]);
                if (go == null)
                    return "no object " + words[1];
                Console.WriteLine("{0}: {1} at {2} scale {3}", go.name, go.activeInHierarchy ? "shown" : "hidden", Format(go.transform.position), Format(go.transform.localScale));
                return null;
            default:
                return "unknown command or bad numbers: " + string.Join(" ", words) + " (mouse X Y, down, up, click, wait S, set OBJECT FIELD VALUE, show OBJECT)";
        }
    }

    private static bool Number(string word, out float value)
    {
        // The invariant culture reads "0.5" the same on any system. NaN, Infinity and values too
        // large for a float are refused.
        return float.TryParse(word, NumberStyles.Float, invariant, out value) && float.IsFinite(value);
    }

    /// <summary>Sets a public field of a component on the first live object of that name, as the inspector does.</summary>
    private static string Set(string objectName, string fieldName, string text)
    {
        GameObject go = Engine.Find(objectName);
        if (go == null)
            return "no object " + objectName;
        // The first component, in GetComponents order, that has a public instance field of that
        // name takes the value. Later components are not tried, even if that one fails.
        foreach (Component component in go.GetComponents<Component>())
        {
            FieldInfo field = component.GetType().GetField(fieldName, BindingFlags.Public | BindingFlags.Instance);
            if (field == null)
                continue;
            try
            {
                // Enum names match case-insensitively. Other types go through Convert, so a field
                // whose type is not IConvertible gives the bad-value message.
                field.SetValue(component, field.FieldType.IsEnum ? Enum.Parse(field.FieldType, text, true) : Convert.ChangeType(text, field.FieldType, invariant));
                return null;
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is InvalidCastException || e is OverflowException)
            {
                return "bad value for " + fieldName + ": " + text;
            }
        }
        return "no public field " + fieldName + " on " + objectName;
    }

    /// <summary>Game time, screen state, shown screens, texts, bars, camera size, where things are, and the NPCs by state.</summary>
    private static string Status()
    {
        GameObject ui = Engine.Find("UI");
        string[] screens = { "TitleScreen", "TapScreen", "PlayScreen", "GameOverScreen" };
        // This query is lazy and runs again for each state's count.
        var npcs = Engine.Scene.Where(go => go.activeInHierarchy).Select(go => go.GetComponent<NPC>()).Where(npc => npc != null);
        return string.Format(invariant, "t={0:0.00} {1} screens=[{2}] \"{3}\" \"{4}\" shotbar={5} bossbar={6} camera={7:0.000} player={8} boss={9} bonus={10} shot={11} npcs:{12}",
            Time.time, ui.GetComponent<ScreenClickHandler>().screenState, string.Join(",", screens.Where(name => Engine.Find(name).activeInHierarchy)),
            Engine.Find("Score").GetComponent<Text>().text, Engine.Find("FinalScore").GetComponent<Text>().text,
            Bar("ShotBar"), Bar("BossHealthBar"), Camera.main.orthographicSize,
            Where("Player"), Where("BossBody"), Where("Bonus"), Where("Shot"),
            string.Concat(Enum.GetValues<NPC.NPCState>().Select(state => " " + state + "=" + npcs.Count(npc => npc.myNPCState == state))));
    }

    private static string Bar(string name)
    {
        GameObject go = Engine.Find(name);
        return go.activeInHierarchy ? go.GetComponent<Slider>().value.ToString("0.00", invariant) : "hidden";
    }

    private static string Where(string name)
    {
        GameObject go = Engine.Find(name);
        return go.activeInHierarchy ? Format(go.transform.position) : "hidden";
    }

    private static string Format(Vector3 v)
    {
        // Only x and y are printed; z is dropped.
        return string.Format(invariant, "({0:0.00}, {1:0.00})", v.x, v.y);
    }
}
