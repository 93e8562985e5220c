/*
 * A popup that show_popup fills with title, message and button text and then fades in, driven by a
 * Timer built with 0.3 and advanced in Update. Pressing its button calls reset on the
 * Activate_UI_Mono that opened it and hides the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class Popup_UI_Mono : MonoBehaviour
{
    public Text title;
    public Text msg_text;
    public Text button_text;
    public Button button;

    private Timer _fade_timer;
    private GameObject _game_object;
    private CanvasGroup _canvas_group;

    private Activate_UI_Mono _activate_ui_mono;

	void Start ()
    {
        _fade_timer = new Timer(0.3f);
        _fade_timer.update_delegate = timer_update;
        button.onClick.AddListener(button_click);

        _game_object = gameObject;
        _canvas_group = _game_object.GetComponent<CanvasGroup>();
        // show_popup relies on Start having run, because it uses the timer and canvas group set up
        // here.
        _game_object.SetActive(false);
    }

    private void timer_update (float interpolation)
    {
        // Cubing gives a slow start to the fade: an interpolation of 0.5 gives an alpha of 0.125.
        _canvas_group.alpha = interpolation * interpolation * interpolation;
    }

    public void show_popup (Activate_UI_Mono activate_ui_mono, string title_string, string message_string, string button_string)
    {
        _activate_ui_mono = activate_ui_mono;

        title.text = title_string;
        msg_text.text = message_string;
        button_text.text = button_string;

        _canvas_group.alpha = 0;
        _game_object.SetActive(true);
        _fade_timer.start();
    }

    private void button_click ()
    {
        _activate_ui_mono.reset();
        _game_object.SetActive(false);
    }
	
	// Update is called once per frame
	void Update ()
    {
        _fade_timer.update();

    }
}
