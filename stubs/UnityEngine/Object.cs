// Stand-in for Unity's scene objects (Object, GameObject, Component, Transform, MonoBehaviour) and
// for the engine's frame loop, which the host drives through Engine. Plain: only what the game's
// scripts and the host call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            GameObject clone = new GameObject(source.name + "(Clone)");
            clone.transform.position = source.transform.position;
            clone.transform.localScale = source.transform.localScale;
            // Children are not cloned, and components are shallow copies that share reference-type
            // fields; Unity copies the whole hierarchy and its serialized values.
            foreach (Component component in source.components)
                clone.Add((Component)component.MemberwiseClone());
            return original is GameObject ? (T)(Object)clone : (T)(Object)clone.GetComponent(original.GetType());
        }

        public static void Destroy(Object obj)
        {
            // Only a GameObject can be passed here, and it is removed at once; Unity also accepts
            // a component and delays removal to the end of the frame.
            GameObject gameObject = (GameObject)obj;
            if (!Engine.objects.Remove(gameObject)) return;
            foreach (Transform child in gameObject.transform.children.ToArray())
                Destroy(child.gameObject);
            foreach (Component component in gameObject.components)
                Engine.Call(component, "OnDestroy");
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public readonly Transform transform;
        private bool activeSelf = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Calls no OnEnable or OnDisable, whereas Unity does.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new() => (T)Add(new T());

        internal Component Add(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            Engine.Call(component, "Awake");
            return component;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        /// <summary>
        /// The Transform is not in this list, so asking for it gives null, whereas Unity returns
        /// the transform.
        /// </summary>
        public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);

        public static GameObject Find(string name) => Engine.objects.Find(o => o.name == name && o.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 position;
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

        /// <summary>
        /// Looks only at direct children and ignores slash paths, which Unity's Find follows.
        /// </summary>
        public Transform Find(string name) => children.Find(c => c.gameObject.name == name);
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine) => Engine.Resume(new Engine.Coroutine { owner = this, routine = routine });
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    /// <summary>
    /// What Unity's player loop does, run by the host one frame at a time.
    /// </summary>
    public static class Engine
    {
        public const float FrameTime = 0.1f;
        /// <summary>Builds the named scene's objects; the host sets it.</summary>
        public static Action<string> BuildScene;
        /// <summary>The objects of the scene.</summary>
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static string sceneToLoad;
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static long frames;

        internal class Coroutine
        {
            public MonoBehaviour owner;
            public IEnumerator routine;
            public float resumeAt;
            public long frame;
        }

        /// <summary>An object kept out of the scene, as a prefab is: only its clones are found and updated.</summary>
        public static GameObject Prefab(string name)
        {
            GameObject prefab = new GameObject(name);
            objects.Remove(prefab);
            return prefab;
        }

        internal static void Call(Component component, string method)
        {
            component.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(component, null);
        }

        internal static void Resume(Coroutine coroutine)
        {
            coroutines.Remove(coroutine);
            if (!coroutine.routine.MoveNext()) return;
            WaitForSeconds wait = coroutine.routine.Current as WaitForSeconds;
            coroutine.resumeAt = Time.time + (wait == null ? 0 : wait.seconds);
            coroutine.frame = frames;
            coroutines.Add(coroutine);
        }

        private static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (GameObject o in objects)
                if (o.activeInHierarchy)
                    foreach (Component c in o.components)
                        if (c is MonoBehaviour b) behaviours.Add(b);
            return behaviours;
        }

        /// <summary>Runs Start on the behaviours that have not started yet, in the order they were added.</summary>
        public static void StartPending()
        {
            foreach (MonoBehaviour b in Behaviours())
            {
                if (b.started || !objects.Contains(b.gameObject)) continue;
                b.started = true;
                Call(b, "Start");
            }
        }

        /// <summary>One frame: Start, Update, coroutines, then a scene load asked for in it.</summary>
        public static void Frame(Touch[] touches = null, KeyCode? key = null)
        {
            frames++;
            Time.time = frames * FrameTime;
            Input.touches = touches ?? new Touch[0];
            Input.keyDown = key;
            StartPending();
            foreach (MonoBehaviour b in Behaviours())
                if (b.started && objects.Contains(b.gameObject)) Call(b, "Update");
            foreach (Coroutine c in coroutines.ToArray())
                if (c.frame < frames && Time.time >= c.resumeAt && objects.Contains(c.owner.gameObject)) Resume(c);
            Input.touches = new Touch[0];
            Input.keyDown = null;
            if (sceneToLoad == null) return;
            string scene = sceneToLoad;
            sceneToLoad = null;
            foreach (GameObject o in objects.ToArray())
                Object.Destroy(o);
            coroutines.Clear();
            BuildScene(scene);
            StartPending();
        }
    }
}
