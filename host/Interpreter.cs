/*
 * Runs a text console over the game: each input line is split into words and dispatched to a
 * command, and results are printed through Engine.Output. Commands drive the scene by finding
 * objects by name, calling their UI handlers, sending messages or stepping fixed 1/60 s frames.
 * The constructor resets the engine, registers the scenes and loads scene 0 with its first frame,
 * so Execute can be called at once. A HostError raised by any command is printed with a leading "?
 * " and the session goes on. Between commands, the only state kept is the set of joysticks held
 * down by drag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using AppodealAds.Unity.Android;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// Reads the typed commands of the host, one a line, and drives the player loop with them.
public class Interpreter
{
    /// <summary>
    /// Each simulated frame advances the game clock by this step; wait turns seconds into a count
    /// of these, so 0.5 s becomes round(0.5 / (1/60)) = 30 frames.
    /// </summary>
    public const float FrameTime = 1f / 60f;

    /// <summary>
    /// Printed unchanged by the help command; in a verbatim string a doubled quote stands for one
    /// quote character.
    /// </summary>
    const string Help = @"help                              list these commands
load <scene name | build index>   load a scene as Application.LoadLevel does
wait <seconds>                    run frames of 1/60 s of game clock
click <object>                    press a UI Button
drag <object> <dx> <dy>           press a joystick and hold it dragged dx, dy pixels
release <object>                  lift the finger from that joystick
key <KeyCode>                     press a key during the next frame
event <object> <method> [arg]     an animation event: SendMessage(method[, arg])
                                  (after Pause the pause clip's: event ""OOC UI Screen"" StopTime)
play <object> <state>             the object's Animator enters <state>
show <object>                     print the object and its components
prefs                             print the PlayerPrefs
quit                              end";

    /// <summary>
    /// Joysticks held down by drag, each mapped to its press position; the position stored is the
    /// default, so it is always Vector2.zero, and the key's presence is what stops pointer-down
    /// from being sent twice.
    /// </summary>
    readonly Dictionary<GameObject, Vector2> pressed = new Dictionary<GameObject, Vector2>();

    /// <summary>
    /// The engine is reset before the scenes register and before PlayerPrefs may be pointed at a
    /// file, so scene 0 loads with those prefs in place; noVideo goes into the ad client's static
    /// noRewardedVideo flag.
    /// </summary>
    public Interpreter(string prefsFile = null, bool noVideo = false)
    {
        Engine.Reset();
        AndroidAppodealClient.noRewardedVideo = noVideo;
        Scenes.Register();
        if (prefsFile != null) PlayerPrefs.UseFile(prefsFile);
        Load(0);
    }

    /// <summary>
    /// Blank or all-whitespace lines split into no words and are ignored. The result is false only
    /// for quit. A HostError is printed here, but other exceptions pass to the caller.
    /// </summary>
    public bool Execute(string line)
    {
        List<string> words = Split(line);
        if (words.Count == 0) return true;
        try
        {
            // The command is the first word and its arguments are the rest, in order.
            return Run(words[0], words.Skip(1).ToList());
        }
        catch (HostError e)
        {
            Engine.Output("? " + e.Message);
        }
        return true;
    }

    /// <summary>
    /// Need checks the minimum argument count before any indexing, so a short line gives a message
    /// instead of an out-of-range error; extra words are ignored, apart from event's optional third
    /// one.
    /// </summary>
    bool Run(string command, List<string> a)
    {
        switch (command)
        {
            case "help":
                Engine.Output(Help);
                break;
            case "load":
                Need(a, 1);
                int index;
                // A word that parses as an integer is a build index, e.g. load 2; any other word
                // is looked up as a scene name.
                Load(int.TryParse(a[0], out index) ? index : Engine.SceneIndex(a[0]));
                break;
            case "wait":
                Need(a, 1);
                // Zero, negative or very small durations round to zero or fewer frames, so the
                // loop does not run; 0.01 s gives round(0.6) = 1 frame.
                int frames = (int)Math.Round(ParseFloat(a[0]) / FrameTime);
                for (int i = 0; i < frames; i++) Frame();
                break;
            case "click":
                Need(a, 1);
                Click(Find(a[0]));
                break;
            case "drag":
                Need(a, 3);
                Drag(Find(a[0]), new Vector2(ParseFloat(a[1]), ParseFloat(a[2])));
                break;
            case "release":
                Need(a, 1);
                Release(Find(a[0]));
                break;
            case "key":
                Need(a, 1);
                KeyCode key;
                if (!Enum.TryParse(a[0], out key)) throw new HostError("no key " + a[0]);
                // No frame runs here; the key only waits for the frame that a later wait, click,
                // event or load runs.
                Input.keysDown.Add(key);
                break;
            case "event":
                Need(a, 2);
                // Without a third word the message goes out with a null argument; a third word
                // arrives as an int, a float or a string, as ParseArg decides.
                Find(a[0]).SendMessage(a[1], a.Count > 2 ? ParseArg(a[2]) : null);
                AfterCommand();
                break;
            case "play":
                Need(a, 2);
                Animator animator = Find(a[0]).GetComponent<Animator>();
                if (animator == null) throw new HostError(a[0] + " has no Animator");
                animator.Play(a[1]);
                // After the Animator switches, the scene code is told the state's name; unlike
                // click and event, play runs no frame.
                Scenes.StateEntered(animator, a[1]);
                break;
            case "show":
                Need(a, 1);
                Engine.Output(Show(Find(a[0])));
                break;
            case "prefs":
                foreach (KeyValuePair<string, object> p in PlayerPrefs.All)
                    Engine.Output(p.Key + " = " + Convert.ToString(p.Value, CultureInfo.InvariantCulture));
                break;
            case "quit":
                return false;
            default:
                throw new HostError("unknown command " + command + " (try help)");
        }
        return true;
    }

    void Load(int index)
    {
        // The range is checked first, so a bad index raises HostError rather than reaching
        // Engine.LoadScene.
        if (index < 0 || index >= Engine.SceneCount) throw new HostError("no scene " + index);
        Engine.LoadScene(index);
        // The new scene gets its first frame at once, so its start-up code has run before the next
        // command.
        Frame();
    }

    // A frame of the loop; a scene that a script loads gets its first frame at once, as the player shows it.
    void Frame()
    {
        // LoadCount is read before the step and compared after it; a change means a script loaded
        // a scene during the frame, and the recursion goes on for as long as each new frame loads
        // another scene.
        int scene = Engine.LoadCount;
        Engine.Frame(FrameTime);
        if (Engine.LoadCount != scene) Frame();
    }

    // What a press or an animation event sets off runs on through the rest of its frame.
    void AfterCommand()
    {
        Frame();
    }

    void Click(GameObject go)
    {
        // Only objects with a Button qualify. A button that is hidden, disabled or not
        // interactable is reported, is not pressed, and no frame runs.
        Button button = go.GetComponent<Button>();
        if (button == null) throw new HostError(go.name + " is no button");
        if (!go.activeInHierarchy || !button.enabled || !button.interactable)
        {
            Engine.Output(go.name + " is not clickable now");
            return;
        }
        // The click listeners are called directly, with no pointer events; the frame that follows
        // lets their effects play out.
        button.onClick.Invoke();
        AfterCommand();
    }

    void Drag(GameObject go, Vector2 delta)
    {
        Vector2 start;
        // The first drag of a press sends pointer-down at the start position to every handler on
        // the object; later drags of the same press only move it. Each drag gives the offset from
        // the start, so drag j 10 0 then drag j 20 0 ends at 20, not 30.
        if (!pressed.TryGetValue(go, out start))
        {
            pressed[go] = start;
            foreach (IPointerDownHandler h in go.GetComponents<IPointerDownHandler>()) h.OnPointerDown(new PointerEventData { position = start, pressPosition = start });
        }
        foreach (IDragHandler h in go.GetComponents<IDragHandler>()) h.OnDrag(new PointerEventData { position = start + delta, pressPosition = start });
    }

    void Release(GameObject go)
    {
        // Forgetting the press makes the next drag begin a new one; pointer-up is sent with an
        // empty event even if the object was never dragged.
        pressed.Remove(go);
        foreach (IPointerUpHandler h in go.GetComponents<IPointerUpHandler>()) h.OnPointerUp(new PointerEventData());
    }

    // A name, or a path of names; active objects come first, then those created first.
    public static GameObject Find(string path)
    {
        // For "Menu UI/Upper Screen/Fight Button", every object named Menu UI is a candidate and
        // the rest of the path is looked up beneath each one with Transform.Find. The first
        // candidate under which it resolves wins. OrderBy is stable, so the engine's order is kept
        // within the active group and within the inactive group.
        string[] parts = path.Split('/');
        IEnumerable<GameObject> candidates = Engine.Objects.Where(g => g.name == parts[0]);
        foreach (GameObject go in candidates.OrderBy(g => g.activeInHierarchy ? 0 : 1))
        {
            Transform t = parts.Length == 1 ? go.transform : go.transform.Find(string.Join("/", parts.Skip(1)));
            if (t != null) return t.gameObject;
        }
        throw new HostError("no object " + path);
    }

    static object ParseArg(string s)
    {
        int i;
        float f;
        // Integer is tried before float, so "3" arrives as an int, "0.5" as a float, and any other
        // word, such as StopTime, as the string itself.
        if (int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) return i;
        if (float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) return f;
        return s;
    }

    static float ParseFloat(string s)
    {
        float f;
        // Parsing uses the invariant culture, so only a dot is accepted as the decimal point;
        // "1,5" fails and raises HostError.
        if (!float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) throw new HostError("not a number: " + s);
        return f;
    }

    static void Need(List<string> a, int count)
    {
        if (a.Count < count) throw new HostError("missing arguments (try help)");
    }

    /// <summary>
    /// Whitespace outside quotes separates words and quotes group them, so event "OOC UI Screen"
    /// StopTime gives three words. An unclosed quote runs to the end of the line.
    /// </summary>
    static List<string> Split(string line)
    {
        List<string> words = new List<string>();
        StringBuilder word = null;
        bool quoted = false;
        foreach (char c in line.Trim())
        {
            // A quote toggles quoting and also starts a word, so "" on its own gives an empty
            // word; the quote characters themselves are never kept.
            if (c == '"') { quoted = !quoted; word = word ?? new StringBuilder(); }
            else if (char.IsWhiteSpace(c) && !quoted)
            {
                if (word != null) words.Add(word.ToString());
                word = null;
            }
            else (word = word ?? new StringBuilder()).Append(c);
        }
        if (word != null) words.Add(word.ToString());
        return words;
    }

    public static string Show(GameObject go)
    {
        StringBuilder sb = new StringBuilder();
        // "inactive (parent)" means the object's own flag is on but an ancestor is off, which
        // activeInHierarchy alone cannot show.
        sb.Append(go.name).Append(go.activeInHierarchy ? " active" : go.activeSelf ? " inactive (parent)" : " inactive")
          .Append(" position ").Append(go.transform.position).Append(" tag ").Append(go.tag).Append(" layer ").Append(go.layer);
        foreach (Component c in go.GetComponents<Component>())
        {
            string state = Describe(c);
            // Components with a null description get no line; only a plain Transform returns null.
            if (state != null) sb.Append("\n  ").Append(c.GetType().Name).Append(": ").Append(state);
        }
        return sb.ToString();
    }

    static string Describe(Component c)
    {
        // Only Behaviour has an enabled flag, so the "disabled, " prefix is empty for other
        // components, such as a plain Transform or RectTransform.
        string enabled = c is Behaviour && !((Behaviour)c).enabled ? "disabled, " : "";
        RectTransform rt = c as RectTransform;
        // RectTransform derives from Transform and so must be tested first, or the next check
        // would hide it.
        if (rt != null) return "anchoredPosition " + rt.anchoredPosition + ", sizeDelta " + rt.sizeDelta;
        if (c is Transform) return null;
        Text text = c as Text;
        if (text != null) return enabled + "\"" + text.text + "\" color " + text.color;
        Image image = c as Image;
        if (image != null) return enabled + "sprite " + Name(image.sprite) + ", color " + image.color + ", fill " + image.fillAmount.ToString("0.###", CultureInfo.InvariantCulture);
        Button button = c as Button;
        if (button != null) return enabled + "interactable " + button.interactable;
        SpriteRenderer sr = c as SpriteRenderer;
        if (sr != null) return "sprite " + Name(sr.sprite) + ", color " + sr.color + ", sorting layer " + sr.sortingLayerName + " order " + sr.sortingOrder;
        Animator an = c as Animator;
        if (an != null)
            return enabled + "controller " + Name(an.runtimeAnimatorController) + ", state " + an.state + ", speed " + an.speed.ToString(CultureInfo.InvariantCulture) +
                ", parameters {" + string.Join(", ", an.parameters.Select(p => p.Key + "=" + Value(p.Value))) + "}, triggers [" + string.Join(", ", an.triggers) + "]";
        AudioSource audio = c as AudioSource;
        // A source that is not playing but is scheduled later than the current game time reads
        // "plays soon".
        if (audio != null) return "clip " + Name(audio.clip) + (audio.isPlaying ? ", playing" : audio.playsAt > Time.timeValue ? ", plays soon" : ", stopped") + ", last one-shot " + (audio.lastOneShot ?? "none");
        ParticleSystem ps = c as ParticleSystem;
        if (ps != null) return (ps.isPlaying ? "playing" : "stopped") + ", played " + ps.plays + " times";
        Camera cam = c as Camera;
        if (cam != null) return "orthographicSize " + cam.orthographicSize.ToString("0.###", CultureInfo.InvariantCulture);
        Rigidbody2D rb = c as Rigidbody2D;
        if (rb != null) return "velocity " + rb.velocity + (rb.isKinematic ? ", kinematic" : "");
        Collider2D col = c as Collider2D;
        if (col != null) return enabled + (col.isTrigger ? "trigger" : "solid");
        // Types from Engine's own assembly print only their disabled mark, trimmed of ", ", so an
        // enabled one prints an empty state after its name.
        if (c.GetType().Assembly == typeof(Engine).Assembly) return enabled.TrimEnd(',', ' ');
        // Game scripts show every public instance field, each passed through Value.
        IEnumerable<string> fields = c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)
            .Select(f => f.Name + "=" + Value(f.GetValue(c)));
        return enabled + string.Join(", ", fields);
    }

    /// <summary>
    /// Unity's overloaded == treats a destroyed object as null, so it prints as "none".
    /// </summary>
    static string Name(UnityEngine.Object o) { return o == null ? "none" : o.name; }

    static string Value(object v)
    {
        if (v == null) return "null";
        UnityEngine.Object o = v as UnityEngine.Object;
        // ReferenceEquals finds a live C# reference; Unity's == then tells a destroyed object,
        // printed "destroyed", from a live one, printed by name.
        if (!ReferenceEquals(o, null)) return o == null ? "destroyed" : o.name;
        if (v is string) return "\"" + v + "\"";
        if (v is float) return ((float)v).ToString("0.###", CultureInfo.InvariantCulture);
        // Lists show their first ten items, each formatted by Value so nested lists recurse, and
        // an ellipsis marks any more. Arrays of two or more dimensions skip this and fall through
        // to "{…}".
        if (v is IList && !(v is Array && ((Array)v).Rank > 1))
        {
            IList list = (IList)v;
            return "[" + string.Join(" ", list.Cast<object>().Take(10).Select(Value)) + (list.Count > 10 ? " …" : "") + "]";
        }
        // Primitives, enums and UnityEngine values such as Vector2 print through their own
        // invariant text; any other object prints as "{…}".
        if (v.GetType().IsPrimitive || v.GetType().IsEnum || v.GetType().Namespace == "UnityEngine") return Convert.ToString(v, CultureInfo.InvariantCulture);
        return "{…}";
    }
}

/// <summary>
/// The one exception type Execute catches, so throwing it ends the current command with a printed
/// message.
/// </summary>
public class HostError : Exception
{
    public HostError(string message) : base(message) { }
}
