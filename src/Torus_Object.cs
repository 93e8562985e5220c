/*
 * Builds a standalone scene object that renders a Torus_Mesh, starting as a full ring of radius
 * 0.45 and width 0.1 at z 1. Callers reshape it through get_torus_mesh, move it through
 * get_transform and toggle it with set_visible.
 */
using UnityEngine;
using UnityEngine.UI;
public class Torus_Object {

	private Torus_Mesh			_torus_mesh;
	private GameObject			_game_object;
	private Transform			_transform;
	private MeshRenderer		_mesh_renderer;

	public Torus_Object(int segments) {
		_torus_mesh		= new Torus_Mesh(segments);
		_game_object	= new GameObject();
		_transform		= _game_object.transform;

		MeshFilter mesh_filter = _game_object.AddComponent<MeshFilter>();
		mesh_filter.sharedMesh = _torus_mesh.get_mesh();

		_mesh_renderer = _game_object.AddComponent<MeshRenderer>();
		_mesh_renderer.sharedMaterial = create_material();

		// The sweep of 2π radians makes the starting ring a closed loop.
		_torus_mesh.update_mesh(z_distance: 1.0f, torus_radius: 0.45f, torus_width: 0.1f, torus_color: Color.white, torus_angle: Mathf.PI * 2.0f);
	}
	private Material create_material() {
		Shader shader = Shader.Find("Hidden/Internal-Colored");
		Material material = new Material(shader);
		// HideAndDontSave keeps the material out of the hierarchy and out of scene saves, and
		// Unity does not unload it on its own.
		material.hideFlags		= HideFlags.HideAndDontSave;
		material.SetInt("_ZTest", 0);
		material.renderQueue	= 4000;     // draw after everything else
		return material;
	}
	public Torus_Mesh get_torus_mesh() {
		return _torus_mesh;
	}
	public Transform get_transform() {
		return _transform;
	}
	public GameObject get_game_object() {
		return _game_object;
	}
	public void set_visible(bool visible) {
		_mesh_renderer.enabled = visible;
	}
}
