// A plain stand-in for the Unity engine, which these machines lack: objects, components and
// transforms, with only what the game's scripts and the host that builds their scenes call.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>The object leaves the scene at the end of the frame.</summary>
        public static void Destroy(Object obj) => Host.destroyed.Add(obj);

        /// <summary>
        /// Clones the object with its children, components and field values; fields that referred
        /// to a part of the original refer to the clone's own part.
        /// </summary>
        public static GameObject Instantiate(GameObject original)
        {
            var parts = new Dictionary<Object, Object>();
            var clone = Copy(original, null, parts);
            foreach (var part in parts.Values.OfType<Component>())
                foreach (var field in part.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                    if (field.GetValue(part) is Object value && parts.TryGetValue(value, out var own))
                        field.SetValue(part, own);
            return clone;
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var clone = Instantiate(original);
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            return clone;
        }

        public static T[] FindObjectsOfType<T>() where T : Object => Host.Live<T>().ToArray();

        static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> parts)
        {
            var clone = new GameObject(original.name) { tag = original.tag, layer = original.layer };
            clone.SetActive(original.activeSelf);
            clone.transform.SetParent(parent);
            clone.transform.localPosition = original.transform.localPosition;
            clone.transform.rotation = original.transform.rotation;
            clone.transform.localScale = original.transform.localScale;
            parts[original] = clone;
            parts[original.transform] = clone.transform;
            foreach (var part in original.components.Skip(1))
            {
                var copy = (Component)part.MemberwiseClone();
                copy.gameObject = clone;
                copy.started = false;
                clone.components.Add(copy);
                parts[part] = copy;
            }
            foreach (var child in original.transform.children)
                Copy(child.gameObject, clone.transform, parts);
            return clone;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;
        bool active = true;
        public string tag = "Untagged";
        public int layer;

        /// <summary>A new object is in the active scene at once, at the origin.</summary>
        public GameObject(string name = "GameObject")
        {
            this.name = name;
            AddComponent<Transform>();
            Host.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => active = value;

        /// <summary>As the engine's serializer does, the new component's UnityEvent and List fields are never null.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var part = new T { gameObject = this };
            foreach (var field in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public))
                if (field.GetValue(part) == null && (field.FieldType == typeof(UnityEvent)
                    || field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(List<>)))
                    field.SetValue(part, System.Activator.CreateInstance(field.FieldType));
            components.Add(part);
            return part;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>Calls the named method, private ones too, on each behaviour of this object.</summary>
        public void SendMessage(string methodName) => Host.SendAll(this, methodName);

        public static GameObject Find(string name) => Host.objects.FirstOrDefault(obj => obj.name == name && obj.activeInHierarchy);

        public static GameObject[] FindGameObjectsWithTag(string tag) => Host.objects.Where(obj => obj.tag == tag && obj.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        internal bool started;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        /// <summary>Runs once, at the start of the first frame the component is live in.</summary>
        internal virtual void OnFirstFrame() { }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            StartCoroutine(Repeat(methodName, time, repeatRate), false);

        /// <summary>Runs the routine to its first yield at once, and on from there in later frames.</summary>
        public void StartCoroutine(IEnumerator routine) => StartCoroutine(routine, true);

        public void StopAllCoroutines() => Host.routines.RemoveAll(routine => routine.owner == this && routine.stoppable);

        public static void print(object message) => Debug.Log(message);

        internal override void OnFirstFrame() => Host.Send(this, "Start");

        void StartCoroutine(IEnumerator steps, bool stoppable) =>
            Host.Resume(new Host.Routine { owner = this, steps = steps, stoppable = stoppable });

        IEnumerator Repeat(string methodName, float time, float repeatRate)
        {
            yield return new WaitForSeconds(time);
            while (true)
            {
                Host.Send(this, methodName);
                yield return new WaitForSeconds(repeatRate);
            }
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion rotation;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent { get; private set; }

        /// <summary>World position: a child moves with its parent.</summary>
        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        /// <summary>The local x axis, turned by the rotation about Z (rounded, so grid steps stay whole).</summary>
        public Vector3 right
        {
            get
            {
                double angle = rotation.z * System.Math.PI / 180;
                return new Vector3((float)System.Math.Round(System.Math.Cos(angle), 6), (float)System.Math.Round(System.Math.Sin(angle), 6), 0);
            }
        }

        /// <summary>Keeps the world position; null detaches.</summary>
        public void SetParent(Transform newParent)
        {
            var world = position;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            position = world;
        }
    }
}
