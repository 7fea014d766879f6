/*
 * Creates a PlayerInput action set in Awake and binds its on-foot Jump and Crouch actions to
 * PlayerMotor. Each LateUpdate it passes the Look value to PlayerLook. The on-foot actions are
 * enabled and disabled along with this component.
 */
using UnityEngine;

public class InputManager : MonoBehaviour
{
    private PlayerInput playerInput;
    private PlayerInput.OnFootActions onfoot;

    private PlayerMotor motor;
    private PlayerLook look;

    private void Awake()
    {
        playerInput = new PlayerInput();
        onfoot = playerInput.OnFoot;
        motor = GetComponent<PlayerMotor>();
        onfoot.Jump.performed += ctx => motor.Jump();
        look = GetComponent<PlayerLook>();
        onfoot.Crouch.performed += ctx => motor.ToggleCrouch();
    }

    void FixedUpdate()
    {
    }

    private void LateUpdate()
    {
        look.ProcessLook(onfoot.Look.ReadValue<Vector2>());
    }
    private void OnEnable()
    {
        onfoot.Enable();
    }
    private void OnDisable()
    {
        onfoot.Disable();
    }

}
