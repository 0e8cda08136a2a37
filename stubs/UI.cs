// Stands in for Unity's UnityEvent, uGUI's Slider and TextMeshPro's input field.
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent<T0>
    {
        UnityAction<T0> calls;
        public void AddListener(UnityAction<T0> call) => calls += call;
        public void RemoveListener(UnityAction<T0> call) => calls -= call;
        public void Invoke(T0 arg0) => calls?.Invoke(arg0);
    }
}

namespace UnityEngine.UI
{
    public class Slider : MonoBehaviour
    {
        /// <summary>
        /// These bounds are plain fields here, so changing one leaves the current value unclamped,
        /// while Unity's Slider re-applies its value to the new range.
        /// </summary>
        public float minValue, maxValue = 1f;
        public readonly UnityEvent<float> onValueChanged = new UnityEvent<float>();
        float current;

        public float value
        {
            get => current;
            set
            {
                float old = current;
                SetValueWithoutNotify(value);
                if (current != old) onValueChanged.Invoke(current);
            }
        }

        public void SetValueWithoutNotify(float input) => current = Mathf.Clamp(input, minValue, maxValue);
    }
}

namespace TMPro
{
    public class TMP_InputField : UnityEngine.MonoBehaviour
    {
        public string text = "";
        public readonly UnityEvent<string> onEndEdit = new UnityEvent<string>();
        public void SetTextWithoutNotify(string input) => text = input;
    }
}
