/*
 * Shows a clickable picture that zooms a copy of itself toward the viewer and plays a voiceover.
 * Start loads the texture through ResourceController. When it arrives, the texture goes on this
 * renderer, the zoom image shares the same material, and clicks on the zoom image's OnClickScript
 * go to the same handler. Each permitted click toggles between show and hide coroutines, stopping
 * whichever one is running. Each instance subscribes to the static stop delegate, so starting a
 * new voiceover silences the others.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent (typeof (AudioSource))]
public class ImageTarget : MonoBehaviour, IPointerClickHandler {
    public Transform zoomImage;
    protected Coroutine zoomCoroutine;
    protected bool isShowing;

    protected AudioSource audioSource;
    public string voiceoverName;
    public string zoomImageName;

    protected ResourceController resourceController;

    /// <summary>
    /// These z values are in zoomImage's local space: 14 is the near end of the zoom and 100 the
    /// far end.
    /// </summary>
    protected float zPosClose = 14f;
    protected float zPosFar = 100f;

    void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        AudioManager.stopVoiceoversDelegate += StopVoiceover;
        resourceController = ResourceController.Instance;
    }

    void OnDestroy()
    {
        // Unsubscribing keeps the static delegate from calling into a destroyed instance.
        AudioManager.stopVoiceoversDelegate -= StopVoiceover;
    }

    void Start()
    {
        resourceController.load_texture_async("Textures/" + zoomImageName, texture_loaded);
    }

    void texture_loaded(Texture2D texture_2d)
    {
        GetComponent<Renderer>().material.SetTexture("_MainTex", texture_2d);
        // Reading .material above makes a per-instance material, and sharedMaterial now returns
        // it, so the zoom image shows the same texture.
        zoomImage.GetComponent<Renderer>().sharedMaterial = GetComponent<Renderer>().sharedMaterial;

        zoomImage.GetComponentInChildren<OnClickScript>().onClick += OnPointerClick;
    }

    public void OnPointerClick (PointerEventData eventData) {
        // Target_Indicator decides whether this target may be clicked now; a refused click does
        // nothing.
        if (!Target_Indicator.singleton.can_click(transform))
            return;

        ToggleZoomImage ();
    }

    public void ToggleZoomImage()
    {
        if (isShowing) 
        {
            HideImage();
        } 
        else 
        {
            ShowImage();
        }
    }

    public void ShowImage()
    {
        if (zoomCoroutine != null)
        {
            StopCoroutine(zoomCoroutine);
        }
        PlayVoiceover();
        isShowing = true;
        zoomCoroutine = StartCoroutine(DoShowImage());
    }

    public void HideImage()
    {
        if (zoomCoroutine != null)
        {
            StopCoroutine(zoomCoroutine);
        }
        isShowing = false;
        zoomCoroutine = StartCoroutine(DoHideImage());
    }

    protected void PlayVoiceover()
    {
        // A voiceover already playing on this source is not restarted.
        if (voiceoverName != null && !audioSource.isPlaying)
        {
            resourceController.load_audio_clip_async("Audio/Voiceover/" + voiceoverName, voice_over_loaded);
        }
    }

    void voice_over_loaded(AudioClip audio_clip)
    {
        // Stops all subscribed voiceovers, including this one, before the new clip starts after a
        // 0.5 second delay.
        FindObjectOfType<AudioManager>().StopVoiceovers();

        audioSource.clip = audio_clip;
        audioSource.PlayDelayed(.5f);
    }

    protected void StopVoiceover()
    {
        audioSource.Stop();
    }

    protected IEnumerator DoShowImage()
    {
        zoomImage.gameObject.SetActive(true);
        float zoomTimeElapsed = 0f;

        // Elapsed seconds are the lerp factor, so the move takes about one second: at 0.5 s z is
        // 57. The clamp at 14 ends the loop, and the lerp starts from 100 whatever the current z.
        while (zoomImage.localPosition.z > zPosClose)
        {
            zoomTimeElapsed += Time.deltaTime;
            float newZ = Mathf.Lerp(zPosFar, zPosClose, zoomTimeElapsed);

            zoomImage.localPosition = new Vector3(0f, 0f, (newZ < zPosClose) ? zPosClose : newZ);

            yield return null;
        }
    }

    protected IEnumerator DoHideImage()
    {
        float zoomTimeElapsed = 0f;

        // The same one-second lerp runs outward. The image is deactivated only once z reaches 100,
        // so a hide interrupted by ShowImage leaves it active.
        while (zoomImage.localPosition.z < zPosFar)
        {
            zoomTimeElapsed += Time.deltaTime;
            float newZ = Mathf.Lerp(zPosClose, zPosFar, zoomTimeElapsed);

            zoomImage.localPosition = new Vector3(0f, 0f, (newZ > zPosFar) ? zPosFar : newZ);

            yield return null;
        }

        zoomImage.gameObject.SetActive(false);
    }
}
