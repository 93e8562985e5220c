/*
 * Moves the cursor to a point and aims its forward axis straight away from the main camera.
 */
using UnityEngine;

public class ControllerCursor : MonoBehaviour
{
    public void SetPosition(Vector3 pos)
    {
        transform.position = pos;
        // Doubling the cursor position and subtracting the camera position gives a point on the
        // camera-to-cursor line beyond the cursor.
        transform.LookAt((2 * transform.position) - Camera.main.transform.position);
    }
}
