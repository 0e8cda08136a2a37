// Stands in for Unity: its objects and components, and the frame that the engine host runs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.InputSystem;

namespace UnityEngine
{
    /// <summary>
    /// The required type is ignored, so AddComponent adds no required components, unlike Unity,
    /// which adds them.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    public class SerializeField : Attribute { }

    public class Object
    {
        public string name { get; set; }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        internal bool started;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                // Sent even when the GameObject is inactive, unlike Unity, which sends OnEnable
                // and OnDisable only to behaviours on an active object.
                Engine.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour { }

    public class GameObject : Object
    {
        readonly List<Component> components = new List<Component>();
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
            transform = AddComponent<Transform>();
        }

        // As the engine does: the component's Awake, then its OnEnable
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            Engine.Send(component, "Awake");
            if (component is Behaviour) Engine.Send(component, "OnEnable");
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        /// <summary>
        /// Only sets the flag, unlike Unity, which also sends OnDisable or OnEnable to the object's
        /// enabled behaviours.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        internal IEnumerable<Component> Components => components;
    }

    // A transform without a parent: its local pose is its pose in the world
    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = new Quaternion(0f, 0f, 0f, 1f);
        public Vector3 localPosition { get => position; set => position = value; }
        public Quaternion localRotation { get => rotation; set => rotation = value; }
        public Vector3 eulerAngles => rotation.eulerAngles;
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
    }

    public class Camera : Behaviour
    {
        public static Camera main { get; internal set; }
        void Awake() => main ??= this;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime { get; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
    }

    public enum CursorLockMode { None, Locked }

    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }
        public static bool visible { get; set; } = true;
    }

    // The engine host's part: the scene's objects and its frames, 60 a second
    public static class Engine
    {
        const float FrameTime = 1f / 60f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static float fixedTime;

        // A new start: the last scene's objects, input, time scale, cursor and PlayerPrefs read anew
        public static void NewScene()
        {
            objects.Clear();
            Camera.main = null;
            fixedTime = 0f;
            Time.timeScale = 1f;
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
            InputAction.Reset();
            PlayerPrefs.Reload();
        }

        public static void Frame()
        {
            InputAction.Update();
            Time.deltaTime = FrameTime * Time.timeScale;
            foreach (var behaviour in Behaviours().Where(b => !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            for (fixedTime += Time.deltaTime; fixedTime >= Time.fixedDeltaTime - 1e-5f; fixedTime -= Time.fixedDeltaTime)
            {
                foreach (var behaviour in Behaviours()) Send(behaviour, "FixedUpdate");
                Physics.Simulate(Time.fixedDeltaTime);
            }
            foreach (var behaviour in Behaviours()) Send(behaviour, "Update");
            Mouse mouse = Mouse.current;
            mouse.delta.x.value = mouse.delta.y.value = mouse.scroll.x.value = mouse.scroll.y.value = 0f;
        }

        public static void DrawGUI()
        {
            foreach (var behaviour in Behaviours()) Send(behaviour, "OnGUI");
        }

        static List<Behaviour> Behaviours() =>
            objects.Where(o => o.activeSelf).SelectMany(o => o.Components).OfType<Behaviour>().Where(b => b.enabled).ToList();

        internal static void Send(Component component, string message) =>
            component.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(component, null);
    }
}
