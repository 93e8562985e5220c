using UnityEngine;

/// <summary>
/// A simple cursor that displays when the application is busy.
/// </summary>
public class OVRWaitCursor : MonoBehaviour {

    /// <summary>
    /// Degrees per second about each local axis; the default turns the cursor 60 degrees per second
    /// about z.
    /// </summary>
    public Vector3 rotateSpeeds = new Vector3(0, 0, -60f);

    void Update()
    {
        transform.Rotate(rotateSpeeds * Time.smoothDeltaTime);
    }
}
