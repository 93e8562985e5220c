/*
 * Drives a gaze cursor built from two torus meshes: a ring that eases between a minimum and
 * maximum radius depending on whether the pointer is inside a target, and a second arc that fills
 * as gaze time builds up. on_enter and on_exit only flip state, and update, called each frame with
 * a focal distance, turns that state into both meshes. set_parent attaches both objects to one
 * transform.
 */
using UnityEngine;

public class VR_Cursor
{
    private float _interpolation;
    private float _gaze_time;
    private bool _inside;
    private float _current_radius;
    private float _min_radius;
    private float _max_radius;

    private Torus_Object _torus_object;
    private Torus_Object _gaze_torus;

    private float _torus_width;
    private float _gaze_radius;

    private float _gaze_duration = 1.5f;

    public VR_Cursor()
    {
        _gaze_time = 0.0f;

        float scale = 0.03f;

        _min_radius = 0.0f;
        _max_radius = 1.0f;
        _torus_width = 0.1f;
        // Before scaling this is 0.7. After the 0.03 scale, max radius is 0.03, width 0.003 and
        // gaze radius 0.021.
        _gaze_radius = _max_radius - 0.3f;

        _min_radius *= scale;
        _max_radius *= scale;
        _torus_width *= scale;
        _gaze_radius *= scale;

        _current_radius = 0.0f;

        _torus_object = new Torus_Object (48);
        _gaze_torus = new Torus_Object (48);
    }

    public void set_gaze_circle_visible(bool visible)
    {
        _gaze_torus.set_visible (visible);
    }

    public void update(float focal_distance)
    {
        float target_radius;
        if (_inside)
        {
            target_radius = _max_radius;
            // Gaze time only builds once the ring is near full size, at a radius of 0.027 or more.
            if(_current_radius >= _max_radius * 0.9f)
            {
                _gaze_time += Time.deltaTime;
            }
        }
        else
        {
            target_radius = _min_radius;
            _gaze_time = 0.0f;
        }

        // Gaze time is normalized against the 1.5 s duration, so 0.75 s gives 0.5. The cap of 2
        // lets the arc angle reach 4π, while Color.Lerp stops the fade at full white from 1
        // onward.
        float gaze_time_norm = Mathf.Clamp (_gaze_time / _gaze_duration, 0, 2);

        float interpolation_speed = 8.0f;
        focal_distance = Mathf.Clamp (focal_distance, 0.45f, 20.0f);

        // Mathf.Lerp clamps its factor, so each frame closes deltaTime*8 of the gap. At 60 fps
        // that is about 13%, and a frame longer than 0.125 s snaps straight to the target.
        _current_radius = Mathf.Lerp (_current_radius, target_radius, Time.deltaTime * interpolation_speed);
        _torus_object.get_torus_mesh ().update_mesh (focal_distance, _current_radius, _torus_width, Color.white, 360.0f * Mathf.Deg2Rad);

        float end_angle = gaze_time_norm * Mathf.PI * 2.0f;
        _gaze_torus.get_torus_mesh ().update_mesh_with_radii (focal_distance, 0.0f, _gaze_radius, Color.Lerp(new Color(1, 1, 1, 0), Color.white, gaze_time_norm), end_angle, 0.0f);
    }

    public void set_parent(Transform transform)
    {
        _torus_object.get_transform ().parent = transform;
        _gaze_torus.get_transform (). parent = transform;

        _torus_object.get_transform ().localPosition = Vector3.zero;
        _torus_object.get_transform ().localRotation = Quaternion.identity;

        _gaze_torus.get_transform ().localPosition = Vector3.zero;
        _gaze_torus.get_transform ().localRotation = Quaternion.identity;
    }

    public void on_enter()
    {
        _gaze_torus.set_visible (true);
        // Resetting here makes every entry start a fresh gaze count. The reset on exit happens in
        // update instead.
        _gaze_time = 0.0f;
        _inside = true;
    }

    public void on_exit()
    {
        _inside = false;
    }
}
