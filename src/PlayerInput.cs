using UnityEngine.InputSystem;

/// <summary>
/// Input System wrapper for the OnFoot map: Jump on Space, Crouch on C and Look on the mouse delta.
/// </summary>
public class PlayerInput
{
    private readonly InputAction m_OnFoot_Jump = new InputAction("Jump", binding: "<Keyboard>/space");
    private readonly InputAction m_OnFoot_Crouch = new InputAction("Crouch", binding: "<Keyboard>/c");
    private readonly InputAction m_OnFoot_Look = new InputAction("Look", binding: "<Mouse>/delta");

    public OnFootActions OnFoot => new OnFootActions(this);

    public struct OnFootActions
    {
        private PlayerInput m_Wrapper;

        public OnFootActions(PlayerInput wrapper)
        {
            m_Wrapper = wrapper;
        }

        public InputAction Jump => m_Wrapper.m_OnFoot_Jump;
        public InputAction Crouch => m_Wrapper.m_OnFoot_Crouch;
        public InputAction Look => m_Wrapper.m_OnFoot_Look;

        public void Enable()
        {
            Jump.Enable();
            Crouch.Enable();
            Look.Enable();
        }

        public void Disable()
        {
            Jump.Disable();
            Crouch.Disable();
            Look.Disable();
        }
    }
}
