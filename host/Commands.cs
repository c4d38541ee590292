/*
 * Turns one text line into an action on the running game: running frames, sending pointer down or
 * up to an object, calling a public method or setting a public field or property on a component by
 * reflection, printing an object's state, or a hit. Run splits the line into words and hands them
 * to Do, which finds where the object path ends, resolves it and dispatches, while Click and Set
 * use Find and Parse. A false result from Do, or a format, index, cast or overflow exception,
 * prints bad command.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>The host's commands, one a line: frames, click, set, down, up, hit, show, quit.</summary>
public static class Commands
{
    /// <summary>Runs one command; false after quit. wait: each frame also takes its wall-clock time.</summary>
    public static bool Run(string line, bool wait)
    {
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return true;
        if (w[0] == "quit") return false;
        Engine.StartPending();
        try
        {
            if (!Do(w, wait)) Engine.Print("bad command: " + line.Trim());
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is InvalidCastException || e is OverflowException)
        {
            Engine.Print("bad command: " + line.Trim());
        }
        // This runs after every command except quit and a blank line, including one that printed
        // bad command.
        Engine.LoadPending();
        return true;
    }

    static bool Do(string[] w, bool wait)
    {
        if (w[0] == "frames" && w.Length == 2)
        {
            // A negative count runs no frame, and a word that is not a number throws
            // FormatException, which Run reports as a bad command.
            int n = int.Parse(w[1]);
            for (int i = 0; i < n; i++) Engine.Frame(wait);
            return true;
        }
        if (w.Length < 2) return false;
        // A path may hold spaces ("Main Camera"): it runs up to the Component.Member word, or the name.
        int end = w.Length;
        // For hit the last word is the argument, so with only two words end is 1 and the command
        // is bad.
        if (w[0] == "hit") end = w.Length - 1;
        // The search takes the first word from index 2 that holds a dot and whose preceding words
        // name an existing object: for "click Main Camera BECamera.Foo 3" that is index 3, so the
        // path is "Main Camera". With no such word FirstOrDefault gives 0.
        if (w[0] == "click" || w[0] == "set")
            end = Enumerable.Range(2, w.Length - 2).FirstOrDefault(k => w[k].Contains('.') && Engine.FindPath(string.Join(" ", w.Skip(1).Take(k - 1))) != null);
        if (end < 2) return w[0] == "click" || w[0] == "set" ? NoObject(w) : false;
        string path = string.Join(" ", w.Skip(1).Take(end - 1));
        GameObject g = Engine.FindPath(path);
        // An unknown verb whose path names no object also lands here, so it prints no object
        // rather than bad command.
        if (g == null) return NoObject(w);
        string[] a = w.Skip(end).ToArray();
        switch (w[0])
        {
            case "show": Engine.Print(Engine.Show(g)); return true;
            case "down": ExecuteEvents.Execute(g, new PointerEventData(EventSystem.current), ExecuteEvents.pointerDownHandler); return true;
            case "up": ExecuteEvents.Execute(g, new PointerEventData(EventSystem.current), ExecuteEvents.pointerUpHandler); return true;
            case "hit": Engine.Hit(g, a[0]); return true;
            case "click": return a.Length <= 2 && Click(g, a[0], a.Length > 1 ? a[1] : null);
            case "set": return a.Length == 2 && Set(g, a[0], a[1]);
        }
        return false;
    }

    static bool NoObject(string[] w)
    {
        Engine.Print("no object in: " + string.Join(" ", w));
        return true;
    }

    /// <summary>The component named by "Component.Member" on the object, and the member's name.</summary>
    static Component Find(GameObject g, string member, out string name)
    {
        string[] cm = member.Split('.');
        name = cm.Length == 2 ? cm[1] : null;
        if (name == null) return null;
        Component c = g.GetComponents<Component>().FirstOrDefault(x => x.GetType().Name == cm[0]);
        if (c == null) Engine.Print("no component " + cm[0] + " on " + g.name);
        return c;
    }

    /// <summary>What a button's On Click entry does: that public method, with no argument or one.</summary>
    static bool Click(GameObject g, string member, string arg)
    {
        Component c = Find(g, member, out string name);
        // A member without exactly one dot gives false, which is a bad command. A missing
        // component has already been reported, so this gives true.
        if (c == null) return name != null;
        // Inherited public methods count too. Among overloads with the same parameter count, the
        // first one returned is taken.
        MethodInfo m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
            .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == (arg == null ? 0 : 1));
        if (m == null) { Engine.Print("no method " + member); return true; }
        object[] args = arg == null ? new object[0] : new[] { Parse(arg, m.GetParameters()[0].ParameterType) };
        try { m.Invoke(c, args); }
        catch (TargetInvocationException e) { Engine.Error(c, name, e.InnerException); }
        return true;
    }

    /// <summary>What dragging a slider or choosing a dropdown entry does: sets that public member.</summary>
    static bool Set(GameObject g, string member, string value)
    {
        Component c = Find(g, member, out string name);
        if (c == null) return name != null;
        // The field is tried before the property, and a property without a setter prints no
        // member, as a missing name does.
        FieldInfo f = c.GetType().GetField(name);
        PropertyInfo p = c.GetType().GetProperty(name);
        if (f != null) f.SetValue(c, Parse(value, f.FieldType));
        else if (p != null && p.CanWrite) p.SetValue(c, Parse(value, p.PropertyType));
        else Engine.Print("no member " + member);
        return true;
    }

    static object Parse(string s, Type t)
    {
        if (t == typeof(Vector3))
        {
            // Vector3 text is "x,y,z" with dots as decimal marks, so "0,5,-20" gives (0, 5, -20).
            // Fewer than three numbers throw IndexOutOfRangeException, and any extra numbers are
            // ignored.
            float[] v = s.Split(',').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
            return new Vector3(v[0], v[1], v[2]);
        }
        if (t == typeof(string)) return s;
        return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
    }
}
