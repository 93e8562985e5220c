/*
 * Shows the tutorial text for one second and then fades it out over one more second. After that it
 * hides itself and sends the viewer to viewpoint 1 with its voiceover re-enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tutorial_Text : MonoBehaviour {
    private CanvasGroup _canvas_group = null;

    private float _wait_time = 1.0f;
    private float _fade_time = 1.0f;

    private void Start() {
        _canvas_group = GetComponent<CanvasGroup>();
    }

    private void Update() {
        if (_wait_time > 0) {
            _wait_time -= Time.deltaTime;

            return;
        }

        if (_fade_time > 0) {
            _fade_time -= Time.deltaTime;

            // Alpha is set to the remaining fade time, which works as an opacity only because
            // _fade_time starts at 1.
            _canvas_group.alpha = _fade_time;
        }

        if (_fade_time < 0) {
            gameObject.SetActive(false);

            ViewpointController viewpointController = FindObjectOfType(typeof(ViewpointController)) as ViewpointController;
            viewpointController.set_unplayed_voice(1);
            viewpointController.TransitionToViewpoint(1);
        }
    }
}
