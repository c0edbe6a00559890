// Stand-in for the Unity player: the scene registry, scene loading and the frame loop that calls the
// scripts, run by the host program (the example) and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>One frame is 1/32 s of unscaled time.</summary>
        public const float step = 1f / 32;

        internal class Due
        {
            public MonoBehaviour owner;
            public string method;
            public IEnumerator routine;
            public double at;
            public int frame;
        }

        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly HashSet<(Collider, Collider)> inside = new HashSet<(Collider, Collider)>();
        static bool building;
        internal static readonly List<Due> timers = new List<Due>();
        internal static string pending;
        internal static int frames;

        /// <summary>The objects of the loaded scene.</summary>
        public static readonly List<GameObject> objects = new List<GameObject>();

        /// <summary>The builder makes the scene's objects and wires their fields, as Unity's editor does.</summary>
        public static void Register(string name, Action build)
        {
            scenes[name] = build;
        }

        /// <summary>Unloads the scene and clears saved prefs, time, time scale and the audio pause.</summary>
        public static void Reset()
        {
            Unload();
            PlayerPrefs.values.Clear();
            Time.now = 0;
            Time.timeScale = 1;
            AudioListener.pause = false;
            pending = null;
        }

        /// <summary>Builds the scene, then wakes every active object and starts it.</summary>
        public static void Load(string name)
        {
            if (!scenes.TryGetValue(name, out Action build))
            {
                Console.WriteLine("Error: scene '" + name + "' is not registered");
                return;
            }
            Unload();
            Application.loadedLevelName = name;
            Time.sinceLoad = 0;
            Console.WriteLine("Loaded scene " + name);
            building = true;
            build();
            building = false;
            foreach (GameObject o in objects.ToList())
            {
                Wake(o);
            }
            StartAll();
        }

        static void Unload()
        {
            foreach (GameObject o in objects)
            {
                o.destroyed = true;
                o.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            timers.Clear();
            inside.Clear();
        }

        /// <summary>Awake for the components of an object that is active, and of its children.</summary>
        internal static void Wake(GameObject o)
        {
            if (building || !o.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in o.components.Where(c => !c.awoken).ToList())
            {
                c.awoken = true;
                c.Message("Awake", null);
            }
            foreach (Transform child in o.transform)
            {
                Wake(child.gameObject);
            }
        }

        static void StartAll()
        {
            foreach (Component c in objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).ToList())
            {
                if (c.awoken && !c.started)
                {
                    c.started = true;
                    c.Message("Start", null);
                }
            }
        }

        /// <summary>Update, then due Invokes and coroutines, then triggers; a requested scene loads last.</summary>
        public static void Frame()
        {
            frames++;
            Time.deltaTime = step * Time.timeScale;
            Time.now += Time.deltaTime;
            Time.sinceLoad += Time.deltaTime;
            StartAll();
            foreach (Component c in objects.SelectMany(o => o.components).ToList())
            {
                if (c.started && c.gameObject.activeInHierarchy)
                {
                    c.Message("Update", null);
                }
            }
            foreach (Due d in timers.Where(d => d.at <= Time.now && d.frame < frames).ToList())
            {
                timers.Remove(d);
                if (d.routine == null)
                {
                    d.owner.Message(d.method, null);
                }
                else
                {
                    Resume(d.owner, d.routine);
                }
            }
            Triggers();
            if (pending != null)
            {
                string name = pending;
                pending = null;
                Load(name);
            }
        }

        /// <summary>Runs the coroutine to its next yield: WaitForSeconds counts scaled time, null waits a frame.</summary>
        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine != null && routine.MoveNext())
            {
                float wait = routine.Current is WaitForSeconds w ? w.seconds : 0;
                timers.Add(new Due { owner = owner, routine = routine, at = Time.now + wait, frame = frames });
            }
        }

        /// <summary>OnTriggerEnter goes to a trigger's object once when another active Collider comes within its radius.</summary>
        static void Triggers()
        {
            List<Collider> colliders = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider>()).ToList();
            foreach (SphereCollider trigger in colliders.OfType<SphereCollider>().Where(c => c.isTrigger))
            {
                foreach (Collider other in colliders.Where(c => !c.isTrigger && c.gameObject != trigger.gameObject))
                {
                    Vector3 a = trigger.transform.position, b = other.transform.position;
                    float dx = a.x - b.x, dy = a.y - b.y, dz = a.z - b.z;
                    if (dx * dx + dy * dy + dz * dz > trigger.radius * trigger.radius)
                    {
                        inside.Remove((trigger, other));
                    }
                    else if (inside.Add((trigger, other)))
                    {
                        Send(trigger.gameObject, "OnTriggerEnter", other);
                    }
                }
            }
        }

        internal static bool Send(GameObject o, string methodName, object value)
        {
            bool received = false;
            foreach (Component c in o.components.ToList())
            {
                received |= c.Message(methodName, value);
            }
            return received;
        }

        /// <summary>Runs frames for that many seconds of unscaled time.</summary>
        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / step); i++)
            {
                Frame();
            }
        }

        /// <summary>The key is down for one frame, then up for the next.</summary>
        public static void Key(KeyCode key)
        {
            Input.down.Add(key);
            Frame();
            Input.down.Clear();
            Input.up.Add(key);
            Frame();
            Input.up.Clear();
        }

        /// <summary>The fingers touch for one frame.</summary>
        public static void Touch(params Touch[] fingers)
        {
            Input.touches = fingers;
            Frame();
            Input.touches = new Touch[0];
        }
    }
}
