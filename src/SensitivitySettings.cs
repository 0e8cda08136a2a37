using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Globalization;

public class SensitivitySettings : MonoBehaviour
{
    [Header("UI элементы")]
    [SerializeField] private Slider sensSlider;
    [SerializeField] private TMP_InputField sensInputField;

    [Header("Границы чувствительности")]
    [SerializeField] private float minSens = 0.01f;
    [SerializeField] private float maxSens = 1.0f;
    [SerializeField] private float defaultSens = 0.1f;

    [Header("Ссылка на игрока")]
    [SerializeField] private PlayerController playerController;

    /// <summary>
    /// This must match the key PlayerController reads in Awake.
    /// </summary>
    private const string SensPrefKey = "MouseSensitivity";

    void Start()
    {
        // Настройка диапазонов
        sensSlider.minValue = minSens;
        sensSlider.maxValue = maxSens;

        // Загрузка сохраненного значения настроек мыши
        float currentSens = PlayerPrefs.GetFloat(SensPrefKey, defaultSens);
        
        // The no-notify setters keep the slider and the text field from triggering each other's
        // handlers.
        sensSlider.SetValueWithoutNotify(currentSens);
        sensInputField.SetTextWithoutNotify(currentSens.ToString("F3", CultureInfo.InvariantCulture));

        // Применяем стартовое значение в реальном времени
        ApplySensitivity(currentSens);

        // Подписки на события
        sensSlider.onValueChanged.AddListener(OnSliderChanged);
        sensInputField.onEndEdit.AddListener(OnInputChanged);
    }

    private void OnSliderChanged(float value)
    {
        sensInputField.SetTextWithoutNotify(value.ToString("F3", CultureInfo.InvariantCulture));
        ApplySensitivity(value);
    }

    private void OnInputChanged(string text)
    {
        // Заменяем запятые на точки (если Local RU)
        text = text.Replace(',', '.');

        if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float val))
        {
            // Клэмп в указанных границах
            float clampedVal = Mathf.Clamp(val, minSens, maxSens);
            
            sensSlider.SetValueWithoutNotify(clampedVal);
            sensInputField.SetTextWithoutNotify(clampedVal.ToString("F3", CultureInfo.InvariantCulture));
            
            ApplySensitivity(clampedVal);
        }
        else
        {
            // Если ввели бред, восстанавливаем из слайдера
            sensInputField.SetTextWithoutNotify(sensSlider.value.ToString("F3", CultureInfo.InvariantCulture));
        }
    }

    /// <summary>
    /// Применяет обновленную чувствительность к контроллеру и записывает в PlayerPrefs
    /// </summary>
    private void ApplySensitivity(float value)
    {
        if (playerController != null)
        {
            playerController.SetSensitivity(value);
        }
        
        // Every change is written and flushed immediately, so the value survives a crash as well.
        PlayerPrefs.SetFloat(SensPrefKey, value);
        PlayerPrefs.Save(); // Сохраняем на диск
    }

    void OnDestroy()
    {
        // Отписка от событий для предотвращения утечек памяти
        sensSlider.onValueChanged.RemoveListener(OnSliderChanged);
        sensInputField.onEndEdit.RemoveListener(OnInputChanged);
    }
}
