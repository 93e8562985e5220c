/*
 * Fades this renderer's material from opaque to transparent over fadeDuration seconds, then
 * destroys the GameObject. Awake forces alpha to 1 and records the start time, and Update lowers
 * alpha each frame.
 */
using UnityEngine;

public class CameraFade : MonoBehaviour {
    Material fadeMaterial;

    public float fadeDuration = 3f;
    float startTime;

    void Awake()
    {
        fadeMaterial = GetComponent<Renderer>().material;

        Color mColor = fadeMaterial.color;
        mColor.a = 1;
        fadeMaterial.color = mColor;
        startTime = Time.time;
    }

    void Update()
    {
        Color mColor = fadeMaterial.color;

        if (mColor.a > 0f)
        {
            // Counts from Awake, so with fadeDuration 3 alpha is 0.5 at 1.5 seconds and 0 from 3
            // seconds on.
            mColor.a = Mathf.Lerp(1f, 0f, (Time.time - startTime) / fadeDuration);
            fadeMaterial.color = mColor;
        }
        else
        {
            // Reached on the frame after alpha reaches 0, so the object stays one frame fully
            // transparent.
            Destroy(gameObject);
        }
    }
}
