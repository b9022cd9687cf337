// Stand-in for Unity's player loop, time, input, layers, application and scene loading, written
// for this project's scripts: the host (example/) builds scenes and calls Engine.Step each frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, int frame, float until)> routines = new();
        static HashSet<(Collider2D, Collider2D)> touching = new();
        static int frame;

        /// <summary>Runs one frame of dt seconds in Unity's order: Start comes first, as Unity calls it before an
        /// object's first FixedUpdate.</summary>
        public static void Step(float dt)
        {
            Time.deltaTime = dt;
            Time.time += dt;
            frame++;
            // Only Start, FixedUpdate, Update and the contact messages are ever sent here, while
            // Unity also calls Awake and OnEnable.
            foreach (MonoBehaviour mb in Live().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray())
            {
                if (!mb.started && mb.gameObject.live)
                {
                    mb.started = true;
                    Send(mb, "Start");
                }
            }
            Broadcast("FixedUpdate");
            foreach (Rigidbody2D rb in Live().Select(o => o.GetComponent<Rigidbody2D>()).Where(rb => rb != null))
                rb.transform.position += (Vector3)(rb.velocity * dt);
            Contacts();
            Broadcast("Update");
            foreach (var r in routines.ToArray())
            {
                if (r.frame < frame && Time.time >= r.until && routines.Remove(r) && r.owner.gameObject.live)
                    Resume(r.owner, r.routine);
            }
            foreach (GameObject o in doomed) Remove(o);
            doomed.Clear();
            Input.EndFrame();
        }

        internal static IEnumerable<GameObject> Live() => objects.Where(o => o.live).ToArray();

        internal static Collider2D[] Colliders() => Live().SelectMany(o => o.components.OfType<Collider2D>()).ToArray();

        static void Broadcast(string message)
        {
            foreach (GameObject o in Live()) SendMessage(o, message);
        }

        /// <summary>Sends a message by name to every component of the object, as Unity does.</summary>
        static void SendMessage(GameObject o, string message, object arg = null)
        {
            foreach (Component c in o.components.ToArray())
                if (o.live) Send(c, message, arg);
        }

        static void Send(Component c, string message, object arg = null)
        {
            MethodInfo m = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) return;
            try
            {
                m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine($"{e.InnerException.GetType().Name} in {c.GetType().Name}.{message} on {c.gameObject.name}: {e.InnerException.Message}");
            }
        }

        /// <summary>Plain circle physics: messages when two colliders start or stop touching.</summary>
        static void Contacts()
        {
            Collider2D[] colliders = Colliders();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (!a.Touches(b)) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    // Any two touching circles get messages here, with no layer collision matrix
                    // and no Rigidbody2D needed, while Unity requires a Rigidbody2D on at least
                    // one collider of the pair.
                    if (a.isTrigger || b.isTrigger)
                    {
                        SendMessage(a.gameObject, "OnTriggerEnter2D", b);
                        SendMessage(b.gameObject, "OnTriggerEnter2D", a);
                    }
                    else
                    {
                        SendMessage(a.gameObject, "OnCollisionEnter2D", new Collision2D(b.gameObject));
                        SendMessage(b.gameObject, "OnCollisionEnter2D", new Collision2D(a.gameObject));
                    }
                }
            }
            foreach (var (a, b) in touching.Except(now))
            {
                // Only trigger pairs get an exit message, while Unity also sends OnCollisionExit2D
                // when two solid colliders part.
                if ((a.isTrigger || b.isTrigger) && a.gameObject.live && b.gameObject.live)
                {
                    SendMessage(a.gameObject, "OnTriggerExit2D", b);
                    SendMessage(b.gameObject, "OnTriggerExit2D", a);
                }
            }
            touching = now;
        }

        /// <summary>Runs the routine to its next yield and, unless it ended, keeps it with what it waits for.</summary>
        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
                routines.Add((owner, routine, frame, routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0));
        }

        internal static void Stop(MonoBehaviour owner) => routines.RemoveAll(r => r.owner == owner);

        static void Remove(GameObject o)
        {
            o.destroyed = true;
            objects.Remove(o);
            foreach (Transform child in o.transform.children) Remove(child.gameObject);
        }

        /// <summary>Unloads every object of the scene, prefabs too.</summary>
        internal static void Unload()
        {
            foreach (GameObject o in objects) o.destroyed = true;
            objects.Clear();
            doomed.Clear();
            routines.Clear();
            touching.Clear();
        }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float fixedDeltaTime = 0.02f;
        public static float time;
    }

    public enum KeyCode { E }

    /// <summary>Set by the host each frame; the Down presses last one frame.</summary>
    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<int> buttonsDown = new HashSet<int>();
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static Vector3 mousePosition;

        /// <summary>
        /// Gives exactly the value the host set, while Unity's GetAxis smooths keyboard input
        /// toward its target over several frames.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;
        public static bool GetMouseButtonDown(int button) => buttonsDown.Contains(button);
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
        public static void PressMouseButton(int button) => buttonsDown.Add(button);
        public static void PressKey(KeyCode key) => keysDown.Add(key);

        internal static void EndFrame()
        {
            buttonsDown.Clear();
            keysDown.Clear();
        }
    }

    public struct LayerMask
    {
        /// <summary>The layer table of the project settings: Unity's built-in names, and the project's own that the host adds.</summary>
        public static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        {
            ["Default"] = 0, ["TransparentFX"] = 1, ["Ignore Raycast"] = 2, ["Water"] = 4, ["UI"] = 5,
        };

        public static int NameToLayer(string layerName) => layers.TryGetValue(layerName, out int layer) ? layer : -1;
    }

    public static class Application
    {
        public static bool quitRequested;

        /// <summary>
        /// Only sets a flag that the host's input loop checks, while Unity's Quit shuts the player
        /// down.
        /// </summary>
        public static void Quit() => quitRequested = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The build settings: each scene's name with the host's code that builds it.</summary>
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static string activeScene;

        public static void LoadScene(string sceneName)
        {
            if (!scenes.TryGetValue(sceneName, out Action build))
            {
                Console.Error.WriteLine($"Scene '{sceneName}' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            // The new scene is built at once, inside this call, while Unity's LoadScene finishes
            // loading in the next frame.
            Engine.Unload();
            activeScene = sceneName;
            build();
        }
    }
}
