/*
 * Points the player at one scene transform at a time, using a sprite placed in front of the main
 * camera. The sprite is a pulsing circle when the target falls inside a central disc, or an arrow
 * pinned to the disc's rim when it lies outside or behind the view. Update recomputes the
 * placement every frame through get_target_info. In tutorial mode, can_click moves the target
 * along a fixed chain (viewpoint, map icon, map viewpoint, audio button) and swaps the callback
 * and tool text at each step.
 */
using UnityEngine;
using UnityEngine.UI;
public class Target_Indicator : MonoBehaviour {

	public delegate void Target_Clicked_Delegate();
	public Transform _target;
	/// <summary>
	/// Run by can_click when the current target is clicked; each tutorial step replaces it with the
	/// handler for the next step.
	/// </summary>
	private Target_Clicked_Delegate _target_clicked_delegate;
	public Sprite arrow_sprite;
	public Sprite circle_sprite;

	private Transform _canvas_parent;

	public Transform _map_icon_transform;
	public Transform _map_viewpoint_transform;
	public Transform _viewpoint_transform;
	public Transform _audio_button_transform;

	public GameObject _map_icon_tool_text;
	public GameObject _viewpoint_tool_text;
	public GameObject _map_viewpoint_tool_text;
	public GameObject _audio_button_tool_text;
	public GameObject _tutorial_complete_text;

	Camera _hover_camera;

	public static Target_Indicator singleton;

	private GameObject _game_object;
	private SpriteRenderer _sprite_renderer;

	private class Target_GUI_Info {
		public enum Target_Type {
			INSIDE,
			OUTSIDE
		}
		public Target_Type target_type;
		public Vector3 position;
		public Quaternion rotation;
	}
	/// <summary>
	/// Projects the target onto a plane 7 units ahead of the main camera and classifies it against
	/// a disc of radius 2.5 around the plane's center. Example: a hit 4 units off center becomes
	/// OUTSIDE and is pulled back to 2.5 units in the same direction.
	/// </summary>
	private Target_GUI_Info get_target_info() {
		Vector3 eye_position = Camera.main.transform.position;
		Vector3 target_position = _target.transform.position;

		Vector3 eye_to_target = target_position - eye_position;
		eye_to_target.Normalize();
		Ray ray = new Ray(eye_position, eye_to_target);

		Vector3 on_screen_position = eye_position + Camera.main.transform.forward * 7;
		Plane plane_on_screen = new Plane(Camera.main.transform.forward, on_screen_position);
		float screen_center_radius = 2.5f;
		float enter = 0;

		Vector3 screen_position;
		// Raycast fails when the target lies beside or behind the camera; the target is then
		// projected onto the plane and placed 2.75 units out, so the check below always marks it
		// OUTSIDE.
		if(!plane_on_screen.Raycast(ray, out enter)) {
			Vector3 closest_point = plane_on_screen.ClosestPointOnPlane(target_position);
			Vector3 delta = closest_point - on_screen_position;
			screen_position = on_screen_position + delta.normalized * screen_center_radius * 1.1f;
		}
		else {
			screen_position = ray.origin + ray.direction * enter;
		}
		Target_GUI_Info target_gui_info = new Target_GUI_Info();
		target_gui_info.target_type = Target_GUI_Info.Target_Type.INSIDE;
		target_gui_info.position = screen_position;
		target_gui_info.rotation = Camera.main.transform.localRotation;

		// The indicator object has no parent, so its local rotation and position are world values.
		_game_object.transform.localRotation = target_gui_info.rotation;

		Vector3 center_to_on_screen = screen_position - on_screen_position;

		if(center_to_on_screen.magnitude > screen_center_radius) {
			center_to_on_screen.Normalize();
			target_gui_info.target_type = Target_GUI_Info.Target_Type.OUTSIDE;
			target_gui_info.position = on_screen_position + center_to_on_screen * screen_center_radius;

			// Faces the sprite along the camera's view and points its up axis back toward the disc
			// center.
			_game_object.transform.LookAt(_game_object.transform.position - Camera.main.transform.forward, -center_to_on_screen);
		}

		return target_gui_info;
	}
	void Awake() {
		singleton = this;
	}
	public class Line_Intersection_Info {
		public bool intersection;
		public Vector2 position;
		public float distance_to_intersection;
	}
	/// <summary>
	/// The indicator object must exist before init_tutorial runs, because init_tutorial sets its
	/// layer.
	/// </summary>
	void Start() {
		_game_object = new GameObject("Target Indicator");
		_sprite_renderer = _game_object.AddComponent<SpriteRenderer>();
		float scale = 0.5f;
		_game_object.transform.localScale = new Vector3(scale, scale, scale);

		_canvas_parent = transform;

		if(Tutorial_Start_Button._tutorial_enabled) {
			init_tutorial();
		}
	}
	private void init_tutorial() {
		if(_viewpoint_tool_text == null) {
			return;
		}

		// A second camera draws only this layer, above lower-depth cameras and clearing only
		// depth, so the indicator shows over the scene.
		int icon_layer = 12;	//MapIcon
		_game_object.layer = icon_layer;
		int mask = 1 << icon_layer;
		GameObject game_object = new GameObject();
		_hover_camera = game_object.AddComponent<Camera>();
		_hover_camera.clearFlags = CameraClearFlags.Depth;
		_hover_camera.depth = 22;
		_hover_camera.cullingMask = mask;

		int ui_layer = 5;
		int layer = 1 << ui_layer;
		GameObject camera_object = new GameObject();
		Camera camera = camera_object.AddComponent<Camera>();
		camera.clearFlags = CameraClearFlags.Depth;
		camera.depth = 15;
		camera.cullingMask = layer;
		_target = _viewpoint_transform;


		_viewpoint_tool_text.SetActive(true);
		
		// The first handler is a lambda, and the later steps are named methods. Each one sets the
		// next target, toggles its tool text and installs the next handler.
		_target_clicked_delegate = () => {
			_target = _map_icon_transform;
			_map_icon_tool_text.SetActive(true);
			_viewpoint_tool_text.SetActive(false);
			_target_clicked_delegate = map_icon_clicked_delegate;
		};
	}
	private void map_icon_clicked_delegate() {
		_target = _map_viewpoint_transform;
		_map_icon_tool_text.SetActive(false);
		_map_viewpoint_tool_text.SetActive(true);
		_target_clicked_delegate = map_viewpoint_clicked_delegate;
	}
	private void map_viewpoint_clicked_delegate() {
		_map_viewpoint_tool_text.SetActive(false);
		_audio_button_tool_text.SetActive(true);
		_target = _audio_button_transform;
		_target_clicked_delegate = audio_button_clicked_delegate;

	}
	/// <summary>
	/// Final step: hides the indicator and leaves no target, so from then on can_click accepts
	/// every transform.
	/// </summary>
	private void audio_button_clicked_delegate() {
		_audio_button_tool_text.SetActive(false);
		_game_object.SetActive(false);
		_target = null;
		_tutorial_complete_text.SetActive(true);	
	}
	// Update is called once per frame
	void Update () {
		// Only the camera's yaw is copied, so the canvas turns with the player but stays upright.
		_canvas_parent.transform.localRotation = Quaternion.Euler(0, Camera.main.transform.localEulerAngles.y, 0);
		update_indicator_position();
	}

