// The start: does the engine's part on the stand-in in stubs/. It builds each scene in code, with the
// objects that its scripts use named after the fields they fill, and plays it from typed commands.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Player
{
    public static void Main(string[] args)
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Register();
        Console.WriteLine(Do("load " + (args.Length > 0 ? args[0] : "Home")));
        for (string line; (line = Console.ReadLine()) != null;)
        {
            Console.WriteLine(Do(line));
        }
    }

    /// <summary>Answers one typed command.</summary>
    public static string Do(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (w.FirstOrDefault())
            {
                case null:
                    return "";
                case "load":
                    Load(w[1]);
                    return "loaded " + w[1];
                case "run":
                    Run(float.Parse(w[1], CultureInfo.InvariantCulture));
                    return "ran " + w[1] + " s";
                case "click":
                    Click(w[1], w.Length > 2 ? float.Parse(w[2], CultureInfo.InvariantCulture) : 0);
                    return "clicked " + w[1];
                case "swipe" when w[1] == "up" || w[1] == "down":
                    Swipe(w[1] == "up" ? 50 : -50, w.Length > 2 ? float.Parse(w[2], CultureInfo.InvariantCulture) : Screen.width * 0.75f);
                    return "swiped " + w[1];
                case "enter":
                    Enter(w[1], w[2]);
                    return w[2] + " entered " + w[1];
                case "hit":
                    Hit(w[1], w[2]);
                    return w[1] + " hit by " + w[2];
                case "show":
                    return Show();
            }
            return "unknown command: " + line;
        }
        catch (Exception e)
        {
            return "error: " + (e.InnerException ?? e).Message;
        }
    }

    public static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        SceneManager.LoadPending();
    }

    public static void Run(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / Engine.frameTime); i++)
        {
            Engine.Frame();
        }
    }

    /// <summary>A UI button or event: the public method on the first active script that has it.</summary>
    public static void Click(string method, float number = 0)
    {
        MonoBehaviour s = Engine.Scripts().FirstOrDefault(m => m.GetType().GetMethod(method) != null)
            ?? throw new ArgumentException("unknown method: " + method);
        MethodInfo info = s.GetType().GetMethod(method);
        info.Invoke(s, info.GetParameters().Length == 0 ? null : new object[] { number });
        Engine.Frame();
    }

    /// <summary>One touch at x: a frame each for began, moved by dy, and ended.</summary>
    public static void Swipe(float dy, float x)
    {
        foreach (TouchPhase phase in new[] { TouchPhase.Began, TouchPhase.Moved, TouchPhase.Ended })
        {
            Input.touches = new[] { new Touch { phase = phase, position = new Vector2(x, 300), deltaPosition = new Vector2(0, dy) } };
            Engine.Frame();
        }
        Input.touches = new Touch[0];
    }

    public static void Enter(string obj, string other)
    {
        Find(obj).SendMessage("OnTriggerEnter", Find(other).GetComponent<Collider>());
        Engine.Frame();
    }

    public static void Hit(string obj, string other)
    {
        Find(obj).SendMessage("OnCollisionEnter", new Collision { transform = Find(other).transform });
        Engine.Frame();
    }

    public static GameObject Find(string name)
    {
        return GameObject.Find(name) ?? throw new ArgumentException("unknown object: " + name);
    }

    public static string Show()
    {
        StringBuilder sb = new StringBuilder($"scene {SceneManager.GetActiveScene().name}, time scale {Time.timeScale}\n");
        foreach (GameObject o in Engine.objects.Where(o => o.activeInHierarchy))
        {
            sb.Append(o.name + " " + o.transform.position);
            Vector3 r = o.transform.eulerAngles;
            if (r.x != 0 || r.y != 0 || r.z != 0)
            {
                sb.Append(" turned " + r);
            }
            Text t = o.GetComponent<Text>();
            Animator a = o.GetComponent<Animator>();
            AudioSource s = o.GetComponent<AudioSource>();
            if (t)
            {
                sb.Append($" text \"{t.text}\"");
            }
            if (a)
            {
                sb.Append(string.Concat(a.bools.Select(b => $" {b.Key}={b.Value}")));
            }
            if (s && s.isPlaying)
            {
                sb.Append($" plays {s.clip?.name}" + (s.loop ? " looping" : ""));
            }
            sb.AppendLine();
        }
        return sb.Append("prefs:" + string.Concat(PlayerPrefs.values.Select(p => $" {p.Key}={p.Value}"))).ToString();
    }

    /// <summary>One builder per scene, in build order.</summary>
    public static void Register()
    {
        Action none = () => { };
        SceneManager.builders.Clear();
        SceneManager.builders.AddRange(new (string, Action)[]
        {
            ("Home", none), ("CarSelection", CarSelectionScene), ("LevelSelection", none), ("Demo", DemoScene), ("Game", GameScene),
            ("1", BikeScene), ("2", BikeScene), ("3", BikeScene),
            ("StoreExample", () => O("Example").AddComponent<Soomla.Store.Example.Example>()),
        });
    }

    static void CarSelectionScene()
    {
        CarSelection s = O("CarSelection").AddComponent<CarSelection>();
        s.cars = Enumerable.Range(0, 5).Select(i => O("car" + i)).ToArray();
        for (int i = 1; i < 5; i++)
        {
            s.cars[i].SetActive(false);
        }
        s.carPrice = new[] { 500, 1000, 1500, 2000 };
        Fill(s).loading.SetActive(false);
        Ads();
    }

    static void DemoScene()
    {
        DemoGetTouchInput d = Van().AddComponent<DemoGetTouchInput>();
        d.path = Road();
        Fill(d);
    }

    static void GameScene()
    {
        GameObject van = Van();
        Music(Fill(van.AddComponent<CarMovement>()).backgroundMusic);
        GetTouchInput t = van.AddComponent<GetTouchInput>();
        t.path = Road();
        Fill(t);
        DemoPathMaker maker = O("DemoPathMaker").AddComponent<DemoPathMaker>();
        maker.patch = t.path;
        maker.spawnDistance = 4;
        maker.thrushold = O("Thrushold", parent: van, x: 8.5f).transform;
        Zone("PathKiller", van, -6).AddComponent<PathKiller>();
        Handler();
        Zone("crate", x: 30);
    }

    static void BikeScene()
    {
        GameObject bike = O("bike", "cycle");
        bike.transform.rotation = Quaternion.Euler(0, 90, 0);
        bike.AddComponent<Collider>();
        ChecKGrounded g = bike.AddComponent<ChecKGrounded>();
        g.cycleRB = bike.AddComponent<Rigidbody>();
        bike.AddComponent<bicycle_code>();
        bike.AddComponent<pedalControls>();
        Music(Fill(g).backgroundMusic);
        controlHub.isGrounded = true;
        GameObject cam = O("camera", y: 5);
        cam.transform.rotation = Quaternion.Euler(30, 90, 0);
        CameraMovement c = cam.AddComponent<CameraMovement>();
        c.playerCar = bike.transform;
        c.mainCam = cam.AddComponent<Camera>();
        c.amountToMove = -3;
        Handler();
        Zone("pause");
        Zone("obsorver").AddComponent<GetCycleWhenTrigger>();
        Zone("fall");
        Zone("jump");
        Zone("sides");
        Zone("activeJump").AddComponent<ActivateJump>();
        Zone("obstacle").AddComponent<ObstacleGameFail>();
        Zone("GameEnd", bike).AddComponent<GameEnd>();
    }

    /// <summary>The van, with its trigger, and _parent holding the hydraulics, the body and four tires.</summary>
    static GameObject Van()
    {
        GameObject van = O("van");
        van.AddComponent<Collider>().isTrigger = true;
        GameObject p = O("_parent", parent: van);
        Hydrolics h = p.AddComponent<Hydrolics>();
        h.hydo = p.AddComponent<Animator>();
        h.body = O("body", parent: p);
        h.tire1 = Zone("tire1", p, 1, 1, "wheels");
        h.tire2 = Zone("tire2", p, 1, -1, "wheels");
        h.tire3 = Zone("tire3", p, -1, 1, "wheels");
        h.tire4 = Zone("tire4", p, -1, -1, "wheels");
        foreach (GameObject tire in new[] { h.tire1, h.tire2, h.tire3, h.tire4 })
        {
            tire.AddComponent<Rigidbody>();
        }
        Fill(h).smookeParticle.SetActive(false);
        return van;
    }

    static GameObject Road()
    {
        GameObject road = Zone("path", tag: "path");
        road.AddComponent<test>();
        return road;
    }

    static void Handler()
    {
        Fill(O("GamePlayHandler").AddComponent<GamePlayHandler>()).gameCompleteDialogue.SetActive(false);
        Ads();
    }

    static void Ads()
    {
        O("GoogleMobileAdsDemoScript").AddComponent<GoogleMobileAdsDemoScript>();
    }

    static void Music(AudioSource source)
    {
        source.clip = new AudioClip { name = "music" };
        source.loop = true;
        source.Play();
    }

    static GameObject O(string name, string tag = "Untagged", GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        GameObject o = new GameObject(name) { tag = tag };
        o.transform.position = new Vector3(x, y, z);
        o.transform.parent = parent?.transform;
        return o;
    }

    /// <summary>An object with a trigger collider, tagged with its name unless a tag is given.</summary>
    static GameObject Zone(string name, GameObject parent = null, float x = 0, float z = 0, string tag = null)
    {
        GameObject o = O(name, tag ?? name, parent, x, 0, z);
        o.AddComponent<Collider>().isTrigger = true;
        return o;
    }

    /// <summary>Fills each empty public field of the script with an object named after it, as the scene would.</summary>
    static T Fill<T>(T script) where T : Component
    {
        foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => f.GetValue(script) == null))
        {
            if (f.FieldType == typeof(GameObject))
            {
                f.SetValue(script, O(f.Name));
            }
            else if (f.FieldType == typeof(AudioClip))
            {
                f.SetValue(script, new AudioClip { name = f.Name });
            }
            else if (typeof(Component).IsAssignableFrom(f.FieldType) && f.FieldType != typeof(Transform))
            {
                f.SetValue(script, O(f.Name).AddComponent(f.FieldType));
            }
        }
        return script;
    }
}
