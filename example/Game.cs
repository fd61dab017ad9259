// The example does Unity's part and no more: it builds the scenes in code, as the scene files would
// lay them out, runs frames of 1/60 s, and turns typed commands into taps, keys and contacts.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class Game
{
    /// <summary>
    /// Each frame advances the clock by this step times Time.timeScale, so with timeScale 0 frames
    /// still run but time stands still.
    /// </summary>
    const float frame = 1 / 60f;

    /// <summary>
    /// Clears every static field of the MonoBehaviour subclasses in the scripts' assembly: value
    /// types go to zero and references to null. Without this, flags such as backwin.bw, gameover.gm
    /// and the selected levels would carry over from an earlier Game in the same process, since
    /// each test makes one.
    /// </summary>
    public Game()
    {
        // A new run of the application: the scripts' static fields start from their defaults.
        foreach (var t in typeof(GameManagerr).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(MonoBehaviour))))
            foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
        Engine.Start(new[] { "mainmenu", "level1", "level2", "level3" }, Build);
    }

    /// <summary>
    /// Engine.Load calls this with the scene's name after clearing the object list. The menu gets
    /// its own layout, and level1 to level3 all get the same level layout.
    /// </summary>
    public static void Build(string scene)
    {
        if (scene == "mainmenu")
        {
            // Objects the menu script refers to are named after its fields, which is how commands
            // and tests find them by name.
            var m = Wired<menuscript>("menu");
            m.quitpanel.SetActive(false);
            m.text1.gameObject.SetActive(false);
            m.text2.gameObject.SetActive(false);
            // It sits on the menu's object, so it is active exactly when the menu is. Its menu
            // field lets unlocked() show the locked notice.
            m.gameObject.AddComponent<levelsscript>().menu = m;
            return;
        }
        var g = Wired<GameManagerr>("gamemanager");
        foreach (var panel in new[] { g.gamewinpanel, g.pausepanel, g.gameoverpanel, g.background })
            panel.SetActive(false);
        // The car's plain Collider is what touch passes to OnTriggerEnter. UseReceiver answers the
        // use key's Action message.
        g.car.AddComponent<Collider>();
        g.car.AddComponent<UseReceiver>();
        // Every wheel starts on the road, so GetGroundHit reports a hit from the first frame.
        var road = new GameObject("road") { tag = "road" }.AddComponent<Collider>();
        foreach (var wheel in new[] { g.fr, g.fl, g.br, g.bl })
        {
            // Parenting makes each wheel active only while the car is, because activeInHierarchy
            // follows the parent chain.
            wheel.transform.parent = g.car.transform;
            wheel.ground = road;
        }
        // The wheels command looks up these tags: fin puts a wheel on winplace, and backwin puts
        // it on ReverseCollider.
        g.winplace.tag = "fin";
        g.winplace.AddComponent<Collider>();
        g.ReverseCollider.tag = "backwin";
        g.ReverseCollider.AddComponent<Collider>();
        g.ReverseCollider.AddComponent<backwin>();
        g.plan.AddComponent<MeshRenderer>();
        new GameObject("sound").AddComponent<AudioSource>();
        // Entry i goes to index i - 1 of each list. For i = 2 that is environment2, spawn2 at (20,
        // 0, 0) facing (2, 0, 1), spot2 at (20, 0, 22) facing (-2, 0, 1), 90 seconds and ground2.
        for (int i = 1; i <= 3; i++)
        {
            var environment = new GameObject("environment" + i);
            // Each environment, and so its obstacle, starts inactive. Touch can reach obstacleN
            // only after that environment has been switched on.
            environment.SetActive(false);
            var obstacle = new GameObject("obstacle" + i);
            obstacle.transform.parent = environment.transform;
            obstacle.AddComponent<Collider>();
            obstacle.AddComponent<gameover>();
            g.Environment.Add(environment);
            g.spawn.Add(Placed("spawn" + i, 10 * i, 0, i));
            g.winSpawn.Add(Placed("spot" + i, 10 * i, 20 + i, -i));
            g.TimeOfLevel.Add(30 + 30 * i);
            g.mytexture.Add(new Texture { name = "ground" + i });
        }
        // Only slot 1 of the ten targets is set. From (0, 0, -10), the car at spawn1 (10, 0, 0)
        // lies along (1, 0, 1), whose normalised x is 0.707.
        var look = Placed("lookcam", 0, -10, 0).AddComponent<LookAtTargetController>();
        look.Target = new Transform[10];
        look.Target[1] = g.car.transform;
        // From (0, 0, -5), a car put at (5, 0, -5) lies straight along +x.
        Placed("fixedcam", 0, -5, 0).AddComponent<RCCChildFixedCam>().player = g.car.transform;
        Placed("usecam", 50, 0, 0).AddComponent<RCCEnterExitCamera>();
        new GameObject("wheelcam").AddComponent<RCCWheelCamera>();
        new GameObject("cockpitcam").AddComponent<RCCCockpitCamera>();
        new GameObject("reset").AddComponent<RCCResetScene>();
        new GameObject("pedal").AddComponent<RCCNGUIController>();
    }

    /// <summary>A script on its own object, each public field handed an object named after the field.</summary>
    static T Wired<T>(string name) where T : MonoBehaviour
    {
        var script = new GameObject(name).AddComponent<T>();
        foreach (var f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
            if (f.FieldType == typeof(GameObject)) f.SetValue(script, new GameObject(f.Name));
            else if (f.FieldType.IsSubclassOf(typeof(Component))) f.SetValue(script, new GameObject(f.Name).AddComponent(f.FieldType));
        return script;
    }

    /// <summary>
    /// The object faces (turn, 0, 1): turn 0 looks along +z, a positive turn leans it toward +x and
    /// a negative one toward -x.
    /// </summary>
    static GameObject Placed(string name, float x, float z, float turn)
    {
        var o = new GameObject(name);
        o.transform.position = new Vector3(x, 0, z);
        o.transform.rotation = Quaternion.LookRotation(new Vector3(turn, 0, 1));
        return o;
    }

    /// <summary>
    /// Runs one command and at least one frame; its tap, key or contact comes in that frame after
    /// Start, as Unity's input does. A command that does not fit prints one line.
    /// </summary>
    public void Run(string line)
    {
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        // input runs inside the frame, after Start, and keys are down for that one frame only. The
        // stage command instead changes state at once.
        Action input = null;
        var keys = new KeyCode[0];
        try
        {
            switch (w[0])
            {
                case "click": input = Click(w[1], w.Length > 2 ? w[2] : null); break;
                case "key": keys = new[] { Enum.Parse<KeyCode>(w[1]) }; break;
                case "hold":
                case "release":
                    var pedal = One<RCCNGUIController>().gameObject;
                    input = () => pedal.SendMessage("OnPress", w[0] == "hold");
                    break;
                case "wheels":
                    if (w.Length != 5) throw new ArgumentException("wheels takes four grounds");
                    // Tags are resolved when the command is read. "air" means no ground, and any
                    // other tag takes the first active non-wheel collider with that tag. An
                    // unknown tag makes First throw InvalidOperationException, which is printed.
                    var grounds = w[1..5].Select(tag => tag == "air" ? null : GameObject.FindObjectsOfType(typeof(Collider)).Cast<Collider>()
                        .First(c => c.tag == tag && !(c is WheelCollider))).ToArray();
                    var wheels = new[] { "fr", "fl", "br", "bl" }.Select(name => Named(name).GetComponent<WheelCollider>()).ToArray();
                    input = () => { for (int i = 0; i < 4; i++) wheels[i].ground = grounds[i]; };
                    break;
                case "touch":
                    // Named needs the object active when the command is read, so an obstacle in a
                    // hidden environment cannot be touched.
                    var trigger = Named(w[1]);
                    var car = Named("car").GetComponent<Collider>();
                    // Physics, and so its contacts, stand still while time is stopped, as in Unity.
                    input = () => { if (Time.timeScale > 0) trigger.SendMessage("OnTriggerEnter", car); };
                    break;
                case "put":
                    var moved = Named(w[1]).transform;
                    var place = new Vector3(Number(w[2]), Number(w[3]), Number(w[4]));
                    input = () => moved.position = place;
                    break;
                case "stage":
                    if (w[1] != "forward" && w[1] != "reverse") throw new ArgumentException("the stage is forward or reverse");
                    // Set at once, outside any frame; the two flags always get opposite values.
                    GameManagerr.IsForwardStage = w[1] == "forward";
                    GameManagerr.IsReverseStage = w[1] == "reverse";
                    break;
                // The loop runs round(t / frame) - 1 frames, and the frame after the switch makes
                // round(t / frame) in all. So wait 0.5 gives 30 frames, and anything under 1.5
                // frames, 0 included, still gives one.
                case "wait": for (int i = 1; i < Math.Round(Number(w[1]) / frame); i++) Engine.Frame(frame); break;
                case "show": break;
                default: throw new ArgumentException("unknown command " + w[0]);
            }
        }
        catch (Exception e) when (e is ArgumentException || e is FormatException || e is InvalidOperationException || e is IndexOutOfRangeException)
        {
            Console.WriteLine($"cannot do '{line}': {e.Message}");
            return;
        }
        Engine.Frame(frame, input, keys);
        // Printed after the frame, so a scene load at the frame's end already shows.
        if (w[0] == "show") Show();
    }

    /// <summary>
    /// Takes the first active, enabled script whose public method of that name has no parameter
    /// when arg is null, and one parameter otherwise. The argument is converted to that parameter's
    /// type with the invariant culture, so "click mode2level 2" passes the int 2. The call is
    /// deferred to the input step.
    /// </summary>
    static Action Click(string method, string arg)
    {
        foreach (var s in Engine.Scripts())
        {
            var m = s.GetType().GetMethod(method);
            if (m == null || m.GetParameters().Length != (arg == null ? 0 : 1)) continue;
            var args = arg == null ? new object[0] : new[] { Convert.ChangeType(arg, m.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
            return () => Engine.Call(s, method, args);
        }
        throw new ArgumentException("no button calls " + method);
    }

    static void Show()
    {
        Console.WriteLine("scene: " + Application.loadedLevelName);
        Console.WriteLine("active: " + string.Join(", ", Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.name)));
        Console.WriteLine("stored: " + string.Join(", ", Engine.prefs.Select(p => p.Key + "=" + p.Value)));
        // Null in the main menu, so only the general lines print there.
        var g = One<GameManagerr>();
        if (g != null)
        {
            Console.WriteLine($"timer: {g.timer.text}  car: {g.car.transform.position}  ground: {g.plan.GetComponent<MeshRenderer>().material.mainTexture?.name}");
            Console.WriteLine($"look-at camera aims: {Aim<LookAtTargetController>()}  fixed camera aims: {Aim<RCCChildFixedCam>()}  pedal input: {One<RCCNGUIController>().input:F2}");
        }
        Console.WriteLine("labels: " + string.Join(" | ", Engine.labels));
    }

    /// <summary>
    /// The first matching component on an active object, or null when there is none.
    /// </summary>
    public static T One<T>() where T : Component => GameObject.FindObjectsOfType(typeof(T)).Cast<T>().FirstOrDefault();

    public static Vector3 Aim<T>() where T : Component => One<T>().transform.TransformDirection(Vector3.forward);

    /// <summary>
    /// Only active objects count; Run prints the ArgumentException.
    /// </summary>
    public static GameObject Named(string name) => Engine.Find(name) ?? throw new ArgumentException("no active object " + name);

    /// <summary>
    /// The invariant culture makes "0.5" parse the same on any locale.
    /// </summary>
    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);
}

/// <summary>Takes the use key's Action on the car: in the game a vehicle script does; here it says so.</summary>
public class UseReceiver : MonoBehaviour
{
    void Action() => Console.WriteLine("[use] " + gameObject.name + " takes Action");
}
