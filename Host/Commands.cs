// The player's input, as the Host takes it: one command a line, run on the main thread against the live objects.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Runs text commands against the running game, one line per Execute call, and reports results and
/// errors as lines on the given writer. Each line is split into a verb and at most two arguments.
/// Target paths go through Resolve, which starts from a type name, finds a scene object of that
/// type, then walks fields, properties, list indices and components. Call finds a method by name
/// and converts its arguments from text, and Show turns any result back into text. Execute never
/// blocks: `wait` only sets a deadline, so whoever drives it has to poll Waiting before passing the
/// next line.
/// </summary>
public sealed class Commands
{
    /// <summary>
    /// Private and static members are included so a command can reach any field, property or
    /// method; it is combined with DeclaredOnly or FlattenHierarchy where lookups need them.
    /// </summary>
    const BindingFlags Members = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
    readonly TextWriter _output;
    /// <summary>
    /// Deadline in Time.realtimeSinceStartup seconds, so it is not affected by Time.timeScale. It
    /// starts at 0, which leaves Waiting false until the first `wait`.
    /// </summary>
    float _waitUntil;

    public Commands(TextWriter output) => _output = output;

    /// <summary>What the last command failed with, if it did.</summary>
    public Exception LastError { get; private set; }

    /// <summary>True while a `wait` is running.</summary>
    public bool Waiting => Time.realtimeSinceStartup < _waitUntil;