	public void set_target(Transform target) {
		_target = target;
	}

	private void update_indicator_position() {
		if(_target == null)
			return;
		Target_GUI_Info info = get_target_info();
		if(info == null) {
			return;
		}
		if(info.target_type == Target_GUI_Info.Target_Type.OUTSIDE) {
			_sprite_renderer.sprite = arrow_sprite;
			float scale = 0.4f;
			_game_object.transform.localScale = new Vector3(scale, scale, scale);
		}
		else
		{
			_sprite_renderer.sprite = circle_sprite;

			float period = 0.6f;
			// PingPong runs from 0 to 0.6 and back, so dividing gives 0 to 1 over 1.2 seconds. At
			// Time.time 0.9 this is 0.3/0.6 = 0.5, giving a scale of 0.5.
			float ping_pong = Mathf.PingPong(Time.time, period) / period;
			float lerped_scale = Mathf.Lerp(0.4f,0.6f, ping_pong);
			_game_object.transform.localScale = new Vector3(lerped_scale, lerped_scale, lerped_scale);
		}
		_game_object.transform.localPosition = info.position;
	}
	/// <summary>
	/// With no target every click passes. Clicking the current target clears it and runs the step
	/// callback, and any other transform is refused.
	/// </summary>
	public bool can_click(Transform current_transform) {
		if(_target == null)
			return true;
		if(_target == current_transform) {
			// Cleared before the callback so that the callback can assign the next target without
			// it being wiped afterwards.
			_target = null;
			if(_target_clicked_delegate != null) {
				_target_clicked_delegate();
			}
			return true;
		}
		return false;
	}
}
