// Stand-in only, for Unity's player loop: loads the host's scenes, then runs frames of 1/60 s
// (mouse messages, Start, Update, coroutines, bodies, tweens) with the input the host sets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DG.Tweening;

namespace UnityEngine
{
    public static class Engine
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public float resumeAt;
        }

        public static Action[] scenes;
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static bool mouseDown, mouseHeld, mouseUp, quit;
        public static KeyCode? key;
        internal static readonly List<Tween> tweens = new List<Tween>();
        internal static int? sceneToLoad;
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static bool building;
        static GameObject mouseTarget;

        public static IEnumerable<T> All<T>() => objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToList();

        public static void Load(int index)
        {
            objects.Clear();
            tweens.Clear();
            routines.Clear();
            building = true;
            scenes[index]();
            building = false;
            foreach (var g in objects.ToList())
                Wake(g);
        }

        /// <summary>
        /// Only Awake is sent here; Unity also sends OnEnable when an object becomes active.
        /// </summary>
        internal static void Wake(GameObject g)
        {
            if (building || !g.activeInHierarchy)
                return;
            foreach (var c in g.components.Where(c => !c.awoken).ToList())
            {
                c.awoken = true;
                Send(c, "Awake");
            }
            foreach (var child in g.transform.children.ToList())
                Wake(child.gameObject);
        }

        static void Send(Component c, string message)
        {
            var key = (c.GetType(), message);
            if (!messages.TryGetValue(key, out var method))
                messages[key] = method = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            method?.Invoke(c, null);
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps)
        {
            var routine = new Routine { owner = owner, steps = steps };
            routines.Add(routine);
            Resume(routine);
        }

        static void Resume(Routine routine)
        {
            if (!routine.steps.MoveNext())
                routines.Remove(routine);
            else
                routine.resumeAt = Time.time + (routine.steps.Current is WaitForSeconds wait ? wait.seconds : 0);
        }

        /// <summary>
        /// Every frame is a fixed 1/60 s, unlike Unity, which measures the real frame time.
        /// </summary>
        public static void Frame()
        {
            Time.deltaTime = 1 / 60f;
            Time.time += Time.deltaTime;
            // Only OnMouseDown and OnMouseDrag are sent; unlike Unity, the pressed object gets no
            // OnMouseUp.
            if (mouseDown)
            {
                var hit = Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out var h, float.MaxValue, -1);
                mouseTarget = hit ? h.collider.gameObject : null;
                mouseTarget?.components.ToList().ForEach(c => Send(c, "OnMouseDown"));
            }
            else if (mouseHeld)
                mouseTarget?.components.ToList().ForEach(c => Send(c, "OnMouseDrag"));
            foreach (var b in All<MonoBehaviour>())
            {
                if (!b.gameObject.activeInHierarchy)
                    continue;
                if (!b.started)
                {
                    b.started = true;
                    Send(b, "Start");
                }
                Send(b, "Update");
            }
            // A routine whose owner is inactive is only skipped and resumes later, whereas Unity
            // stops the coroutines of an object when it is deactivated.
            foreach (var r in routines.ToList())
                if (r.owner.gameObject.activeInHierarchy && Time.time >= r.resumeAt && routines.Contains(r))
                    Resume(r);
            // Bodies just move by their velocity, with no gravity or collisions, unlike Unity's
            // default rigidbody.
            foreach (var body in All<Rigidbody>())
                body.transform.position += body.velocity * Time.deltaTime;
            foreach (var t in tweens.ToList())
                if (tweens.Contains(t))
                    t.Step(Time.deltaTime);
            mouseDown = mouseUp = false;
            key = null;
            if (sceneToLoad is int index)
            {
                sceneToLoad = null;
                Load(index);
            }
        }
    }
}
