using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

// The typed commands: what a player does through the engine (UI clicks, animation events, keys, mouse, waiting).
//   call [<object>] <Component>.<Method> [arg]   calls that method (private too) on the component in the
//                                               loaded scene, or on that object's
//   show <Component> [field ...]      prints each active object with that component, where it is, and those fields
//                                     or properties
//   key <button> down|up, axis <name> <value>, mouse <x> <y> down|up, wait <seconds>, quit
public static class Commands
{
    static readonly CultureInfo inv = CultureInfo.InvariantCulture;

    // Returns false on quit.
    public static bool Run (string line)
    {
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#"))
        {
            return true;
        }
        try
        {
            switch (w[0])
            {
                case "quit":
                    return false;
                case "wait":
                    Engine.Run(float.Parse(w[1], inv));
                    break;
                case "key":
                    Input.SetButton(w[1], w[2] == "down");
                    Engine.Frame();
                    break;
                case "axis":
                    Input.SetAxis(w[1], float.Parse(w[2], inv));
                    Engine.Frame();
                    break;
                case "mouse":
                    Input.SetMouse(new Vector3(float.Parse(w[1], inv), float.Parse(w[2], inv), 0), 0, w[3] == "down");
                    Engine.Frame();
                    break;
                case "call":
                    // An object's name may come before <Component>.<Method>.
                    int n = w[1].Contains('.') ? 1 : 2;
                    Call(n == 2 ? w[1] : null, w[n], w.Length > n + 1 ? string.Join(" ", w.Skip(n + 1)) : null);
                    break;
                case "show":
                    Show(w[1], w.Skip(2));
                    break;
                default:
                    Console.WriteLine("unknown command: " + w[0]);
                    break;
            }
        }
        catch (Exception e)
        {
            Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
            Console.WriteLine("error: " + inner.GetType().Name + ": " + inner.Message);
        }
        return true;
    }

    public static void Call (string objectName, string target, string arg)
    {
        int dot = target.LastIndexOf('.');
        string typeName = target.Substring(0, dot), methodName = target.Substring(dot + 1);
        Component c = Engine.Objects
            .Where(go => go != null && go.activeInHierarchy && (objectName == null || go.name == objectName))
            .SelectMany(go => go.GetComponents<Component>())
            .FirstOrDefault(x => Is(x.GetType(), typeName));
        if (c == null)
        {
            Console.WriteLine("no active " + typeName + (objectName == null ? "" : " on " + objectName) + " in the scene");
            return;
        }
        MethodInfo m = null;
        for (Type t = c.GetType(); t != null && m == null; t = t.BaseType)
        {
            m = t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                .Where(x => x.Name == methodName && x.GetParameters().Length == (arg == null ? 0 : 1))
                .FirstOrDefault();
        }
        if (m == null)
        {
            Console.WriteLine("no method " + target + (arg == null ? "()" : "(arg)"));
            return;
        }
        object[] args = arg == null ? null : new[] { Convert.ChangeType(arg, m.GetParameters()[0].ParameterType, inv) };
        m.Invoke(c, args);
        Engine.Frame();
    }

    // What the screen or the inspector would show: one line per object, e.g. "Bat-0 at (8, 2) CurrentHP=60".
    public static void Show (string typeName, IEnumerable<string> fields)
    {
        foreach (Component c in Engine.Objects.Where(go => go.activeInHierarchy).SelectMany(go => go.GetComponents<Component>()).Where(x => Is(x.GetType(), typeName)))
        {
            Vector3 p = c.transform.position;
            Engine.Log(c.name + " at (" + p.x.ToString(inv) + ", " + p.y.ToString(inv) + ")"
                + string.Concat(fields.Select(f => " " + f + "=" + Shown(Engine.Get(c, f)))));
        }
    }

    static string Shown (object v) => v is TMPro.TMP_Text t ? t.text : v is UnityEngine.UI.Text u ? u.text
        : v is Array a ? "[" + string.Join(", ", a.Cast<object>().Select(Shown)) + "]" : Convert.ToString(v, inv);

    static bool Is (Type t, string name)
    {
        for (; t != null; t = t.BaseType)
        {
            if (t.Name == name)
            {
                return true;
            }
        }
        return false;
    }
}
