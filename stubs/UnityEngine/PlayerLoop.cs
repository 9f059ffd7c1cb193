// Stand-in for the Unity engine's frame loop and 2D trigger contacts; not Unity, only what the game needs.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();

        static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
        static int steps;

        // Starts a fresh scene: no objects, time 0, no input.
        public static void NewScene()
        {
            objects.Clear();
            touching.Clear();
            steps = 0;
            Time.fixedTime = 0;
            Input.keysDown.Clear();
            Input.axes.Clear();
            Input.mousePosition = new Vector3(0, 0, 0);
            Shader.globals.Clear();
        }

        /// <summary>
        /// Each frame here is always one fixed step followed by one Update, whereas Unity may run
        /// several FixedUpdate calls per frame, or none.
        /// </summary>
        public static void RunFrame()
        {
            foreach (MonoBehaviour behaviour in Active<MonoBehaviour>()) {
                if (behaviour.awake) continue;

                // Only Awake and OnEnable are sent; Start, which Unity calls before the first
                // Update, is never sent.
                behaviour.awake = true;
                Send(behaviour, "Awake");
                if (behaviour.enabled) Send(behaviour, "OnEnable");
            }

            Time.fixedTime = ++steps * Time.fixedDeltaTime;
            RunEnabled("FixedUpdate");

            // Boxes that start to overlap, at least one of them a trigger, tell both objects.
            List<BoxCollider2D> boxes = Active<BoxCollider2D>().FindAll(box => box.enabled);
            HashSet<(BoxCollider2D, BoxCollider2D)> now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < boxes.Count; i++) {
                for (int j = i + 1; j < boxes.Count; j++) {
                    BoxCollider2D a = boxes[i];
                    BoxCollider2D b = boxes[j];
                    if ((a.isTrigger || b.isTrigger) && Overlap(a, b)) {
                        now.Add((a, b));
                        if (!touching.Contains((a, b))) {
                            // Only entry is reported; Unity also sends OnTriggerStay2D and
                            // OnTriggerExit2D.
                            Enter(a.gameObject, b);
                            Enter(b.gameObject, a);
                        }
                    }
                }
            }
            touching = now;

            RunEnabled("Update");
            Input.keysDown.Clear();
        }

        static bool Overlap(BoxCollider2D a, BoxCollider2D b)
        {
            Vector3 offset = a.transform.position - b.transform.position;
            return System.Math.Abs(offset.x) < (a.size.x + b.size.x) / 2 && System.Math.Abs(offset.y) < (a.size.y + b.size.y) / 2;
        }

        static void Enter(GameObject target, Collider2D other)
        {
            foreach (Component component in target.components) {
                if (component is MonoBehaviour behaviour) Send(behaviour, "OnTriggerEnter2D", other);
            }
        }

        static void RunEnabled(string message)
        {
            foreach (MonoBehaviour behaviour in Active<MonoBehaviour>()) {
                if (behaviour.awake && behaviour.enabled) Send(behaviour, message);
            }
        }

        // The components of active objects, as they stand when the pass begins.
        static List<T> Active<T>()
        {
            List<T> found = new List<T>();
            foreach (GameObject item in objects) {
                if (!item.activeInHierarchy) continue;

                foreach (Component component in item.components) {
                    if (component is T match) found.Add(match);
                }
            }
            return found;
        }

        internal static void Send(Behaviour behaviour, string message, params object[] arguments)
        {
            MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, arguments, null);
        }
    }
}
