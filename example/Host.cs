// The engine's part of input and screen: typed lines become clicks, calls and frames, and "show" prints
// what the screen holds.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Reaches private and public instance members, so commands can click private button fields or
    /// call private methods. Static members are not included.
    /// </summary>
    const BindingFlags Members = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

    /// <summary>
    /// "Name.Member args" clicks the button field Member of object Name, or calls its method Member;
    /// "wait S" runs S seconds of frames; "show" returns the screen.
    /// </summary>
    public static string Do(string line)
    {
        // Repeated spaces count as one, and a blank line does nothing.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return "";
        }
        if (words[0] == "wait")
        {
            Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
            return "";
        }
        if (words[0] == "show")
        {
            return Show();
        }
        // Splits only at the first dot, so "UIManager.ShowPage" gives object "UIManager" and
        // member "ShowPage".
        string[] target = words[0].Split('.', 2);
        // Among objects with the same name, an active one is chosen first. Otherwise the first in
        // scene order wins.
        GameObject found = Objects().Where(g => g.name == target[0]).OrderBy(g => !g.activeInHierarchy).FirstOrDefault();
        // A word with no dot, such as "help", is reported as an unknown object too.
        if (found == null || target.Length < 2)
        {
            return "No object " + target[0] + "\n";
        }
        Component[] components = Components(found);
        // A field wins over a method of the same name. Null fields and fields not holding a click
        // handler are skipped.
        IPointerClickHandler button = components
            .Select(c => c.GetType().GetField(target[1], Members)?.GetValue(c)).OfType<IPointerClickHandler>().FirstOrDefault();
        Component owner = components.FirstOrDefault(c => c.GetType().GetMethod(target[1], Members) != null);
        if (button != null)
        {
            button.OnPointerClick();
        }
        else if (owner != null)
        {
            MethodInfo method = owner.GetType().GetMethod(target[1], Members);
            // Parameter i takes word i+1, so "MapPage.OnClickWorld 1" passes 1. Parameters without
            // a word get the engine's default.
            method.Invoke(owner, method.GetParameters().Select((p, i) => Argument(p, words.ElementAtOrDefault(i + 1))).ToArray());
        }
        else
        {
            return "No member " + words[0] + "\n";
        }
        // One Engine.Frame follows each click or call, but not a failed lookup.
        Engine.Frame();
        return "";
    }

    static object Argument(ParameterInfo parameter, string word)
    {
        Type type = parameter.ParameterType;
        // A missing word, or a parameter type that can't be converted from text, gets
        // Engine.DefaultOf.
        if (word == null || !typeof(IConvertible).IsAssignableFrom(type))
        {
            return Engine.DefaultOf(parameter);
        }
        // Enums are parsed by name. Other types are converted in the invariant culture, so "2.5"
        // reads the same everywhere.
        return type.IsEnum ? Enum.Parse(type, word) : Convert.ChangeType(word, type, CultureInfo.InvariantCulture);
    }

    static GameObject[] Objects()
    {
        return Engine.Roots.SelectMany(root => root.GetComponentsInChildren<Transform>()).Select(t => t.gameObject).ToArray();
    }

    static Component[] Components(GameObject gameObject)
    {
        // The filter keeps only components on this object, leaving out its children's.
        return gameObject.GetComponentsInChildren<Component>().Where(c => c.gameObject == gameObject).ToArray();
    }

    static string Show()
    {
        var screen = new StringBuilder();
        foreach (GameObject gameObject in Objects().Where(g => g.activeInHierarchy))
        {
            int depth = 0;
            // Each ancestor adds two spaces: an object under InGameUIPage under UIManager is
            // indented four.
            for (Transform t = gameObject.transform.parent; t != null; t = t.parent)
            {
                depth++;
            }
            screen.Append(new string(' ', depth * 2)).Append(gameObject.name);
            foreach (Component component in Components(gameObject))
            {
                screen.Append(Describe(component));
            }
            screen.AppendLine();
        }
        return screen.ToString();
    }

    static string Describe(Component component)
    {
        // Only the first matching case adds text, so each component describes itself at most once.
        switch (component)
        {
            case Text text: return " \"" + text.text + "\"";
            // Two decimals: a fill of 0.5 prints as "fill 0.50".
            case Image image: return string.Format(CultureInfo.InvariantCulture, " fill {0:0.00}", image.fillAmount);
            case Scrollbar bar: return string.Format(CultureInfo.InvariantCulture, " value {0:0.00}", bar.value);
            case Button button: return button.interactable ? " [button]" : " [button, not interactable]";
            case PlayerDynamics car: return string.Format(CultureInfo.InvariantCulture, " at {0}, {1:0} km/h", car.transform.position, car.Speed);
            default: return "";
        }
    }
}
