// Stands in for Unity's Input System: the keyboard and mouse, whose controls the host sets, and actions bound to them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.InputSystem
{
    public enum InputActionType { Value, Button }

    public class AxisControl
    {
        public float value; // 1 while a key is held; the mouse's motion in this frame
        public float ReadValue() => value;
    }

    public class Vector2Control
    {
        public readonly AxisControl x = new AxisControl(), y = new AxisControl();
        public Vector2 ReadValue() => new Vector2(x.value, y.value);
    }

    public class Keyboard
    {
        public static Keyboard current { get; internal set; } = new Keyboard();
        public readonly Dictionary<string, AxisControl> allKeys =
            "w a s d space leftShift leftCtrl escape".Split(' ').ToDictionary(key => key, key => new AxisControl());
    }

    public class Mouse
    {
        public static Mouse current { get; internal set; } = new Mouse();
        public readonly Vector2Control delta = new Vector2Control(), scroll = new Vector2Control();
    }

    public class InputAction
    {
        /// <summary>
        /// Carries nothing in this stub, while Unity's context holds the action and lets a handler
        /// read its value.
        /// </summary>
        public struct CallbackContext { }

        public class CompositeSyntax
        {
            internal readonly Dictionary<string, Func<Vector2>> parts = new Dictionary<string, Func<Vector2>>();

            public CompositeSyntax With(string name, string binding)
            {
                parts[name] = Control(binding);
                return this;
            }
        }

        static readonly List<InputAction> actions = new List<InputAction>();
        readonly InputActionType type;
        Func<Vector2> read = () => default;
        bool enabled, pressed;

        public event Action<CallbackContext> started, performed, canceled;

        public InputAction(string name = null, InputActionType type = InputActionType.Value, string binding = null)
        {
            this.type = type;
            if (binding != null) read = Control(binding);
            actions.Add(this);
        }

        // A 2D vector from the Up, Down, Left and Right parts, a diagonal kept at length 1
        public CompositeSyntax AddCompositeBinding(string composite)
        {
            var syntax = new CompositeSyntax();
            read = () =>
            {
                float x = syntax.parts["Right"]().x - syntax.parts["Left"]().x, y = syntax.parts["Up"]().x - syntax.parts["Down"]().x;
                float length = Mathf.Sqrt(x * x + y * y);
                return length > 1f ? new Vector2(x / length, y / length) : new Vector2(x, y);
            };
            return syntax;
        }

        public void Enable() => enabled = true;
        /// <summary>
        /// Only clears the flag: pressed stays set and canceled is not raised, unlike Unity, where
        /// disabling an action in progress cancels it.
        /// </summary>
        public void Disable() => enabled = false;
        /// <summary>
        /// The read value is always a Vector2, so any other T throws InvalidCastException here,
        /// unlike Unity, where a button reads as a float.
        /// </summary>
        public T ReadValue<T>() where T : struct => (T)(object)(enabled ? read() : default);
        public bool IsPressed() => pressed;

        static Func<Vector2> Control(string path)
        {
            if (path == "<Mouse>/delta") return Mouse.current.delta.ReadValue;
            AxisControl key = Keyboard.current.allKeys[path.Substring(path.IndexOf('/') + 1)];
            return () => new Vector2(key.value, 0f);
        }

        // The frame's input update: an enabled button fires started and performed on press, canceled on release
        internal static void Update()
        {
            foreach (var action in actions)
            {
                bool down = action.read().x >= 0.5f;
                if (!action.enabled || action.type != InputActionType.Button || down == action.pressed) continue;
                action.pressed = down;
                if (down)
                {
                    action.started?.Invoke(default);
                    action.performed?.Invoke(default);
                }
                else action.canceled?.Invoke(default);
            }
        }

        internal static void Reset()
        {
            actions.Clear();
            Keyboard.current = new Keyboard();
            Mouse.current = new Mouse();
        }
    }
}
