/*
 * Stops every voiceover subscribed to the static stopVoiceoversDelegate, such as each
 * ImageTarget's audio source.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour {
    public delegate void StopVoiceoversDelegate();
    public static StopVoiceoversDelegate stopVoiceoversDelegate;

    public void StopVoiceovers()
    {
        Debug.Log("StopVoiceovers");
        stopVoiceoversDelegate();
    }
}
