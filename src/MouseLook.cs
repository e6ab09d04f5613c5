/*
 * Turns the object with mouse movement, but only while the cursor is hidden; Pause hides the
 * cursor when unpaused. Pitch is kept in rotationY and clamped between minimumY and maximumY. Yaw
 * is read back from the transform each frame, so minimumX and maximumX are never used.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Mouse Look")]
public class MouseLook : MonoBehaviour
{

    public enum RotationAxes { MouseXAndY = 0, MouseX = 1, MouseY = 2 }
    public RotationAxes axes = RotationAxes.MouseXAndY;
    public float sensitivityX = 15F;
    public float sensitivityY = 15F;

    public float minimumX = -360F;
    public float maximumX = 360F;

    public float minimumY = -60F;
    public float maximumY = 60F;

    float rotationY = 0F;

    void Update()
    {
        if (Cursor.visible == false)
        {
            if (axes == RotationAxes.MouseXAndY)
            {
                // Yaw adds mouse delta to the current local y angle. Pitch comes from the stored
                // rotationY instead, because reading it back from Euler angles gives values
                // wrapped to 0-360 that would break the clamp.
                float rotationX = transform.localEulerAngles.y + Input.GetAxis("Mouse X") * sensitivityX;

                rotationY += Input.GetAxis("Mouse Y") * sensitivityY;
                rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);

                // Pitch is negated so that moving the mouse up looks up. Example: rotationY 70
                // clamps to 60 and gives x -60.
                transform.localEulerAngles = new Vector3(-rotationY, rotationX, 0);
            }
            else if (axes == RotationAxes.MouseX)
            {
                transform.Rotate(0, Input.GetAxis("Mouse X") * sensitivityX, 0);
            }
            else
            {
                rotationY += Input.GetAxis("Mouse Y") * sensitivityY;
                rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);

                transform.localEulerAngles = new Vector3(-rotationY, transform.localEulerAngles.y, 0);
            }
        }
    }

    void Start()
    {
        // Freezing the rotation keeps physics from fighting the rotation set here.
        if (GetComponent<Rigidbody>())
            GetComponent<Rigidbody>().freezeRotation = true;
    }
}
