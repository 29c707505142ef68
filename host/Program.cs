// The console program that plays the Unity player's part: starts the first scene, runs frames at
// 60 a second of simulated time, passes typed input on to the game and prints what a screen shows.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Reads commands until input ends, a trimmed line reads "quit", or the game has quit. HasQuit
    /// is checked before each read, so a quit during the last frame ends the loop without waiting
    /// for another line.
    /// </summary>
    static void Main()
    {
        Start();
        string line;
        while (!Engine.HasQuit && (line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Run(line);
        }
    }

    /// <summary>Builds the first scene from a clean engine and runs its first frame.</summary>
    public static void Start()
    {
        Engine.Reset();
        // Register sets the scene and prefab builders before Build runs. Any scene load or
        // Resources.Load of a bike made while the first scene builds or runs then finds a builder.
        Scenes.Register();
        Engine.Build(Scenes.BuildFirstScene);
        Engine.Frame();
    }

    /// <summary>Runs one command, then at least one frame.</summary>
    public static void Run(string line)
    {
        // RemoveEmptyEntries drops the empty words that repeated spaces would leave, so "click
        // Canvas/X" still gives exactly two words.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        // With no second word, arg is null. Find then reports "not on screen: " and the handler
        // commands send nothing.
        string arg = words.Length > 1 ? words[1] : null;
        int frames = 1;
        // Every pointer event carries the screen centre, not the position of the target object.
        // Handlers that read the position see the same point whatever was clicked.
        var pointer = new PointerEventData { position = new Vector2(Screen.width / 2, Screen.height / 2) };
        switch (words[0])
        {
            case "click":
                Send<IPointerClickHandler>(arg, h => h.OnPointerClick(pointer));
                break;
            case "press":
                Send<IPointerDownHandler>(arg, h => h.OnPointerDown(pointer));
                break;
            case "release":
                Send<IPointerUpHandler>(arg, h => h.OnPointerUp(pointer));
                break;
            case "drag":
                // drag needs a third word, the horizontal distance, parsed invariantly. For
                // example, "drag X -300" begins at the centre, then drags and ends once at (-300,
                // 0) from it.
                float dx = float.Parse(words[2], CultureInfo.InvariantCulture);
                Send<IBeginDragHandler>(arg, h => h.OnBeginDrag(pointer));
                var moved = new PointerEventData { position = pointer.position + new Vector2(dx, 0), delta = new Vector2(dx, 0) };
                Send<IDragHandler>(arg, h => h.OnDrag(moved));
                Send<IEndDragHandler>(arg, h => h.OnEndDrag(moved));
                break;
            case "toggle":
                // Any third word other than "on" turns the toggle off. The ?. skips the assignment
                // when Find reports the path off screen.
                Find(arg)?.GetComponent<Toggle>().isOn = words[2] == "on";
                break;
            case "touch":
                // "left" touches a quarter of the way across the screen; any other word touches
                // three quarters across. The touch stays in Input.touches for every following
                // frame until "untouch".
                Input.touches = new[] { new Touch { position = new Vector2(Screen.width * (arg == "left" ? 0.25f : 0.75f), Screen.height / 2) } };
                break;
            case "untouch":
                Input.touches = new Touch[0];
                break;
            case "tilt":
                Input.acceleration = new Vector3(float.Parse(arg, CultureInfo.InvariantCulture), 0, 0);
                break;
            case "key":
                // Key names match case-insensitively. An unknown name is ignored with no message,
                // but a frame still runs.
                if (Enum.TryParse(arg, true, out KeyCode key))
                {
                    Input.PressKey(key);
                }
                break;
            case "wait":
                // Seconds become frames at 60 a second, rounded, with at least one frame. For
                // example, "wait 0.5" runs 30 frames and "wait 0" runs 1.
                frames = Math.Max(1, (int)Math.Round(float.Parse(arg, CultureInfo.InvariantCulture) * 60));
                break;
            case "look":
                Look(arg);
                break;
            default:
                Console.WriteLine("unknown command: " + words[0]);
                break;
        }
        // A quit during a long wait stops the remaining frames.
        for (int i = 0; i < frames && !Engine.HasQuit; i++)
        {
            Engine.Frame();
        }
    }

    /// <summary>The active object at a path of names from a root; "name#2" is the second sibling of that name.</summary>
    public static GameObject Find(string path)
    {
        Transform t = null;
        // A null path becomes "?". Unless an object is named "?", the search then fails and
        // reports the path.
        foreach (string part in (path ?? "?").Split('/'))
        {
            // The first part is looked up among the roots, and each later part among the children
            // of the previous match.
            var siblings = t == null ? Engine.Roots.Select(r => r.transform) : Enumerable.Range(0, t.childCount).Select(t.GetChild);
            // A part matches either the "#n" form from Name or the plain name. A plain name that
            // siblings share picks the first of them. Inactive objects can match here but are
            // rejected below.
            t = siblings.Where(s => Name(s) == part || s.name == part).FirstOrDefault();
            if (t == null)
            {
                break;
            }
        }
        GameObject go = t == null ? null : t.gameObject;
        // activeInHierarchy treats an object under an inactive parent as off screen too.
        if (go == null || !go.activeInHierarchy)
        {
            Console.WriteLine("not on screen: " + path);
            return null;
        }
        return go;
    }

    /// <summary>To the first object from the target upwards that handles the event, as the event system does.</summary>
    static void Send<T>(string path, Action<T> handle)
    {
        // The walk goes up the parent chain and stops at the first object that has any handler of
        // type T. All handlers on that object get the event; none higher up do.
        for (Transform t = Find(path)?.transform; t != null; t = t.parent)
        {
            T[] handlers = t.GetComponents<T>();
            if (handlers.Length > 0)
            {
                Array.ForEach(handlers, handle);
                return;
            }
        }
    }

    static void Look(string path)
    {
        if (path == null)
        {
            foreach (GameObject root in Engine.Roots.Where(r => r.activeInHierarchy))
            {
                Print(root.transform, root.name);
            }
        }
        else if (Find(path) != null)
        {
            Print(Find(path).transform, path);
        }
    }

    /// <summary>The name, with "#n" for the n-th of siblings that share it.</summary>
    static string Name(Transform t)
    {
        if (t.parent == null)
        {
            return t.name;
        }
        // Counts the siblings up to and including this one that share its name. For example, the
        // third child is "Button#2" if only the first child is also named "Button". Roots never
        // get a suffix.
        int n = Enumerable.Range(0, t.GetSiblingIndex() + 1).Count(i => t.parent.GetChild(i).name == t.name);
        return n > 1 ? t.name + "#" + n : t.name;
    }

    static void Print(Transform t, string path)
    {
        string line = path;
        foreach (Component c in t.GetComponents<Component>())
        {
            if (c is Text text)
            {
                line += text.enabled ? " text=\"" + text.text + "\"" : " text(hidden)";
            }
            else if (c is Image image)
            {
                // Fill is shown only below 1, and "dim" only when the red channel is below 1.
                line += " image=" + (image.sprite == null ? "none" : image.sprite.name) + (image.enabled ? "" : "(hidden)")
                    + (image.fillAmount < 1 ? string.Format(" fill={0:0.00}", image.fillAmount) : "")
                    + (image.color.r < 1 ? " dim" : "");
            }
            else if (c is Button button)
            {
                line += button.interactable ? " [button]" : " [button disabled]";
            }
            else if (c is Toggle toggle)
            {
                line += toggle.isOn ? " [toggle on]" : " [toggle off]";
            }
        }
        // UI objects get no position. World objects print x and y only, because the cast to
        // Vector2 drops z.
        if (!(t is RectTransform))
        {
            line += " at " + (Vector2)t.position;
        }
        Console.WriteLine(line);
        for (int i = 0; i < t.childCount; i++)
        {
            // Only self-active children are printed, under paths built with Name, so any printed
            // path can be given back to Find.
            if (t.GetChild(i).gameObject.activeSelf)
            {
                Print(t.GetChild(i), path + "/" + Name(t.GetChild(i)));
            }
        }
    }
}
