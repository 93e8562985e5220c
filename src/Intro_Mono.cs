/*
 * Keeps this object's heading within 48 degrees of where the viewer's head is turned. Each frame,
 * Update compares the object's forward direction, flattened onto the ground plane, with the head's
 * yaw-only forward direction. When the angle between them is over the limit, get_side finds which
 * side the object lies on. The object is then snapped to the head's yaw plus or minus 48 degrees,
 * the nearer edge of the allowed arc.
 */
using UnityEngine;

public class Intro_Mono : MonoBehaviour
{
    public enum Turn_Side { LEFT, RIGHT }
    private Quaternion _target_rotation;
    private GameObject _game_object;

    // Use this for initialization
    void Start ()
    {
        _game_object = gameObject;
    }
	
	// Update is called once per frame
	void Update ()
    {
        correct_intro_rotation ();
	}

    private Vector3 get_intro_forward_vector ()
    {
        Vector3 forward_vector = _game_object.transform.forward;
        // Dropping the vertical part and renormalizing gives a unit heading on the ground plane,
        // so the dot product in correct_intro_rotation is the cosine of the yaw difference alone.
        forward_vector.y = 0;
        forward_vector.Normalize();
        return forward_vector;
    }

    private Vector3 get_forward_camera_vector ()
    {
        Quaternion head_rotation = GvrVRHelpers.GetHeadRotation ();

        Vector3 euler_angles = head_rotation.eulerAngles;
        euler_angles.x = 0;
        euler_angles.z = 0;
        Quaternion yaw_rotation = Quaternion.Euler (euler_angles);

        Vector3 transformed_vector = yaw_rotation * new Vector3 (0, 0, 1);

        return transformed_vector;
    }

    private Quaternion get_camera_y_rotation ()
    {
        Quaternion head_rotation = GvrVRHelpers.GetHeadRotation ();

        Vector3 euler_angles = head_rotation.eulerAngles;
        euler_angles.x = 0;
        euler_angles.z = 0;
        return Quaternion.Euler (euler_angles);
    }

    public Turn_Side get_side (Vector2 first_vector, Vector2 second_vector)
    {
        // (x, y) becomes (-y, x), a quarter turn counterclockwise, and a positive dot means
        // second_vector lies on that side. Example: first (0, 1) and second (-1, 0) give a rotated
        // vector of (-1, 0) and a dot of 1, so the result is LEFT. A dot of exactly zero, as for
        // parallel or opposite vectors, yields RIGHT.
        Vector2 first_vector_90_left = new Vector2 (-first_vector.y, first_vector.x);
        float result = Vector2.Dot (second_vector, first_vector_90_left);

        if (result > 0)
            return Turn_Side.LEFT;

        return Turn_Side.RIGHT;
    }

    private void correct_intro_rotation ()
    {
        Vector3 forward_camera_vector = get_forward_camera_vector ();
        Vector3 intro_vector = get_intro_forward_vector ();

        float cos_result = Vector3.Dot (forward_camera_vector, intro_vector);
        // Both vectors are unit length, so the dot is the cosine, and any angle up to 48 degrees
        // leaves the object untouched.
        float angle = Mathf.Acos (cos_result) * Mathf.Rad2Deg;
        float max_angle = 48;

        if (angle > max_angle)
        {
            // The camera's x,z is passed first, so LEFT means the object sits at a smaller yaw
            // than the head. Example: with head yaw 0 and object yaw -90, the angle is 90, the
            // side is LEFT, and the object is set to yaw -48.
            Turn_Side side = get_side (new Vector2 (forward_camera_vector.x, forward_camera_vector.z), new Vector2 (intro_vector.x, intro_vector.z));
            float adjust_angle_to = 0;
            if (side == Turn_Side.LEFT)
                adjust_angle_to = -max_angle;
            else
                adjust_angle_to = max_angle;

            _target_rotation = get_camera_y_rotation() * Quaternion.Euler(0, adjust_angle_to, 0);
            // Assigning the whole rotation also clears any pitch or roll the object had.
            _game_object.transform.rotation = _target_rotation;
        }
    }
}
