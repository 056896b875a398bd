// The example host: the engine's part of the game. It starts at the start screen ("Init") or at
// the scene named on the command line, and plays it from typed commands (type "help").
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
    const string Help = @"commands:
  wait SECONDS                 advance time
  press X Y | move X Y | release X Y   pointer at a screen point (1920x1080, origin bottom left)
  key Escape                   a key press
  button OBJECT METHOD [ARG]   a UI button: a public method of a script on OBJECT, or of OBJECT
  drag OBJECT DY               a UI drag on OBJECT's EventTrigger that moves its child ""Content"" by DY
  focus true|false | pause true|false   app focus / pause messages
  load SCENE                   load a scene
  show [OBJECT|CLASS]          the scene, time and every active text; or the objects of that name, or a class's static fields
  prefs                        the saved PlayerPrefs
  quit";

    static void Main(string[] args)
    {
        Scenes.Register();
        string first = args.Length > 0 ? args[0] : "Init";
        if (first != "Init") Load("Boot");
        Load(first);
        while (!EngineHost.QuitRequested)
        {
            Console.Write("> ");
            var line = Console.ReadLine();
            if (line == null) break;
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            try { Run(words); }
            catch (Exception e) { Console.WriteLine("? " + e.Message); }
        }
    }

    static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        EngineHost.Frame();
    }

    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    static void Run(string[] w)
    {
        switch (w[0])
        {
            case "wait": EngineHost.Wait(F(w[1])); break;
            case "press": case "move": case "release":
                EngineHost.Pointer(Array.IndexOf(new[] { "press", "move", "release" }, w[0]), F(w[1]), F(w[2]));
                EngineHost.Frame();
                break;
            case "key": EngineHost.Key(Enum.Parse<KeyCode>(w[1], true)); EngineHost.Frame(); break;
            case "button": Button(Find(w[1]), w[2], w.Length > 3 ? string.Join(" ", w.Skip(3)) : null); break;
            case "drag": Drag(Find(w[1]), F(w[2])); break;
            case "focus": EngineHost.Broadcast("OnApplicationFocus", bool.Parse(w[1])); break;
            case "pause": EngineHost.Broadcast("OnApplicationPause", bool.Parse(w[1])); break;
            case "load": Load(w[1]); break;
            case "show": if (w.Length > 1) Show(string.Join(" ", w.Skip(1))); else Show(); break;
            case "prefs": foreach (var l in PlayerPrefs.Lines) Console.WriteLine(l); break;
            case "quit": Environment.Exit(0); break;
            default: Console.WriteLine(Help); break;
        }
    }

    /// <summary>Finds a live object by name or by a path of names ("Parent/Child").</summary>
    static GameObject Find(string path) =>
        EngineHost.Objects.FirstOrDefault(g => Matches(g, path)) ?? throw new ArgumentException("no object " + path);

    static bool Matches(GameObject g, string path) => PathOf(g) == path || PathOf(g).EndsWith("/" + path);

    static string PathOf(GameObject g) => g.transform.parent == null ? g.name : PathOf(g.transform.parent.gameObject) + "/" + g.name;

    static void Button(GameObject target, string method, string arg)
    {
        var args = arg == null ? 0 : 1;
        var receivers = target.GetComponentsInChildren<MonoBehaviour>(true).Where(s => s.gameObject == target).Cast<object>().Append(target);
        foreach (var receiver in receivers)
        {
            var m = receiver.GetType().GetMethods().FirstOrDefault(x => x.Name == method
                && x.GetParameters().Length <= 1 && x.GetParameters().Length >= args && x.GetParameters().Skip(args).All(p => p.IsOptional));
            if (m == null) continue;
            m.Invoke(receiver, m.GetParameters().Select(p => arg == null ? p.DefaultValue : Convert.ChangeType(arg, p.ParameterType, CultureInfo.InvariantCulture)).ToArray());
            return;
        }
        throw new ArgumentException("no button method " + method + " on " + target.name);
    }

    /// <summary>A drag, as the scroll view gives it: the content moves, the trigger hears the drag and its end.</summary>
    static void Drag(GameObject target, float dy)
    {
        var trigger = target.GetComponent<EventTrigger>();
        var content = target.GetComponentsInChildren<Transform>(true).First(t => t.name == "Content");
        var data = new PointerEventData { delta = new Vector2(0, dy) };
        content.localPosition += new Vector3(0, dy, 0);
        trigger.OnDrag(data);
        trigger.OnEndDrag(data);
    }

    static void Show()
    {
        Console.WriteLine($"scene: {SceneManager.GetActiveScene().name}  time: {Time.time:0.00}  timeScale: {Time.timeScale}");
        foreach (var t in EngineHost.Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponentsInChildren<Text>().Where(x => x.gameObject == g)))
            if (t.enabled) Console.WriteLine($"  {PathOf(t.gameObject)}: \"{t.text.Replace("\n", "\\n")}\"");
    }

    static void Show(string name)
    {
        var found = EngineHost.Objects.Where(o => Matches(o, name)).ToList();
        if (found.Count == 0) ShowClass(name);
        foreach (var g in found)
        {
            var p = g.transform.position;
            var x = g.transform.rotation * new Vector3(1, 0, 0);
            Console.WriteLine($"{PathOf(g)}: active={g.activeInHierarchy} position=({p.x:0.##}, {p.y:0.##}, {p.z:0.##}) angle={Mathf.Atan2(x.y, x.x) * Mathf.Rad2Deg:0.#} tag={g.tag}");
            foreach (var c in g.GetComponentsInChildren<Component>(true).Where(c => c.gameObject == g))
                switch (c)
                {
                    case Text t: Console.WriteLine($"  Text: \"{t.text.Replace("\n", "\\n")}\" enabled={t.enabled}"); break;
                    case Image i: Console.WriteLine($"  Image: sprite={i.sprite?.name} color={i.color} fill={i.fillAmount:0.###}"); break;
                    case Scrollbar s: Console.WriteLine($"  Scrollbar: size={s.size:0.###}"); break;
                    case AudioSource a: Console.WriteLine($"  AudioSource: playing={a.isPlaying}"); break;
                    case SpriteRenderer r: Console.WriteLine($"  SpriteRenderer: sprite={r.sprite?.name} enabled={r.enabled}"); break;
                    case Rigidbody2D r: Console.WriteLine($"  Rigidbody2D: velocity={r.velocity} kinematic={r.isKinematic}"); break;
                    case ParticleSystem ps: Console.WriteLine($"  ParticleSystem: playing={ps.isPlaying}"); break;
                    case MonoBehaviour m when m.GetType().Assembly == typeof(Init_Controller).Assembly:
                        var fields = m.GetType().GetFields().Where(f => f.FieldType.IsPrimitive || f.FieldType == typeof(string));
                        Console.WriteLine($"  {m.GetType().Name}: " + string.Join(" ", fields.Select(f => f.Name + "=" + f.GetValue(m))));
                        break;
                }
        }
    }

    /// <summary>The public static fields of one of the game's classes, and those of its shared instance.</summary>
    static void ShowClass(string name)
    {
        var type = typeof(Init_Controller).Assembly.GetTypes().FirstOrDefault(t => t.Name == name) ?? throw new ArgumentException("no object or class " + name);
        foreach (var f in type.GetFields(BindingFlags.Public | BindingFlags.Static))
        {
            var value = f.GetValue(null);
            if (value != null && value.GetType() == type)
                foreach (var i in type.GetFields(BindingFlags.Public | BindingFlags.Instance)) Console.WriteLine($"  {name}.{i.Name} = {i.GetValue(value)}");
            else Console.WriteLine($"  {name}.{f.Name} = {value}");
        }
        foreach (var p in type.GetProperties(BindingFlags.Public | BindingFlags.Static).Where(p => !typeof(UnityEngine.Object).IsAssignableFrom(p.PropertyType)))
            Console.WriteLine($"  {name}.{p.Name} = {p.GetValue(null)}");
    }
}
