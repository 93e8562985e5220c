/*
 * A pointer-driven button that grows slightly while pointed at. On the first click it shows
 * loadingAnim and starts loading the "main" scene asynchronously.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class LoadMainScript : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
{
    public GameObject loadingAnim;
    public GameObject[] ToEnable;
    public GameObject[] ToDestroy;
    public Camera[] cameras;

    private bool _inside;
    private bool _double_load_block;

    private float _target_scale = 0.1f;
    private float _current_scale = 0.1f;

    public void OnPointerClick(PointerEventData data)
    {
        if (_double_load_block)
            return;
        // The flag is set before anything else and is never cleared, so every later click returns
        // at once.
        _double_load_block = true;
        Tutorial_Start_Button._tutorial_enabled = false;

        loadingAnim.SetActive(true);
        SceneManager.LoadSceneAsync("main");
    }

    public void OnPointerEnter (PointerEventData data)
    {
        _target_scale = 0.13f;
    }

    public void OnPointerExit(PointerEventData data)
    {
        _target_scale = 0.1f;
    }

    // Update is called once per frame
    void Update ()
    {
        // Each frame covers a fraction deltaTime * 4 of the remaining gap. The scale eases toward
        // 0.13 while pointed at and back to 0.1 afterwards, without a fixed duration.
        _current_scale = Mathf.Lerp(_current_scale, _target_scale, Time.deltaTime * 4);
        transform.localScale = new Vector3(_current_scale, _current_scale, _current_scale);
    }
}
