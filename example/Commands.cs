// The start's typed commands (shared/jobs.md): wait, click, call, goto, input, touch, show.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Execute splits a line into words and dispatches on the first word; every handler returns the
/// text to print, and the handlers that act on the game (click, call, goto) call Host.Frame before
/// returning.
/// </summary>
public static class Commands
{
    /// <summary>
    /// Numbers parse with the invariant culture, so "0.5" reads the same on every machine.
    /// </summary>
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    /// <summary>
    /// Type names given to call and show are looked up in the assembly that holds GameManager.
    /// </summary>
    static readonly Assembly GameAssembly = typeof(GameManager).Assembly;

    /// <summary>Runs one command line and returns what it prints ("" when nothing).</summary>
    public static string Execute(string line)
    {
        // A null separator splits on any whitespace, and RemoveEmptyEntries drops the gaps, so "
        // wait   2 " gives ["wait", "2"].
        string[] w = (line ?? "").Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return "";
        try
        {
            // A case whose word count does not fit breaks out to "unknown command", e.g. "wait"
            // alone or "touch 1".
            switch (w[0])
            {
                case "wait":
                    if (w.Length == 2) { Host.Run(float.Parse(w[1], Inv)); return ""; }
                    break;
                case "click":
                    if (w.Length >= 2) return Click(Rest(w, 1));
                    break;
                case "call":
                    if (w.Length >= 2) return Call(w[1], w.Skip(2).ToArray());
                    break;
                case "goto":
                    if (w.Length >= 2) return Goto(Rest(w, 1));
                    break;
                case "input":
                    // The last word is the value and the words between form the name, so "input
                    // Mouse X 1" sets "Mouse X" to 1.
                    if (w.Length >= 3) return SetInput(string.Join(" ", w, 1, w.Length - 2), float.Parse(w[w.Length - 1], Inv));
                    break;
                case "touch":
                    if (w.Length == 3) return Touch(float.Parse(w[1], Inv), float.Parse(w[2], Inv));
                    break;
                case "show":
                    // "show prefs" with no key has two words, so it falls through to
                    // Show("prefs").
                    if (w.Length >= 3 && w[1] == "prefs") return Prefs(Rest(w, 2));
                    if (w.Length >= 2) return Show(Rest(w, 1));
                    break;
            }
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is OverflowException)
        {
            // Parse failures land here; Enum.Parse and bool.Parse throw FormatException or
            // ArgumentException on a bad word.
            return "bad argument in: " + line;
        }
        return "unknown command: " + line;
    }

    /// <summary>The words from index i on: names may hold spaces ("Main Camera").</summary>
    static string Rest(string[] w, int i)
    {
        // Rejoining with single spaces turns "Main   Camera" into "Main Camera".
        return string.Join(" ", w, i, w.Length - i);
    }

    static string Click(string name)
    {
        // Only an active object with a Button matches; the first match in Host.AllObjects order
        // wins.
        GameObject go = Host.AllObjects().FirstOrDefault(o => o.name == name && o.activeInHierarchy && o.GetComponent<Button>() != null);
        if (go == null) return "no active button " + name;
        Button b = go.GetComponent<Button>();
        // A button that is not interactable is reported, and its listeners are not invoked.
        if (!b.interactable) return name + " is not interactable";
        b.onClick.Invoke();
        Host.Frame();
        return "";
    }

    /// <summary>
    /// A finger on the right half of the screen moving by (dx, dy) pixels each frame; (0, 0) lifts it.
    /// </summary>
    static string Touch(float dx, float dy)
    {
        // A delta of (0, 0) ends the touch and any other delta moves it; the point stays at 75%
        // width and half height, e.g. (1440, 540) on 1920x1080.
        bool lift = dx == 0 && dy == 0;
        Input.SetTouches(new UnityEngine.Touch
        {
            position = new Vector2(Screen.width * 0.75f, Screen.height * 0.5f),
            deltaPosition = new Vector2(dx, dy),
            phase = lift ? TouchPhase.Ended : TouchPhase.Moved
        });
        return "";
    }

