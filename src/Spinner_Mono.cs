/*
 * Draws a white loading arc that turns while it grows and shrinks. Start creates a child at local
 * z -5 with a 64-segment Ring_Mesh and a material on the Hidden/Internal-Colored shader, drawn in
 * queue 4000. Each Update advances both ends of the arc and rebuilds the mesh, and set_visible
 * switches the child on or off.
 */
using UnityEngine;

public class Spinner_Mono : MonoBehaviour
{
    private Ring_Mesh _ring_mesh;

    private GameObject _game_object;
    private CanvasRenderer _canvas_render;

    private float _start_angle = 0;
    private float _end_angle = 0;
    private float _speed = 3;

    private Material create_material()
    {
        Shader shader = Shader.Find("Hidden/Internal-Colored");
        Material material = new Material(shader);
        material.SetInt("_ZTest", 0); // No occlusion, always draw
        material.renderQueue = 4000;
        return material;
    }

    void Start()
    {
        _ring_mesh = new Ring_Mesh(64);

        _game_object = new GameObject();
        _game_object.transform.parent = gameObject.transform;
        _game_object.transform.localPosition = new Vector3(0, 0, -5);

        MeshFilter filter = _game_object.AddComponent<MeshFilter>();
        filter.sharedMesh = _ring_mesh.get_mesh();

        MeshRenderer mesh_renderer = _game_object.AddComponent<MeshRenderer>();
        mesh_renderer.sharedMaterial = create_material();

        _canvas_render = _game_object.AddComponent<CanvasRenderer>();

    }

    void Update()
    {
        // The end moves at 300 degrees per second and the start at 150, so the span grows by 150
        // degrees per second. Wrapped by Ring_Mesh, it cycles from empty to nearly a full circle
        // every 2.4 seconds.
        _start_angle += Time.deltaTime * 50 * _speed;
        _end_angle += Time.deltaTime * 100 * _speed;

        _ring_mesh.update_mesh(3, 0.5f, Color.white, _start_angle, _end_angle);
    }

    /// <summary>
    /// The child is created in Start, so this must not be called before Start.
    /// </summary>
    public void set_visible(bool visible)
    {
        _game_object.SetActive(visible);
    }
}