    /// <summary>Runs one command line; false on `quit`.</summary>
    public bool Execute(string line)
    {
        line = line.Trim();
        // Blank lines and lines starting with # are skipped but still return true, so a script
        // keeps running past them.
        if (line.Length == 0 || line.StartsWith("#")) return true;
        // At most three parts, and the third keeps the rest of the line: "type Login.field hello
        // world" gives ["type", "Login.field", "hello world"].
        var parts = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        var verb = parts[0];
        // Cleared before each command so LastError only ever describes the latest line.
        LastError = null;
        try
        {
            switch (verb)
            {
                case "quit":
                    Application.Quit();
                    return false;
                case "wait":
                    // Invariant culture, so "0.5" parses the same on any locale. A missing
                    // argument throws here and is reported by the catch below.
                    _waitUntil = Time.realtimeSinceStartup + float.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture);
                    return true;
                case "click":
                    Click(Resolve(parts[1]));
                    return true;
                case "type":
                    TypeText(Resolve(parts[1]), parts.Length > 2 ? parts[2] : "");
                    return true;
                case "call":
                    // Arguments are split on single spaces, so no argument may contain a space;
                    // each one is converted to its parameter type by Convert.
                    Call(parts[1], parts.Length > 2 ? parts[2].Split(' ') : new string[0]);
                    return true;
                case "key":
                    // The key name is matched case-insensitively against KeyCode, and the optional
                    // duration defaults to 0.
                    Input.Hold((KeyCode)Enum.Parse(typeof(KeyCode), parts[1], true),
                        parts.Length > 2 ? float.Parse(parts[2], System.Globalization.CultureInfo.InvariantCulture) : 0f);
                    return true;
                case "mouse":
                    // Two numbers give x and y; z is always 0.
                    Input.Click(new Vector3(float.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture),
                        float.Parse(parts[2], System.Globalization.CultureInfo.InvariantCulture), 0));
                    return true;
                case "show":
                    _output.WriteLine($"{parts[1]} = {Show(Resolve(parts[1]))}");
                    return true;
                default:
                    _output.WriteLine($"unknown command: {verb}");
                    return true;
            }
        }
        catch (Exception e)
        {
            // Reflection wraps exceptions thrown inside invoked methods, so the inner exception is
            // stored and printed instead of the wrapper.
            LastError = e is TargetInvocationException inner ? inner.InnerException : e;
            _output.WriteLine($"{line}: {(e is TargetInvocationException t ? t.InnerException : e).Message}");
            // Returning true means a failed command does not end the session; only `quit` returns
            // false.
            return true;
        }
    }

    static void Click(object target)
    {
        // A GameObject stands for its Button, or failing that its Toggle. With neither, target
        // becomes null and the default case throws.
        if (target is GameObject go) target = go.GetComponent<Button>() ?? (object)go.GetComponent<Toggle>();
        // Refuses what a player could not click: objects that are inactive in the hierarchy or not
        // interactable.
        if (target is Selectable selectable && (!selectable.gameObject.activeInHierarchy || !selectable.interactable))
            throw new InvalidOperationException("not shown or not interactable");
        switch (target)
        {
            // Invokes the listeners directly; no pointer events are simulated.
            case Button button: button.onClick.Invoke(); break;
            // Flipping isOn fires the toggle's onValueChanged, as a real click would.
            case Toggle toggle: toggle.isOn = !toggle.isOn; break;
            default: throw new InvalidOperationException("not a button or a toggle");
        }
    }

    static void TypeText(object target, string text)
    {
        switch (target)
        {
            // Replaces the whole text at once, moves the caret to the end, then raises onEndEdit
            // as if the user had finished typing.
            case InputField field: field.text = text; field.caretPosition = text.Length; field.onEndEdit.Invoke(text); break;
            case TMP_InputField tmp: tmp.text = text; tmp.caretPosition = text.Length; tmp.onEndEdit.Invoke(text); break;
            default: throw new InvalidOperationException("not an input field");
        }
    }

    void Call(string path, string[] args)
    {
        // Splits at the last dot: "GameManager.instance.Restart" gives owner path
        // "GameManager.instance" and method "Restart". A path with no dot makes Substring throw,
        // which is reported as an error.
        var dot = path.LastIndexOf('.');
        var owner = Resolve(path.Substring(0, dot));
        var name = path.Substring(dot + 1);
        // A Type value as owner is searched for its own methods; any other owner is searched by
        // its runtime type.
        var type = owner as Type ?? owner.GetType();
        // Takes the first method reflection lists with that name whose extra parameters are all
        // optional. Foo(int a, int b = 2) matches one argument; First throws when nothing matches.
        var method = type.GetMethods(Members).First(m => m.Name == name && m.GetParameters().Length >= args.Length
            && m.GetParameters().Skip(args.Length).All(p => p.IsOptional));
        // Given arguments are converted in order, and the rest are filled with their declared
        // default values.
        var values = method.GetParameters().Select((p, i) => i < args.Length ? Convert(args[i], p.ParameterType) : p.DefaultValue).ToArray();
        var result = method.Invoke(method.IsStatic ? null : owner, values);
        // Void methods print nothing; others print "path -> value".
        if (method.ReturnType != typeof(void)) _output.WriteLine($"{path} -> {Show(result)}");
    }

    static object Convert(string text, Type type)
    {
        // Strings pass through raw, so they need no quotes. Enums match by name, ignoring case.
        // Anything else is parsed as JSON: "3" gives an int, "true" a bool, "[1,2]" a list.
        if (type == typeof(string)) return text;
        if (type.IsEnum) return Enum.Parse(type, text, true);
        return JsonConvert.DeserializeObject(text, type);
    }

    /// <summary>`Type.field.field`: the live object of that type (or its static members), then each member in turn.
    /// `Type[n]` is the n-th shown object of that type (from 0), as a list shows them; `field[n]` a list's n-th element.</summary>
    public static object Resolve(string path)
    {
        var names = path.Split('.');
        // Because the path is split on dots first, the leading type name must itself contain no
        // dot.
        var first = Indexed(names[0], out var index);
        var type = FindType(first) ?? throw new InvalidOperationException($"no type {first}");
        // Types that are not UnityEngine.Object start from null, so the following names read
        // static members. With an index, only active objects are counted, in list order, and an
        // index out of range gives null.
        object current = !typeof(Object).IsAssignableFrom(type) ? null
            : index < 0 ? LiveObject(type)
            : Object.FindObjectsOfType(type, false).OrderBy(ListPlace(), Comparer<List<int>>.Create(CompareListPlaces)).ElementAtOrDefault(index);
        // A missing scene object is only accepted when the next name is a static field or
        // property, as in "GameManager.Instance".
        if (current == null && typeof(Object).IsAssignableFrom(type) && (names.Length == 1 || !IsStatic(type, names[1])))
            throw new InvalidOperationException($"no live {names[0]}");
        foreach (var name in names.Skip(1))
        {
            // Each name is read from the current value's runtime type, or from the starting type
            // while the value is null, which means a static member.
            current = Member(current, current == null ? type : current.GetType(), Indexed(name, out index));
            // "Shop.items[2]" reads items, then takes element 2 of that list.
            if (index >= 0) current = ((System.Collections.IList)current)[index];
        }
        return current;
    }

    // Where a shown object stands as a list shows it: its root's rank (roots in the order of their first object), then
    // the sibling indices from the root down, so that a parent comes before its children and rows in their list's order.
    static Func<Object, List<int>> ListPlace()
    {
        // The roots list lives in the closure, so it is shared by every key computed in one sort
        // and fresh for the next call of ListPlace.
        var roots = new List<Transform>();
        return o =>
        {
            var place = new List<int>();
            // Only GameObjects and Components have a transform to place.
            var t = o is GameObject go ? go.transform : ((Component)o).transform;
            // Walks up to the root, putting each sibling index in front: root R, child 2,
            // grandchild 1 gives [2, 1], then R's rank is added at the front.
            for (; t.parent != null; t = t.parent) place.Insert(0, t.GetSiblingIndex());
            if (!roots.Contains(t)) roots.Add(t);
            place.Insert(0, roots.IndexOf(t));
            return place;
        };
    }

    static int CompareListPlaces(List<int> a, List<int> b)
    {
        // Compares element by element; on an equal prefix the shorter place comes first, so a
        // parent [0, 2] sorts before its child [0, 2, 1].
        for (int i = 0; i < a.Count && i < b.Count; i++)
            if (a[i] != b[i]) return a[i].CompareTo(b[i]);
        return a.Count.CompareTo(b.Count);
    }

    static string Indexed(string name, out int index)
    {
        var open = name.IndexOf('[');
        // Expects "]" as the last character: "items[3]" gives 3. No bracket gives -1, and a
        // non-number throws FormatException.
        index = open < 0 ? -1 : int.Parse(name.Substring(open + 1, name.Length - open - 2));
        return open < 0 ? name : name.Substring(0, open);
    }

    static object LiveObject(Type type)
    {
        // Inactive objects are included; a component on an active GameObject is preferred, then
        // anything found, and null when there is none.
        var all = Object.FindObjectsOfType(type, true);
        return all.FirstOrDefault(o => o is Component c && c.gameObject.activeInHierarchy) ?? all.FirstOrDefault();
    }

    static bool IsStatic(Type type, string name) =>
        type.GetField(name, Members | BindingFlags.FlattenHierarchy)?.IsStatic ?? type.GetProperty(name, Members | BindingFlags.FlattenHierarchy)?.GetMethod.IsStatic ?? false;

    static object Member(object owner, Type type, string name)
    {
        // Walks from the runtime type up through its base types with DeclaredOnly, so private base
        // members are found and a derived member hides a base one of the same name. At each level
        // a field wins over a property.
        for (var t = type; t != null; t = t.BaseType)
        {
            var field = t.GetField(name, Members | BindingFlags.DeclaredOnly);
            if (field != null) return field.GetValue(field.IsStatic ? null : owner);
            var property = t.GetProperty(name, Members | BindingFlags.DeclaredOnly);
            if (property != null) return property.GetValue(property.GetMethod.IsStatic ? null : owner);
        }
        // Failing a member, a type name on a GameObject gives that component, or null if the
        // object has none.
        if (owner is GameObject go && FindType(name) is Type component) return go.GetComponent(component);
        throw new InvalidOperationException($"no member {name} on {type.Name}");
    }

    /// <summary>
    /// Searches every loaded, non-dynamic assembly on every call. Assemblies that load only in part
    /// still give their loadable types, a type in the assembly named "Game" wins a name clash, and
    /// no match gives null.
    /// </summary>
    static Type FindType(string name) =>
        AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic)
            .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); } })
            .Where(t => t.Name == name || t.FullName == name)
            .OrderBy(t => t.Assembly.GetName().Name == "Game" ? 0 : 1).FirstOrDefault();

    /// <summary>A text as its text, a GameObject as its active state, anything else as JSON.</summary>
    public static string Show(object value)
    {
        // Order matters: the text and toggle cases come before Component, because those types are
        // Components too. Strings and enums come before JSON so they are shown without quotes.
        switch (value)
        {
            case null: return "null";
            case Text text: return text.text;
            case TMP_Text tmp: return tmp.text;
            case InputField field: return field.text;
            case TMP_InputField tmpField: return tmpField.text;
            case Toggle toggle: return toggle.isOn ? "on" : "off";
            case GameObject go: return go.activeInHierarchy ? "active" : "inactive";
            case Component component: return component.gameObject.activeInHierarchy ? "active" : "inactive";
            case string s: return s;
            case Enum e: return e.ToString();
            default:
                // Reference loops are skipped and members that fail to serialize are dropped, so
                // one bad getter does not stop the whole value from printing.
                return JsonConvert.SerializeObject(value, new JsonSerializerSettings
                {
                    ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
                    Error = (_, e) => e.ErrorContext.Handled = true,
                });
        }
    }
}
