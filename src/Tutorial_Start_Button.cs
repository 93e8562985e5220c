/*
 * Acts as a UI button that eases its scale up while hovered. On click it sets a static tutorial
 * flag, which outlives the scene change, and loads the "main" scene.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Tutorial_Start_Button : MonoBehaviour,
                                     IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler {
    public static bool _tutorial_enabled = false;

    private bool _inside = false;

    private float _target_scale = 0.4214305f;
    private float _current_scale = 0.4214305f;

    public void OnPointerClick(PointerEventData data) {
        _tutorial_enabled = true;

        SceneManager.LoadSceneAsync("main");
    }

    public void OnPointerEnter(PointerEventData data) {
        _target_scale = 0.6f;
    }

    public void OnPointerExit(PointerEventData data) {
        _target_scale = 0.4214305f;
    }

    private void Update() {
        // Using deltaTime * 4 as the Lerp factor closes about 7% of the remaining gap per frame at
        // 60 fps, which gives an ease-out toward the target scale.
        _current_scale = Mathf.Lerp(_current_scale, _target_scale, Time.deltaTime * 4.0f);

        transform.localScale = new Vector3(_current_scale, _current_scale, _current_scale);
    }
}
