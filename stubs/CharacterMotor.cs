// Stand-in for the engine's standard character motor: walks, falls onto the colliders below and
// jumps. The feet are 1 below the position. No other physics.
using UnityEngine;

public class CharacterMotor : MonoBehaviour
{
    public Vector3 inputMoveDirection;
    public bool inputJump;
    public float walkSpeed = 6f;
    public float gravity = 20f;
    public float jumpSpeed = 8f;

    float verticalSpeed;

    void Update()
    {
        Vector3 pos = transform.position + inputMoveDirection * walkSpeed * Time.deltaTime;
        verticalSpeed -= gravity * Time.deltaTime;
        // A fall that would pass through the ground this frame stops on it.
        RaycastHit hit;
        if (verticalSpeed <= 0 && Physics.Raycast(pos, Vector3.down, out hit, 1.01f - verticalSpeed * Time.deltaTime, ~0))
        {
            pos.y = hit.point.y + 1;
            verticalSpeed = inputJump ? jumpSpeed : 0;
        }
        pos.y += verticalSpeed * Time.deltaTime;
        transform.position = pos;
    }
}
