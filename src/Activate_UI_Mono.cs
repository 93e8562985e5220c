/*
 * Handles the activate button: a click hides the button and shows an "Activation code invalid"
 * error popup without reading the typed code. The _activate_in_progress flag makes later clicks
 * return early until reset clears the input field, shows the button again and lowers the flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class Activate_UI_Mono : MonoBehaviour
{
    public Popup_UI_Mono popup_ui_mono;
    public Button activate_button;
    public InputField _code_input_field;
    public Spinner_Mono _spinner_mono;

    bool _activate_in_progress;

    // Use this for initialization
    void Start()
    {
        _activate_in_progress = false;

        activate_button.onClick.AddListener (activate_clicked);
    }
	
    // Update is called once per frame
    void Update ()
	{
	}

    void activate_clicked()
    {
        if (_activate_in_progress)
            return;

        _activate_in_progress = true;

        activate_button.gameObject.SetActive (false);

        // Passes this component to the popup along with the title, message and button label.
        popup_ui_mono.show_popup (this, "Error", "Activation code invalid", "OK");
    }

    public void reset()
    {
        _activate_in_progress = false;
        _code_input_field.text = string.Empty;
        activate_button.gameObject.SetActive (true);
    }

}
