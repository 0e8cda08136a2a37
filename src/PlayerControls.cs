/*
 * Six input actions of one Player map: Look, Jump, Sprint, Crouch and EnterMenu are each bound to
 * one keyboard or mouse control at construction, and the constructor builds Move from W, S, A and
 * D as a 2D vector composite. Enable and Disable switch all six at once through All.
 */
using UnityEngine.InputSystem;

// Действия ввода проекта, как их генерирует Input System из ассета действий: карта Player
public class PlayerControls
{
    public readonly PlayerActions Player = new PlayerActions();

    public class PlayerActions
    {
        /// <summary>
        /// Created without a binding, so it reads zero until the composite below is added.
        /// </summary>
        public readonly InputAction Move = new InputAction("Move", InputActionType.Value);
        public readonly InputAction Look = new InputAction("Look", InputActionType.Value, "<Mouse>/delta");
        public readonly InputAction Jump = new InputAction("Jump", InputActionType.Button, "<Keyboard>/space");
        public readonly InputAction Sprint = new InputAction("Sprint", InputActionType.Button, "<Keyboard>/leftShift");
        public readonly InputAction Crouch = new InputAction("Crouch", InputActionType.Button, "<Keyboard>/leftCtrl");
        public readonly InputAction EnterMenu = new InputAction("EnterMenu", InputActionType.Button, "<Keyboard>/escape");

        public PlayerActions()
        {
            // WASD как композит 2D-вектора
            Move.AddCompositeBinding("2DVector")
                .With("Up", "<Keyboard>/w")
                .With("Down", "<Keyboard>/s")
                .With("Left", "<Keyboard>/a")
                .With("Right", "<Keyboard>/d");
        }

        /// <summary>
        /// A new array on each use; an action left out of it is never enabled.
        /// </summary>
        private InputAction[] All => new[] { Move, Look, Jump, Sprint, Crouch, EnterMenu };

        public void Enable()
        {
            foreach (InputAction action in All) action.Enable();
        }

        public void Disable()
        {
            foreach (InputAction action in All) action.Disable();
        }
    }
}
