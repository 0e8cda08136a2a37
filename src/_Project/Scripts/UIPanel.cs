/*
 * Pauses and resumes play with a toggle bound to the EnterMenu action. Opening shows the panel,
 * sets time scale to zero, frees the cursor and disables the player controller; closing reverses
 * each step. Start closes the menu, so play begins unpaused with a locked cursor. It keeps its own
 * PlayerControls instance, so the toggle still responds while the controller's input is off.
 */
using UnityEngine;

namespace _Project.Scripts
{
    public class UIPanel : MonoBehaviour
    {
        
        [Header("UI элементы")]
        [SerializeField] private GameObject panel;
        
        [Header("Игрок (чтобы отключить вращение камеры в паузе)")]
        [SerializeField] private PlayerController playerController;

        private PlayerControls controls;
        /// <summary>
        /// OpenMenu and CloseMenu set this directly, so ToggleMenu stays in step even when they are
        /// called on their own.
        /// </summary>
        private bool isInMenu;

        private void Awake()
        {
            controls = new PlayerControls();
            controls.Player.EnterMenu.performed += ctx => ToggleMenu();
        }

        private void OnEnable() => controls.Player.Enable();
        private void OnDisable() => controls.Player.Disable();

        private void OnDestroy()
        {
            controls.Player.EnterMenu.performed -= ctx => ToggleMenu();
        }

        private void Start()
        {
            CloseMenu();
        }
        
        /// <summary>
        /// Переключатель паузы
        /// </summary>
        public void ToggleMenu()
        {
            if (isInMenu)
            {
                CloseMenu();
            }
            else
            {
                OpenMenu();
            }
        }


        /// <summary>
        /// Пауза игры
        /// </summary>
        public void OpenMenu()
        {
            isInMenu = true;
            if (panel != null)
            {
                panel.SetActive(true);
            }

            // A zero time scale stops FixedUpdate and zeroes Time.deltaTime, so movement, timers
            // and bob freeze.
            Time.timeScale = 0f;

            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;

            if (playerController != null)
            {
                // Disabling runs the controller's OnDisable, which turns off its own Player map.
                playerController.enabled = false;
            }
        }
        
        /// <summary>
        /// Закрытие меню
        /// </summary>
        public void CloseMenu()
        {
            isInMenu = false;
            if (panel != null)
            {
                panel.SetActive(false);
            }

            Time.timeScale = 1f;

            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;

            if (playerController != null)
            {
                playerController.enabled = true;
            }
        }
    }
}
