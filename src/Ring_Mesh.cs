/*
 * Builds an arc-shaped band mesh in the XY plane, faded to transparent along both edges, for a
 * given radius, width, colour and angle range. The constructor sizes the vertex, colour and index
 * arrays once for a fixed segment count. update_mesh refills those arrays in place and pushes them
 * into the same Mesh, so the arc can be rebuilt every frame without allocating new arrays.
 */
using UnityEngine;

public class Ring_Mesh
{
    private Mesh _mesh;

    private Vector3[] _position_array;
    private Color[] _color_array;
    private int[] _index_array;

    private int _segments;

    public Ring_Mesh (int segments)
    {
        _segments = segments;

        // Each segment is a cross-section of four vertices, from inner fade to outer fade. Each
        // gap between neighbouring sections holds three quads of two triangles, hence 18 indices.
        // Example: 64 segments give 256 vertices and 63 * 18 = 1134 indices. segments needs to be
        // at least 2 for the angle step to be defined.
        int points_count = segments * 4;
        _position_array = new Vector3[points_count];
        _color_array = new Color[points_count];

        int index_count = (segments - 1) * 18;
        _index_array = new int[index_count];

        _mesh = new Mesh();
    }

    public Mesh get_mesh ()
    {
        return _mesh;
    }

    public void update_mesh (float torus_radius, float ring_width, Color torus_color, float start_angle_degrees, float end_angle_degrees)
    {
         float feather_width = 0.1f;

        int position_index = 0;
        int index_index = 0;
        Color transparent_color = torus_color;
        transparent_color.a = 0;

        float start_angle = start_angle_degrees * Mathf.Deg2Rad;
        float end_angle = end_angle_degrees * Mathf.Deg2Rad;
        float angle_diff = end_angle - start_angle;
        // Repeat wraps the span into [0, 2π), so the arc always runs in increasing angle from
        // start to end. An end 30 degrees before the start gives a 330-degree arc, while equal
        // angles or a full 360-degree span give an empty arc.
        angle_diff = Mathf.Repeat(angle_diff, 360 * Mathf.Deg2Rad);

        for (int i = 0; i < _segments; ++i)
        {
            // i runs from 0 to segments - 1, so the first section lies at start_angle and the last
            // at start plus the whole wrapped span.
            float torus_angle = start_angle + ((float)i / (_segments - 1)) * angle_diff;
            Vector3 dir = new Vector3(Mathf.Cos (torus_angle), Mathf.Sin(torus_angle), 0);

            // The inner fade starts at r - w - 0.1, the solid band runs from r - w to r + w and is
            // 2w wide, and the outer fade ends at r + w + 0.1. Example: radius 3 and width 0.5
            // give 2.4, 2.5, 3.5 and 3.6.
            _position_array[position_index] = dir * (torus_radius - ring_width - feather_width);
            _position_array[position_index + 1] = dir * (torus_radius - ring_width);
            _position_array[position_index + 2] = dir * (torus_radius + ring_width);
            _position_array[position_index + 3] = dir * (torus_radius + ring_width + feather_width);

            _color_array[position_index] = transparent_color;
            _color_array[position_index + 1] = torus_color;
            _color_array[position_index + 2] = torus_color;
            _color_array[position_index + 3] = transparent_color;

            // Indices join this section's vertices p to p+3 to the next section's p+4 to p+7, so
            // the last section adds no triangles.
            if (i < _segments - 1)
            {
                _index_array[index_index] = position_index;
                _index_array[index_index + 1] = position_index + 1;
                _index_array[index_index + 2] = position_index + 5;
                _index_array[index_index + 3] = position_index;
                _index_array[index_index + 4] = position_index + 5;
                _index_array[index_index + 5] = position_index + 4;

                _index_array[index_index + 6] = position_index + 1;
                _index_array[index_index + 7] = position_index + 2;
                _index_array[index_index + 8] = position_index + 6;
                _index_array[index_index + 9] = position_index + 1;
                _index_array[index_index + 10] = position_index + 6;
                _index_array[index_index + 11] = position_index + 5;

                _index_array[index_index + 12] = position_index + 2;
                _index_array[index_index + 13] = position_index + 3;
                _index_array[index_index + 14] = position_index + 7;
                _index_array[index_index + 15] = position_index + 2;
                _index_array[index_index + 16] = position_index + 7;
                _index_array[index_index + 17] = position_index + 6;

            }

            position_index += 4;
            index_index += 18;
        }

        _mesh.Clear();
        _mesh.vertices = _position_array;
        _mesh.colors = _color_array;
        _mesh.triangles = _index_array;
    }
}
