// A stand-in for the Unity engine, not Unity's code: the objects, components and frame loop that
// the scripts in src/ call, written from those calls, and the host's part (Host) that Unity's
// player, scenes, input, physics and mouse raycasts would play.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }

    /// <summary>
    /// Unity overloads == so a destroyed object compares equal to null; this stub does not, so a
    /// destroyed GameObject stays non-null here and throws MissingReferenceException only when its
    /// name or transform is read.
    /// </summary>
    public class Object
    {
        public virtual string name { get; set; }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) =>
            Instantiate(original, position, rotation, null);

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent) =>
            Instantiate<GameObject>(original, position, rotation, parent);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            var source = original as GameObject ?? (original as Component).gameObject;
            var copies = new Dictionary<Object, Object>();
            var clone = source.CloneTree(copies);
            foreach (var behaviour in copies.Values.OfType<MonoBehaviour>()) behaviour.Remap(copies);
            clone.name = source.name + "(Clone)";
            clone.transform.parent = parent;
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            foreach (var behaviour in copies.Values.OfType<MonoBehaviour>()) Host.Awake(behaviour);
            return (T)copies[original];
        }

        /// <summary>
        /// Only a GameObject is queued here; a Component passed in is ignored, whereas Unity
        /// removes that component at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject) Host.destroying.Add(gameObject);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed, activeSelf = true;
        private Transform ownTransform;
        private string objectName;
        public string tag = "Untagged";

        public GameObject(string name)
        {
            objectName = name;
            ownTransform = AddComponent<Transform>();
            Host.objects.Add(this);
        }

        private GameObject Alive() => destroyed
            ? throw new MissingReferenceException("The GameObject '" + objectName + "' has been destroyed but is still accessed.")
            : this;

        public override string name { get => Alive().objectName; set => objectName = value; }
        public Transform transform => Alive().ownTransform;
        public GameObject gameObject => this;
        public bool activeInHierarchy => activeSelf && (ownTransform.parent == null || ownTransform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
        /// <summary>
        /// Only the flag changes here; Unity also sends OnEnable or OnDisable to the object's
        /// scripts, which this stub never calls.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        /// <summary>
        /// A tag no object uses gives an empty array here, while Unity throws for a tag that is not
        /// defined in the project.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Host.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();

        public static GameObject Find(string name) =>
            Host.objects.FirstOrDefault(o => o.objectName == name && o.activeInHierarchy);

        /// <summary>
        /// A name that no component handles is dropped silently here, while Unity by default logs
        /// an error when nothing receives the message.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var component in components.ToList()) Host.Call(component, methodName, value);
        }

        internal void Destroyed()
        {
            destroyed = true;
            Host.objects.Remove(this);
            foreach (var child in ownTransform.children) child.gameObject.Destroyed();
        }

        internal GameObject CloneTree(Dictionary<Object, Object> copies)
        {
            var clone = new GameObject(objectName) { tag = tag, activeSelf = activeSelf };
            clone.components.Clear();
            foreach (var component in components)
            {
                var copy = component.Copy();
                copy.gameObject = clone;
                clone.components.Add(copy);
                copies[component] = copy;
            }
            clone.ownTransform = (Transform)clone.components[0];
            copies[this] = clone;
            foreach (var child in ownTransform.children.ToList()) child.gameObject.CloneTree(copies).transform.parent = clone.transform;
            return clone;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        /// <summary>
        /// Inactive children are searched too here; Unity's GetComponentInChildren without
        /// includeInactive returns only components on active objects.
        /// </summary>
        public T GetComponentInChildren<T>() where T : Component =>
            GetComponent<T>() ?? transform.children.Select(c => c.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);

        internal virtual Component Copy() => (Component)MemberwiseClone();
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine) => Host.Resume(this, routine);
        public void Invoke(string methodName, float time) => StartCoroutine(Later(methodName, time, -1));
        public void InvokeRepeating(string methodName, float time, float repeatRate) => StartCoroutine(Later(methodName, time, repeatRate));

        private IEnumerator Later(string methodName, float time, float repeatRate)
        {
            yield return new WaitForSeconds(time);
            while (true)
            {
                Host.Call(this, methodName);
                if (repeatRate < 0) yield break;
                yield return new WaitForSeconds(repeatRate);
            }
        }

        internal override Component Copy()
        {
            var copy = (MonoBehaviour)base.Copy();
            copy.awoken = copy.started = false;
            return copy;
        }

        // Fields that lead into the cloned tree are pointed at the copies.
        internal void Remap(Dictionary<Object, Object> copies)
        {
            for (var type = GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var value = field.GetValue(this);
                    if (value is Object obj && copies.TryGetValue(obj, out var copy)) field.SetValue(this, copy);
                    if (!(value is Object[] array)) continue;
                    array = (Object[])array.Clone();
                    for (int i = 0; i < array.Length; i++)
                        if (array[i] != null && copies.TryGetValue(array[i], out copy)) array[i] = copy;
                    field.SetValue(this, array);
                }
        }
    }

    public enum Space { World, Self }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        private Transform parentTransform;
        private Vector3 worldPosition;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        // Children keep their offsets when their parent moves.
        public Vector3 position
        {
            get => worldPosition;
            set
            {
                foreach (var child in children) child.position += value - worldPosition;
                worldPosition = value;
            }
        }

        public Vector3 forward => rotation * new Vector3(0, 0, 1);
        public Transform GetChild(int index) => children[index];

        public void Translate(Vector3 translation, Space relativeTo) =>
            position += relativeTo == Space.Self ? rotation * translation : translation;

        internal override Component Copy()
        {
            var copy = (Transform)base.Copy();
            copy.children = new List<Transform>();
            copy.parentTransform = null;
            return copy;
        }
    }

    /// <summary>
    /// The host's part: loads scenes through buildScene, steps frames in Unity's order, presses a
    /// key for a frame and sends the mouse-over message that a raycast would.
    /// </summary>
    public static class Host
    {
        public static float step = 0.02f;
        public static Action<string> buildScene;
        public static string scene;
        public static double time;
        public static bool quit;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> destroying = new List<GameObject>();
        internal static string loading;
        internal static AsyncOperation loadingOperation;
        private static readonly List<(MonoBehaviour owner, IEnumerator routine, double wake, int frame)> routines =
            new List<(MonoBehaviour, IEnumerator, double, int)>();
        private static readonly HashSet<string> reported = new HashSet<string>();
        private static int frame;

        public static void Start(string firstScene)
        {
            quit = false;
            SceneManagement.SceneManager.LoadScene(firstScene);
            Frame();
        }

        public static void Run(float seconds)
        {
            for (double end = time + seconds; time + 1e-6 < end && !quit;) Frame();
        }

        /// <summary>One frame; key is down during it ("space", "mouse 0"), mouseOver is under the mouse.</summary>
        public static void Frame(string key = null, GameObject mouseOver = null)
        {
            time += step;
            frame++;
            Time.deltaTime = step;
            Input.key = key;
            if (loading != null) SwitchScene();
            foreach (var behaviour in Behaviours()) Awake(behaviour);
            foreach (var behaviour in Behaviours().Where(b => !b.started && Live(b)))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            Each("FixedUpdate");
            mouseOver?.SendMessage("OnMouseOver");
            Each("Update");
            foreach (var r in routines.ToList())
            {
                if (r.owner.gameObject.destroyed) routines.Remove(r);
                else if (r.frame < frame && time + 1e-6 >= r.wake)
                {
                    routines.Remove(r);
                    Resume(r.owner, r.routine);
                }
            }
            foreach (var gameObject in destroying.ToList())
            {
                if (gameObject.destroyed) continue;
                gameObject.transform.parent = null;
                gameObject.Destroyed();
            }
            destroying.Clear();
            Input.key = null;
        }

        private static List<MonoBehaviour> Behaviours() => objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();

        private static bool Live(MonoBehaviour behaviour) =>
            !behaviour.gameObject.destroyed && behaviour.gameObject.activeInHierarchy;

        private static void Each(string message)
        {
            foreach (var behaviour in Behaviours().Where(b => b.started && Live(b))) Call(behaviour, message);
        }

        internal static void Awake(MonoBehaviour behaviour)
        {
            if (behaviour.awoken || !Live(behaviour)) return;
            behaviour.awoken = true;
            Call(behaviour, "Awake");
        }

        internal static void Call(Component component, string message, object value = null)
        {
            var method = component.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null) return;
            try { method.Invoke(component, method.GetParameters().Length == 0 ? null : new[] { value }); }
            catch (TargetInvocationException e) { Report(component, message, e.InnerException); }
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            try
            {
                if (!routine.MoveNext()) return;
            }
            catch (Exception e)
            {
                Report(owner, routine.GetType().Name, e);
                return;
            }
            routines.Add((owner, routine, time + ((routine.Current as WaitForSeconds)?.seconds ?? 0), frame));
        }

        // As Unity's console collapses repeats, each script and message reports once.
        private static void Report(Component component, string message, Exception e)
        {
            var where = component.GetType().Name + "." + message;
            if (reported.Add(where)) Console.Error.WriteLine(e.GetType().Name + " in " + where + ": " + e.Message);
        }

        private static void SwitchScene()
        {
            foreach (var gameObject in objects) gameObject.destroyed = true;
            objects.Clear();
            routines.Clear();
            destroying.Clear();
            if (loadingOperation != null) loadingOperation.progress = 1;
            scene = loading;
            loading = null;
            loadingOperation = null;
            buildScene?.Invoke(scene);
        }
    }
}
