/*
 * A clickable play/pause button for a voiceover clip that shows pauseTexture while the clip plays
 * and playTexture otherwise. The clip is loaded through ResourceController on the first play and
 * kept on the AudioSource after that. Before playing, it calls AudioManager.StopVoiceovers.
 * PauseAudio is registered on AudioManager.stopVoiceoversDelegate from Awake until OnDestroy.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent(typeof(AudioSource))]
public class SpeechBubble : MonoBehaviour, IPointerClickHandler
{
    public Texture2D playTexture;
    public Texture2D pauseTexture;

    public string audioClipName;

    protected AudioSource audioSource;
    protected Material material;
    protected ResourceController resourceController;

    void Awake ()
    {
        audioSource = GetComponent<AudioSource>();
        material = GetComponent<Renderer>().material;

        AudioManager.stopVoiceoversDelegate += PauseAudio;
    }

    void Start()
    {
        resourceController = ResourceController.Instance;
    }

    void OnDestroy()
    {
        AudioManager.stopVoiceoversDelegate -= PauseAudio;
    }

    public void OnPointerClick (PointerEventData eventData)
    {
        if (!Target_Indicator.singleton.can_click(transform))
            return;

        if (audioSource.isPlaying)
        {
            PauseAudio();
        }
        else
        {
            PlayAudio();
        }
    }

    void Update()
    {
        // Catches a clip that stopped on its own, since no click or pause reports that case.
        if(!audioSource.isPlaying && material.GetTexture("_MainTex") != playTexture)
        {
            material.SetTexture("_MainTex", playTexture);
        }
    }

    private void PauseAudio ()
    {
        if (audioSource != null)
        {
            audioSource.Pause();
        }

        material.SetTexture("_MainTex", playTexture);
    }

    private void PlayAudio ()
    {
        // Once a clip is assigned, later plays skip the load and go straight to audio_loaded.
        if (audioSource.clip != null)
        {
            audio_loaded(audioSource.clip);
        }
        else
        {
            resourceController.load_audio_clip_async("Audio/Voiceover/" + audioClipName, audio_loaded);
        }
    }

    private void audio_loaded (AudioClip audio_clip)
    {
        // StopVoiceovers runs before Play and the texture change, so whatever it does to this
        // bubble is followed by starting playback.
        FindObjectOfType<AudioManager>().StopVoiceovers();

        audioSource.clip = audio_clip;
        audioSource.Play();

        material.SetTexture("_MainTex", pauseTexture);
    }
}
