using UnityEngine;

/// <summary>
/// Drives the PlatformerMotor2D on the same object as a player's input would.
/// </summary>
public class EnemyController2D : MonoBehaviour
{
    private PlatformerMotor2D motor;
    private bool walking;

    void Awake()
    {
        motor = GetComponent<PlatformerMotor2D>();
    }

    public void Walk()
    {
        walking = true;
    }

    public void ResetWalk()
    {
        motor.normalizedXMovement = 0;
    }

    public void MoveLeft()
    {
        Move(-1);
    }

    public void MoveRight()
    {
        Move(1);
    }

    // Moves only after Walk; StopWalk ends it.
    private void Move(float direction)
    {
        if (walking)
            motor.normalizedXMovement = direction;
    }

    public void Jump()
    {
        motor.Jump();
    }

    public void JumpUp()
    {
        motor.EndJump();
    }

    public void StopWalk()
    {
        walking = false;
        motor.normalizedXMovement = 0;
    }
}
