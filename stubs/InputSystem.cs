// Stand-in for UnityEngine.InputSystem's actions; the start feeds them typed input as PlayerInput would.
namespace UnityEngine.InputSystem
{
    public class InputAction
    {
        object value;
        public bool enabled { get; private set; }
        public void Enable() => enabled = true;
        public void Disable() => enabled = false;
        /// <summary>For the start: the control's current value, as the device would give it.</summary>
        public void Set(object input) => value = input;
        public TValue ReadValue<TValue>() where TValue : struct => enabled && value is TValue v ? v : default;

        public readonly struct CallbackContext
        {
            readonly object value;
            public bool performed { get; }
            public CallbackContext(object value, bool performed)
            {
                this.value = value;
                this.performed = performed;
            }
            public TValue ReadValue<TValue>() where TValue : struct => value is TValue v ? v : default;
        }
    }

    public class InputActionReference : ScriptableObject
    {
        public InputAction action { get; private set; }
        public static InputActionReference Create(InputAction action)
        {
            var reference = CreateInstance<InputActionReference>();
            reference.action = action;
            return reference;
        }
    }
}
