/*
 * Builds a flat ring or arc as a Unity mesh whose inner and outer edges fade to transparent. The
 * constructor sizes reusable vertex, color and index arrays once. Each update method refills those
 * arrays in place and pushes them into the same Mesh, so callers keep the Mesh from get_mesh and
 * call an update whenever the shape changes. Both updates place four vertices per segment along a
 * radial line and stitch each segment to the next with three quad bands, all lying in the plane z
 * = z_distance.
 */
using UnityEngine;

public class Torus_Mesh {
    private Mesh _mesh;
    private Vector3[] _position_array;
    private Color[] _color_array;
    private int[] _index_array;
    private int _segments;

    /// <summary>
    /// Expects segments of at least 2. Each segment takes 4 vertices, and each gap between
    /// neighbouring segments takes 3 quads of 2 triangles, or 18 indices. For segments = 32 that is
    /// 128 vertices and 31 * 18 = 558 indices. The arrays are never resized, so both updates depend
    /// on this count.
    /// </summary>
    public Torus_Mesh(int segments) {
        _segments = segments;

        int count = segments * 4;
        _position_array = new Vector3[count];
        _color_array = new Color[count];

        int index_count = (segments - 1) * 2 * 3 * 3;
        _index_array = new int[index_count];

        _mesh = new Mesh();
    }

    public Mesh get_mesh() {
        return _mesh;
    }

    // General method
    public void update_mesh_with_radii(float z_distance,
                                       float inner_radius, float outer_radius,
                                       Color torus_color,
                                       float torus_radius, float angle_offset) {
        // inner_radius and outer_radius are the absolute band edges, and the feather width (0.002
        // * z_distance) scales with them, so doubling the distance doubles the whole ring.
        // torus_radius is the swept arc in radians, clamped to 0..2π. angle_offset is in degrees.
        inner_radius *= z_distance;
        outer_radius *= z_distance;
        float blur_radius = 0.002f * z_distance;

        int position_index = 0;
        int index_index = 0;

        Color transparent_color = torus_color;
        transparent_color.a = 0.0f;

        torus_radius = Mathf.Clamp(torus_radius, 0.0f, Mathf.PI * 2.0f);

        for (int i = 0; i < _segments; i++) {
            // Dividing by segments - 1 puts the last segment exactly on the full sweep: with 5
            // segments and a sweep of π the angles are 0, π/4, π/2, 3π/4 and π. Sin for x and Cos
            // for y puts angle 0 on +y and turns toward +x.
            float angle = ((float)i / (float)(_segments - 1)) * torus_radius;
            angle += angle_offset * Mathf.Deg2Rad;
            Vector3 segment_direction = new Vector3(Mathf.Sin(angle), Mathf.Cos(angle), 0.0f);

            // The four vertices run from the inside out: feather start, inner edge, outer edge,
            // feather end. The outer pair uses the transparent copy of the color, so vertex color
            // interpolation fades both edges across blur_radius.
            _position_array[position_index + 0] = segment_direction * (inner_radius - blur_radius);
            _position_array[position_index + 1] = segment_direction * inner_radius;
            _position_array[position_index + 2] = segment_direction * outer_radius;
            _position_array[position_index + 3] = segment_direction * (outer_radius + blur_radius);

            _position_array[position_index + 0].z = z_distance;
            _position_array[position_index + 1].z = z_distance;
            _position_array[position_index + 2].z = z_distance;
            _position_array[position_index + 3].z = z_distance;

            _color_array[position_index + 0] = transparent_color;
            _color_array[position_index + 1] = torus_color;
            _color_array[position_index + 2] = torus_color;
            _color_array[position_index + 3] = transparent_color;

            // The last segment has no neighbour, so only segments - 1 gaps emit triangles.
            // position_index + 4 is the same slot in the next segment, so the three blocks fill
            // the quads between vertex pairs 0-1, 1-2 and 2-3.
            if (i < _segments - 1) {
                _index_array[index_index + 0] = position_index + 0;
                _index_array[index_index + 1] = position_index + 1;
                _index_array[index_index + 2] = position_index + 5;
                _index_array[index_index + 3] = position_index + 0;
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

                index_index += 18;
            }

            position_index += 4;
        }

        // Clear drops the old triangle list before the vertices are assigned. Triangles are set
        // last, so their indices refer to a vertex array that is already in place.
        _mesh.Clear();
        _mesh.vertices = _position_array;
        _mesh.colors = _color_array;
        _mesh.triangles = _index_array;
    }

    public void update_mesh(float z_distance,
                            float torus_radius, float torus_width,
                            Color torus_color,
                            float torus_angle) {
        // Here the band is given as a centre radius plus a half-width. For example, torus_radius
        // 0.1, torus_width 0.02 and z_distance 2 give edges at 0.16 and 0.24, with the feather
        // outside them.
        torus_radius *= z_distance;
        torus_width *= z_distance;
        float blur_radius = 0.002f * z_distance;

        int position_index = 0;
        int index_index = 0;

        Color transparent_color = torus_color;
        transparent_color.a = 0.0f;

        torus_angle = Mathf.Clamp(torus_angle, 0.0f, Mathf.PI * 2.0f);

        for (int i = 0; i < _segments; i++) {
            // This method has no angle offset. Cos for x and Sin for y start the arc on +x and
            // turn it toward +y.
            float angle = ((float)i / (float)(_segments - 1)) * torus_angle;
            Vector3 segment_direction = new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0.0f);

            _position_array[position_index + 0] = segment_direction * (torus_radius - torus_width - blur_radius);
            _position_array[position_index + 1] = segment_direction * (torus_radius - torus_width);
            _position_array[position_index + 2] = segment_direction * (torus_radius + torus_width);
            _position_array[position_index + 3] = segment_direction * (torus_radius + torus_width + blur_radius);

            _position_array[position_index + 0].z = z_distance;
            _position_array[position_index + 1].z = z_distance;
            _position_array[position_index + 2].z = z_distance;
            _position_array[position_index + 3].z = z_distance;

            _color_array[position_index + 0] = transparent_color;
            _color_array[position_index + 1] = torus_color;
            _color_array[position_index + 2] = torus_color;
            _color_array[position_index + 3] = transparent_color;

            if (i < _segments - 1) {
                _index_array[index_index + 0] = position_index + 0;
                _index_array[index_index + 1] = position_index + 1;
                _index_array[index_index + 2] = position_index + 5;
                _index_array[index_index + 3] = position_index + 0;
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

                index_index += 18;
            }

            position_index += 4;
        }

        _mesh.Clear();
        _mesh.vertices = _position_array;
        _mesh.colors = _color_array;
        _mesh.triangles = _index_array;
    }
}
