// A plain stand-in for the Unity engine, which these machines lack: the player loop that the host
// (example/ or a test) steps frame by frame, and the loading of the scenes that the host builds.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>The scenes in the build, by build index.</summary>
        public static string[] scenes = { };
        /// <summary>Builds the named scene's objects when it is loaded.</summary>
        public static System.Action<string> build;
        /// <summary>Set by Application.Quit: the host stops.</summary>
        public static bool quit;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly HashSet<Object> destroyed = new HashSet<Object>();
        internal static readonly List<Routine> routines = new List<Routine>();
        static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
        static double time;
        static int frame;

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public bool stoppable;
            public int frame;
            public double resumeAt;
        }

        /// <summary>
        /// One frame: a pending scene load; Start; rigidbodies and 2D triggers; Update; coroutines
        /// and repeating invokes; audio; then the destroyed objects leave the scene.
        /// </summary>
        public static void Step(float deltaTime, params KeyCode[] keys)
        {
            SceneManager.Load();
            frame++;
            time += deltaTime;
            Time.deltaTime = deltaTime;
            Input.keys = keys;
            foreach (var part in Live<Component>())
                if (!part.started)
                {
                    part.started = true;
                    part.OnFirstFrame();
                }
            foreach (var body in Live<Rigidbody2D>())
                body.transform.position += (Vector3)body.velocity * deltaTime;
            Triggers();
            foreach (var behaviour in Live<MonoBehaviour>())
                Send(behaviour, "Update");
            foreach (var routine in routines.ToArray())
                if (routine.frame < frame && time >= routine.resumeAt - 1e-6 && routines.Contains(routine) && IsLive(routine.owner))
                    Resume(routine);
            foreach (var source in Live<AudioSource>())
                source.Advance(deltaTime);
            foreach (var gone in destroyed.OfType<GameObject>())
                Remove(gone);
            destroyed.Clear();
        }

        internal static void Clear()
        {
            foreach (var obj in objects)
                obj.destroyed = true;
            objects.Clear();
            destroyed.Clear();
            routines.Clear();
            touching.Clear();
        }

        internal static void Resume(Routine routine)
        {
            routines.Remove(routine);
            if (!routine.steps.MoveNext())
                return;
            routine.frame = frame;
            routine.resumeAt = time + (routine.steps.Current is WaitForSeconds wait ? wait.seconds : 0);
            routines.Add(routine);
        }

        /// <summary>The enabled components of the active objects, in scene order.</summary>
        internal static List<T> Live<T>() =>
            objects.Where(obj => obj.activeInHierarchy).SelectMany(obj => obj.components).Where(IsOn).OfType<T>().ToList();

        static bool IsOn(Component part) => part is not Behaviour behaviour || behaviour.enabled;

        static bool IsLive(Component part) => part.gameObject.activeInHierarchy && IsOn(part);

        /// <summary>Calls a message method, private ones too; as the engine does, an exception is logged.</summary>
        internal static void Send(MonoBehaviour behaviour, string method, params object[] args)
        {
            if (!IsLive(behaviour))
                return;
            var target = behaviour.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(m => m.Name == method && m.GetParameters().Length == args.Length);
            try
            {
                target?.Invoke(behaviour, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        /// <summary>Boxes that only touch don't overlap; a size of zero asks for a point.</summary>
        internal static bool Overlaps(BoxCollider2D box, Vector2 center, Vector2 size)
        {
            var at = box.transform.position;
            return System.Math.Abs(at.x - center.x) < (box.size.x + size.x) / 2
                && System.Math.Abs(at.y - center.y) < (box.size.y + size.y) / 2;
        }

        static void Triggers()
        {
            var boxes = Live<BoxCollider2D>();
            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                    if ((boxes[i].isTrigger || boxes[j].isTrigger) && Overlaps(boxes[i], boxes[j].transform.position, boxes[j].size))
                        now.Add((boxes[i], boxes[j]));
            foreach (var pair in now.Except(touching))
                Tell(pair, "OnTriggerEnter2D");
            foreach (var pair in touching.Except(now))
                Tell(pair, "OnTriggerExit2D");
            touching = now;
        }

        static void Tell((BoxCollider2D a, BoxCollider2D b) pair, string message)
        {
            SendAll(pair.a.gameObject, message, pair.b);
            SendAll(pair.b.gameObject, message, pair.a);
        }

        /// <summary>Sends the message to each behaviour of the object.</summary>
        internal static void SendAll(GameObject obj, string method, params object[] args)
        {
            foreach (var behaviour in obj.components.OfType<MonoBehaviour>().ToArray())
                Send(behaviour, method, args);
        }

        static void Remove(GameObject gone)
        {
            foreach (var child in gone.transform.children.ToArray())
                Remove(child.gameObject);
            gone.transform.SetParent(null);
            gone.destroyed = true;
            objects.Remove(gone);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public static class SceneManager
    {
        static Scene active;
        static string next;

        public static Scene GetActiveScene() => active;

        /// <summary>The scene replaces the active one at the start of the next frame.</summary>
        public static void LoadScene(string sceneName) => next = sceneName;

        public static void LoadScene(int sceneBuildIndex) => next = Host.scenes[sceneBuildIndex];

        internal static void Load()
        {
            if (next == null)
                return;
            active = new Scene { name = next, buildIndex = System.Array.IndexOf(Host.scenes, next) };
            next = null;
            Host.Clear();
            Host.build?.Invoke(active.name);
        }
    }
}
