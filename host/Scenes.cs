/*
 * Registers three scene names with Engine, two of which build a room through the shared BuildRoom,
 * and supplies the small builders every scene uses. Each object builder creates a named GameObject
 * with its components, sets its parent when one is given, and returns the component the caller
 * needs. UI builders always start with a RectTransform, and buttons are wired to their targets by
 * method name.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// Builds each scene in code as its scene file would: the objects, components, names, tags, layers and
// inspector values that the scripts look up or bind. Art and sound are blank named placeholders.
public static partial class Scenes
{
    public static void Register()
    {
        Engine.RegisterScene("Main Menu", BuildMainMenu);
        Engine.RegisterScene("Start Room", () => BuildRoom(false));
        Engine.RegisterScene("Main Room", () => BuildRoom(true));
    }

    static GameObject Obj(string name, Transform parent, params Type[] types)
    {
        GameObject go = new GameObject(name, types);
        // Passing false keeps the new object's local position, rotation and scale as created
        // instead of preserving its world placement.
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    static GameObject UI(string name, Transform parent, params Type[] types)
    {
        return Obj(name, parent, new[] { typeof(RectTransform) }.Concat(types).ToArray());
    }

    static Text Label(string name, Transform parent, string text = "")
    {
        Text label = UI(name, parent, typeof(Text)).GetComponent<Text>();
        label.text = text;
        return label;
    }

    static Button Btn(string name, Transform parent, Component target, string method, params Type[] types)
    {
        Button button = UI(name, parent, new[] { typeof(Image), typeof(Button) }.Concat(types).ToArray()).GetComponent<Button>();
        // With a null target the button gets no listener; otherwise a click calls the named method
        // on target.
        if (target != null) button.onClick.AddPersistentListener(target, method);
        return button;
    }

    static Animator Anim(string name, Transform parent, params Type[] types)
    {
        return UI(name, parent, new[] { typeof(Animator) }.Concat(types).ToArray()).GetComponent<Animator>();
    }

    static Sprite Spr(string name) { return new Sprite(name); }

    static Sprite[] Sprs(string prefix, int count)
    {
        // Names run from prefix 0 to prefix count-1; for example, Sprs("Stage Num", 8) makes Stage
        // Num 0 to Stage Num 7.
        return Enumerable.Range(0, count).Select(i => new Sprite(prefix + " " + i)).ToArray();
    }

    static AudioClip Clip(string name, float length = 3f) { return new AudioClip(name, length); }

    static AudioSource Audio(string name, Transform parent, AudioClip clip)
    {
        AudioSource source = Obj(name, parent, typeof(AudioSource)).GetComponent<AudioSource>();
        source.clip = clip;
        return source;
    }

    static T Add<T>(GameObject go, Action<T> setup = null) where T : Component
    {
        T c = go.AddComponent<T>();
        if (setup != null) setup(c);
        return c;
    }

    static SoundsManager Sounds()
    {
        // Twelve one-second clips, Sound 0 to Sound 11, on an object that also carries an
        // AudioSource.
        return Add<SoundsManager>(Obj("Sounds Manager", null, typeof(AudioSource)), s => s.sounds = Enumerable.Range(0, 12).Select(i => Clip("Sound " + i, 1f)).ToArray());
    }

    // The reward window of the menu and the rooms: child 0 holds ChooseRewardWindow and its boxes.
    static GameObject RewardWindowPrefab()
    {
        GameObject root = UI("Choose Reward Window", null);
        GameObject window = UI("Window", root.transform, typeof(Animator), typeof(Rigidbody2D), typeof(Destroyer));
        ChooseRewardWindow choose = window.AddComponent<ChooseRewardWindow>();
        window.GetComponent<Rigidbody2D>().gravityScale = 0;
        // The transparency screen starts hidden.
        UI("Front Transparency Screen", window.transform, typeof(Image)).SetActive(false);
        for (int i = 1; i <= 4; i++)
        {
            // Each box calls the method named for its number, so Box 3 calls OpenBox3.
            Button box = Btn("Box " + i, window.transform, choose, "OpenBox" + i, typeof(Animator));
            Label("Cost Text", box.transform);
        }
        Btn("Close Button", window.transform, choose, "CloseRewardWindow");
        return Engine.Prefab(root);
    }
}
