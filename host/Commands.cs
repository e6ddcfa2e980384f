using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

// The typed commands: what a player does through the engine (UI clicks, animation events, keys, mouse, waiting).
//   call <Component>.<Method> [arg]   calls that method (private too) on the component in the loaded scene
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
                    Call(w[1], w.Length > 2 ? string.Join(" ", w.Skip(2)) : null);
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

    public static void Call (string target, string arg)
    {
        int dot = target.LastIndexOf('.');
        string typeName = target.Substring(0, dot), methodName = target.Substring(dot + 1);
        Component c = Engine.Objects
            .Where(go => go != null && go.activeInHierarchy)
            .SelectMany(go => go.GetComponents<Component>())
            .FirstOrDefault(x => Is(x.GetType(), typeName));
        if (c == null)
        {
            Console.WriteLine("no active " + typeName + " in the scene");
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
