using UnityEngine;

/// <summary>
/// Turns the global move axes into the CharacterMotor's world-space move direction and copies the
/// Jump button state each frame.
/// </summary>
public class FPSControllerInput : MonoBehaviour {
	private CharacterMotor motor;

	private void Awake() {
		motor = GetComponent<CharacterMotor>();
	}

	private void Update() {
		Vector3 directionVector = new Vector3(Globals.MoveSideways, 0, Globals.MoveForwards);

		// Zero input is skipped so the division below never divides by zero. Half-stick input of
		// 0.5 ends up as a speed of 0.25.
		if (directionVector != Vector3.zero)
		{
			// Get the length of the directon vector and then normalize it
			// Dividing by the length is cheaper than normalizing when we already have the length anyway
			float directionLength = directionVector.magnitude;
			directionVector = directionVector / directionLength;

			// Make sure the length is no bigger than 1
			directionLength = Mathf.Min(1, directionLength);
			
			// Make the input vector more sensative towards the extremes and less sensativer in the middle
			// This makes it easier to control slow speeds when using analog sticks
			directionLength = directionLength * directionLength;
			
			// Multiply the normalized direction vector by the modified length
			directionVector = directionVector * directionLength;
		}

		// The input is local to the player, so it is rotated by the body's facing to get a world
		// direction.
		motor.inputMoveDirection = transform.rotation * directionVector;
		motor.inputJump = Input.GetButton("Jump") || Globals.Jump;
	}
}
