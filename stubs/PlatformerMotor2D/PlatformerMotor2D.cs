// Stand-in for PlatformerMotor2D (the 2D platformer motor asset), plain: horizontal speed from
// normalizedXMovement, a jump from the ground, gravity while airborne, landing back on the ground
// height the jump started from. No collisions.
using UnityEngine;

public class PlatformerMotor2D : MonoBehaviour
{
    public enum MotorState { Grounded, Jumping, Falling, FallingFast }

    public MotorState motorState;
    public Vector2 velocity;
    public float normalizedXMovement;
    public float groundSpeed = 4f;
    public float jumpSpeed = 8f;
    public float gravity = 20f;
    public float groundY;

    public void Jump()
    {
        if (motorState != MotorState.Grounded) return;
        groundY = transform.position.y;
        velocity.y = jumpSpeed;
        motorState = MotorState.Jumping;
    }

    public void EndJump()
    {
        if (velocity.y > 0f) velocity.y = 0f;
    }

    void FixedUpdate()
    {
        float dt = Time.fixedDeltaTime;
        velocity.x = normalizedXMovement * groundSpeed;
        if (motorState != MotorState.Grounded) velocity.y -= gravity * dt;
        Vector3 p = transform.position;
        p.x += velocity.x * dt;
        p.y += velocity.y * dt;
        if (motorState == MotorState.Jumping && velocity.y < 0f) motorState = MotorState.Falling;
        if (motorState != MotorState.Grounded && velocity.y <= 0f && p.y <= groundY)
        {
            p.y = groundY;
            velocity.y = 0f;
            motorState = MotorState.Grounded;
        }
        transform.position = p;
    }
}