    static string Call(string what, string[] args)
    {
        // The text splits at the last dot, so "A.B.Method" looks for type "A.B"; dot > 0 rejects a
        // missing or leading dot.
        int dot = what.LastIndexOf('.');
        Type type = dot > 0 ? GameAssembly.GetType(what.Substring(0, dot)) : null;
        if (type == null) return "unknown type in: " + what;
        string name = what.Substring(dot + 1);
        // The first public method with this name and this parameter count is used; GetMethods
        // order decides between overloads of equal count.
        MethodInfo m = type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
            .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
        if (m == null) return "no method " + what + " with " + args.Length + " argument(s)";
        // An instance method runs on the first active component of the type (First); a static
        // method gets a null target.
        Component c = m.IsStatic ? null : First(type);
        if (!m.IsStatic && c == null) return "no active " + type.Name;
        ParameterInfo[] ps = m.GetParameters();
        object[] values = new object[ps.Length];
        for (int i = 0; i < ps.Length; i++)
        {
            Type t = ps[i].ParameterType;
            // Only int, float, bool, string and enum parameters can be built from words; any other
            // type stops before the call.
            if (t == typeof(int)) values[i] = int.Parse(args[i], Inv);
            else if (t == typeof(float)) values[i] = float.Parse(args[i], Inv);
            else if (t == typeof(bool)) values[i] = bool.Parse(args[i]);
            else if (t == typeof(string)) values[i] = args[i];
            else if (t.IsEnum) values[i] = Enum.Parse(t, args[i]);
            else return what + " takes a " + t.Name + ", which a command cannot give";
        }
        string result = "";
        try
        {
            object r = m.Invoke(c, values);
            // Void methods print nothing, and so do methods that return an IEnumerator; every
            // other result prints as "what = value".
            if (m.ReturnType != typeof(void) && !(r is IEnumerator)) result = what + " = " + Format(r);
        }
        catch (TargetInvocationException e)
        {
            // An exception thrown inside the method is logged, not returned, so the result stays
            // "".
            Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + " in " + what);
        }
        Host.Frame();
        return result;
    }

    static string Goto(string name)
    {
        GameObject target = Host.AllObjects().FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        if (target == null) return "no active object " + name;
        GameObject who = Driver();
        if (who == null) return "no player";
        // Zeroing the velocity stops the body from carrying its old motion past the jump.
        who.transform.position = target.transform.position;
        Rigidbody body = who.GetComponent<Rigidbody>();
        if (body != null) body.velocity = Vector3.zero;
        Host.Frame();
        return "";
    }

    /// <summary>The car being driven (in the city or in the race), else the object tagged "Player".</summary>
    static GameObject Driver()
    {
        GameManager gm = GameManager.Instance;
        // The city car comes first when gm.Car is set, then the race player's car, then the object
        // tagged "Player".
        if (gm != null && gm.Car && gm.CurrentCar != null) return gm.CurrentCar.gameObject;
        if (gm != null && gm.InRaceTrack && RaceCars.Instance != null && RaceCars.Instance.Player != null)
            return RaceCars.Instance.Player.gameObject;
        return GameObject.FindGameObjectWithTag("Player");
    }

    /// <summary>
    /// These names go to Input.SetButton; all other names are tried as keys, then used as axes.
    /// </summary>
    static readonly string[] Buttons = { "Jump", "Attack", "Swing", "Web" };

    static string SetInput(string name, float value)
    {
        KeyCode key;
        // Enum.TryParse also accepts numeric text such as "32", hence the digit check; "Space"
        // becomes a key, "Horizontal" an axis; any value other than 0 means pressed.
        if (Array.IndexOf(Buttons, name) >= 0) Input.SetButton(name, value != 0);
        else if (Enum.TryParse(name, out key) && !char.IsDigit(name[0])) Input.SetKey(key, value != 0);
        else Input.SetAxis(name, value);
        return "";
    }

    static string Show(string what)
    {
        int dot = what.LastIndexOf('.');
        // The game assembly is tried first, then the UnityEngine namespace, so "Time.timeScale"
        // reaches UnityEngine.Time; a name that is no type is looked up as an object name.
        Type type = dot > 0 ? GameAssembly.GetType(what.Substring(0, dot)) ?? typeof(Time).Assembly.GetType("UnityEngine." + what.Substring(0, dot)) : null;
        if (type != null) return ShowMember(type, what.Substring(dot + 1), what);
        // Active objects sort first, and OrderBy keeps scene order among equals.
        GameObject go = Host.AllObjects().Where(o => o.name == what).OrderBy(o => o.activeInHierarchy ? 0 : 1).FirstOrDefault();
        if (go == null) return "no object " + what;
        string s = what + ": " + (go.activeInHierarchy ? "active" : "inactive");
        TextMeshProUGUI tmp = go.GetComponent<TextMeshProUGUI>();
        Text text = go.GetComponent<Text>();
        Slider slider = go.GetComponent<Slider>();
        Image image = go.GetComponent<Image>();
        // Only the first of TMP text, Text, Slider value and Image fill is reported.
        if (tmp != null) s += ", text \"" + tmp.text + "\"";
        else if (text != null) s += ", text \"" + text.text + "\"";
        else if (slider != null) s += ", value " + Format(slider.value);
        else if (image != null) s += ", fill " + Format(image.fillAmount);
        return s;
    }

    static string ShowMember(Type type, string member, string what)
    {
        const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
        FieldInfo f = type.GetField(member, all);
        // A field is looked up before a property, non-public members included.
        PropertyInfo p = f == null ? type.GetProperty(member, all) : null;
        if (f == null && p == null) return "no member " + what;
        // For a property, whether it is static comes from its getter, which may be non-public.
        bool isStatic = f != null ? f.IsStatic : p.GetGetMethod(true).IsStatic;
        Component c = isStatic ? null : First(type);
        if (!isStatic && c == null) return "no active " + type.Name;
        return what + " = " + Format(f != null ? f.GetValue(c) : p.GetValue(c));
    }

    static string Prefs(string key)
    {
        if (!PlayerPrefs.HasKey(key)) return "prefs " + key + ": not set";
        // int.MinValue and NaN act as "not this type" markers, so the key is read as an int, else
        // a float, else a string.
        int i = PlayerPrefs.GetInt(key, int.MinValue);
        if (i != int.MinValue) return "prefs " + key + " = " + i;
        float f = PlayerPrefs.GetFloat(key, float.NaN);
        if (!float.IsNaN(f)) return "prefs " + key + " = " + Format(f);
        return "prefs " + key + " = \"" + PlayerPrefs.GetString(key) + "\"";
    }

    /// <summary>The first component of type t on an active object of the loaded scenes.</summary>
    static Component First(Type t)
    {
        // IsInstanceOfType also matches subclasses, and Host.AllObjects order decides which
        // component is found first.
        foreach (GameObject go in Host.AllObjects())
        {
            if (!go.activeInHierarchy) continue;
            foreach (Component c in go.GetComponents<Component>())
                if (t.IsInstanceOfType(c)) return c;
        }
        return null;
    }

    static string Format(object v)
    {
        // Unity objects are tested before the null check: a destroyed object converts to false and
        // prints "null", and a live one prints its name.
        if (v is UnityEngine.Object) return (UnityEngine.Object)v ? ((UnityEngine.Object)v).name : "null";
        if (v == null) return "null";
        // A float prints with at most three decimals: 1.23456 gives "1.235" and 2 gives "2".
        if (v is float) return ((float)v).ToString("0.###", Inv);
        if (v is string) return "\"" + v + "\"";
        // Strings are handled before IEnumerable because a string is enumerable; items format
        // recursively, e.g. [1, "a"].
        if (v is IEnumerable) return "[" + string.Join(", ", ((IEnumerable)v).Cast<object>().Select(Format)) + "]";
        return Convert.ToString(v, Inv);
    }
}
