/*
 * Moves the viewer between panoramic viewpoints: it swaps stereo cubemaps on two sphere materials
 * and plays each viewpoint's voiceover and background music. Viewpoint numbers are 1-based, so
 * viewpoints[0] is viewpoint 1. A transition switches the viewpoint objects at once and asks
 * ResourceController to load the cubemaps. Only in the load callback does it cross-fade the skybox
 * and start the audio. Clips also arrive through callbacks, so they are applied to whichever
 * viewpoint is current when each load finishes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(AudioSource))]
public class ViewpointController : MonoBehaviour 
{   
	public delegate void ViewpointActivated(int viewpointIndex);

    /// <summary>
    /// Awake keeps the first instance and destroys the whole GameObject of any later one.
    /// </summary>
    private static ViewpointController _instance;

    public static ViewpointController Instance { get { return _instance; } }
	
	public Material leftSphereMaterial;
	public Material rightSphereMaterial;
	public Viewpoint[] viewpoints;
	private AudioSource voiceoverAudioSource;
	private AudioSource backgroundAudioSource;
	private int currentViewpointIndex = 1;
	public int initialViewpoint = 1;
	public float backgroundAudioVolume = 0.2f;
	public Material viewpointTargetActivatedMaterial;
	private ViewpointTarget[] viewpointTargets;
	private ResourceController resourceController;
	private Coroutine fadingCoroutine;
	private Coroutine backgroundFadeCoroutine;
	public AudioClip transition_sound;
	private AudioSource _one_shot_audio;

	public event ViewpointActivated OnViewpointActivated;

	void Awake() {
		if(_instance != null && _instance != this) {
            Destroy(this.gameObject);
        } else {
            _instance = this;
        }
	}
		
	void Start()
	{
		_one_shot_audio = gameObject.AddComponent<AudioSource>();
		resourceController = ResourceController.Instance;

		// Relies on component order: the first AudioSource carries the voiceover and the second
		// carries the background music.
		AudioSource[] audioSources = GetComponents<AudioSource>();
		voiceoverAudioSource = audioSources[0];
		backgroundAudioSource = audioSources[1];

		AudioManager.stopVoiceoversDelegate += PauseVoiceover;

		SetBlendValue(0.0f);	

		if(viewpoints.Length > 0)
		{	
			// The viewpoints are switched on only while searching, because FindObjectsOfType skips
			// inactive objects. Afterwards all of them are hidden until the current one is
			// activated.
			ActivateAllViewpoints();
			viewpointTargets = FindObjectsOfType<ViewpointTarget>();
			DeactivateAllViewpoints();

			if(initialViewpoint > 0 && initialViewpoint <= viewpoints.Length)
			{
				currentViewpointIndex = initialViewpoint;
			}

            resourceController.load_viewpoint_async(currentViewpointIndex, initial_viewpoint_load_complete);
		}
	}

	void OnDestroy()
	{
		AudioManager.stopVoiceoversDelegate -= PauseVoiceover;
	}

	void initial_viewpoint_load_complete(Cubemap left, Cubemap right) {
		// A missing right-eye cubemap means a mono panorama, so the left cubemap is shown to both
		// eyes. The first image goes straight into _Tex0 with no fade.
		if(right == null) {
			right = left;
		}

		SetFirstSkyboxes(left, right);

		ActivateCurrentViewpoint();

		HandleCurrentVoiceover();

		start_new_background_music();
	}

	void fade_in_background_music() {
		// The running fade is stopped first so a fade-in and a fade-out never adjust the volume at
		// the same time.
		if(backgroundFadeCoroutine != null) StopCoroutine(backgroundFadeCoroutine);
		backgroundFadeCoroutine = StartCoroutine(FadeInBackgroundMusic());
	}

	void fade_out_background_music() {
		if(backgroundFadeCoroutine != null) StopCoroutine(backgroundFadeCoroutine);
		backgroundFadeCoroutine = StartCoroutine(FadeOutBackgroundMusic());
	}

	void start_new_background_music() {
		string backgroundAudioName = CurrentViewpoint().GetBackgroundAudioName();
		if(backgroundAudioName == string.Empty)
		{
			fade_out_background_music();
		}
		else
		{
			resourceController.load_audio_clip_async("Audio/Background/" + backgroundAudioName, back_ground_audio_loaded);
		}
	}

	public int getCurrentViewpointIndex() {
		return currentViewpointIndex;
	}

	public void TransitionToViewpoint(int newViewpointIndex)
	{
        // The old viewpoint is hidden and the new one is shown right away, which raises
        // OnViewpointActivated. The panorama changes only when the load callback runs. Numbers
        // outside 1..viewpoints.Length do nothing.
        if(newViewpointIndex > 0 && newViewpointIndex <= viewpoints.Length)
		{
            DeactivateCurrentViewpoint();

            currentViewpointIndex = newViewpointIndex;

            ActivateCurrentViewpoint();

			resourceController.load_viewpoint_async(currentViewpointIndex, transition_viewpoint_load_complete);
		}
	}

	void transition_viewpoint_load_complete(Cubemap left, Cubemap right) {
		if(right == null) {
			right = left;
		}

		// The new cubemaps go into _Tex1, and FadeSkyboxes blends from _Tex0 toward them after
		// stopping any fade that is still running.
		SetSecondSkyboxes(left, right);

		FindObjectOfType<AudioManager>().StopVoiceovers();

		if(fadingCoroutine != null) StopCoroutine(fadingCoroutine);

		_one_shot_audio.clip = transition_sound;
		_one_shot_audio.Play();

		fadingCoroutine = StartCoroutine(FadeSkyboxes());

		HandleCurrentVoiceover();

		start_new_background_music();
	}

	public void set_unplayed_voice(int newViewpointIndex) {
        int index = newViewpointIndex - 1;
        if (index < 0) {
            return;
        }
        if (index >= viewpoints.Length) {
            return;
        }

        // Clearing the play-once flag lets HandleCurrentVoiceover play that voiceover again even
        // after it has already played.
        viewpoints[index].playVoiceoverOnce = false;
	}

	public bool IsVoiceoverPlaying()
	{
		return voiceoverAudioSource.isPlaying;
	}

	public void TogglePlayPauseVoiceover()
	{
		if(voiceoverAudioSource.isPlaying)
		{
			PauseVoiceover();
		}
		else
		{
			PlayVoiceover();
		}
	}

	private void HandleCurrentVoiceover()
	{
		// The voiceover is skipped only when the viewpoint is marked play-once and its count
		// already shows a play.
		if(CurrentViewpoint().playVoiceoverOnce && CurrentViewpoint().GetVoiceoverPlayCount() > 0)
			return;

		PlayVoiceover();
	}

	public void PauseVoiceover()
	{
		voiceoverAudioSource.Pause();
    }

	public void PlayVoiceover()
	{
		string voicoverName = CurrentViewpoint().GetVoiceoverName();
		if(voicoverName != string.Empty)
		{
			Debug.Log(voicoverName);
			resourceController.load_audio_clip_async("Audio/Voiceover/" + voicoverName, voice_over_loaded);
		}
	}

	public void voice_over_loaded(AudioClip audio_clip)
	{
		// A new clip replaces the old one, starts after voiceoverDelay and counts as a play. The
		// same clip, if it is not playing, restarts with no delay and is not counted.
		if(voiceoverAudioSource.clip != audio_clip)
		{
			FindObjectOfType<AudioManager>().StopVoiceovers();
			voiceoverAudioSource.clip = audio_clip;
			voiceoverAudioSource.PlayDelayed(CurrentViewpoint().voiceoverDelay);
			CurrentViewpoint().IncrementVoiceoverPlayCount();
		}
		else if(!voiceoverAudioSource.isPlaying)
		{
			FindObjectOfType<AudioManager>().StopVoiceovers();
			voiceoverAudioSource.Play();
		}
	}

	void back_ground_audio_loaded(AudioClip audio_clip)	{
		// The same music keeps playing across viewpoints; other music starts silent.
		if(backgroundAudioSource.clip != audio_clip || !backgroundAudioSource.isPlaying)
		{
			backgroundAudioSource.clip = audio_clip;
			backgroundAudioSource.volume = 0f;
			backgroundAudioSource.Play();
		}
		fade_in_background_music();
	}

	/// <summary>
	/// Raises the volume from where it is to backgroundAudioVolume; from silence it takes a second.
	/// </summary>
	IEnumerator FadeInBackgroundMusic()
	{
		float fadeInTime = 0;
		float startVolume = backgroundAudioSource.volume;
		// Lerp's t is the elapsed time in seconds, so the ramp ends one second after it starts. If
		// the volume already meets backgroundAudioVolume, the loop never runs.
		while(backgroundAudioSource.volume < backgroundAudioVolume)
		{
			fadeInTime += Time.deltaTime;
			backgroundAudioSource.volume = Mathf.Lerp(startVolume, backgroundAudioVolume, fadeInTime);
			yield return null;
		}
	}

	IEnumerator FadeOutBackgroundMusic()
	{
		float fadeOutTime = 0;
		while(backgroundAudioSource.volume > 0)
		{
			fadeOutTime += Time.deltaTime;
			// The ramp always starts from backgroundAudioVolume, not from the current volume, and
			// the source is stopped once the volume reaches 0.
			backgroundAudioSource.volume = Mathf.Lerp(backgroundAudioVolume, 0f, fadeOutTime);
			yield return null;
		}
		backgroundAudioSource.Stop();
	}

	protected void SetFirstSkyboxes(Cubemap leftEye, Cubemap rightEye)
	{
		leftSphereMaterial.SetTexture("_Tex0", leftEye);
		rightSphereMaterial.SetTexture("_Tex0", rightEye);
	}

	protected void SetSecondSkyboxes(Cubemap leftEye, Cubemap rightEye)
	{
		leftSphereMaterial.SetTexture("_Tex1", leftEye);
		rightSphereMaterial.SetTexture("_Tex1", rightEye);
	}

	protected void SetBlendValue(float newBlendValue)
	{
		leftSphereMaterial.SetFloat("_Blend", newBlendValue);
		rightSphereMaterial.SetFloat("_Blend", newBlendValue);
	}

	protected void DeactivateCurrentViewpoint()
	{
		CurrentViewpoint().gameObject.SetActive(false);
	}

	protected void ActivateCurrentViewpoint()
	{
		CurrentViewpoint().gameObject.SetActive(true);
		CurrentViewpoint().SetHasBeenActivated(true);

		OnViewpointActivated(currentViewpointIndex);

		// Every target that points at the newly active viewpoint gets
		// viewpointTargetActivatedMaterial.
		for(int targetIndex = 0; targetIndex < viewpointTargets.Length; targetIndex++)
		{
			if(viewpointTargets[targetIndex].targetViewpointIndex == currentViewpointIndex)
			{
				Renderer renderer = viewpointTargets[targetIndex].GetComponent<Renderer>();
				if(renderer != null )
				{
					renderer.material = viewpointTargetActivatedMaterial;
				}
			}
		}
	}

	IEnumerator FadeSkyboxes()
	{

		float percentComplete = 0.0f;
		float transitionSpeed = 1.0f;

		SetBlendValue(0);

		while(percentComplete < 1.0f)
		{
			// With transitionSpeed at 1 the blend takes about one second, which is 60 frames at 60
			// fps. Lerp clamps the final overshoot to 1.
			percentComplete += transitionSpeed * Time.deltaTime;
			float newBlendValue = Mathf.Lerp(0f, 1f, percentComplete);
			SetBlendValue(newBlendValue);

			yield return null;
		}

		// The new cubemaps are moved into _Tex0 and the blend is reset, so the next transition
		// again fades from _Tex0 to _Tex1.
		SetFirstSkyboxes(leftSphereMaterial.GetTexture("_Tex1") as Cubemap, rightSphereMaterial.GetTexture("_Tex1") as Cubemap);

		SetBlendValue(0.0f);

		SetSecondSkyboxes(null, null);
	}

    protected void ActivateAllViewpoints () 
	{
        SetViewpointsEnabled(true);
	}

	private void DeactivateAllViewpoints()
	{
        SetViewpointsEnabled(false);
	}

	public void ActivateViewpoint(int viewpointIndex)
	{
		// Shows one viewpoint by its 1-based number without changing currentViewpointIndex.
		if(viewpoints.Length > 0 && viewpointIndex <= viewpoints.Length)
		{			
			DeactivateAllViewpoints ();
			
			viewpoints[viewpointIndex - 1].gameObject.SetActive(true);
			SetBlendValue(0.0f);
		}
	}

	public void HandleInteractiveTarget(InteractiveTarget interactiveTarget)
	{
		AudioClip interactiveTargetVoiceover = interactiveTarget.GetVoiceover();
		// A target's clip plays at once, with no delay, no play count and no AudioManager stop. A
		// null clip leaves the voiceover alone.
		if(interactiveTargetVoiceover != null)
		{
			if(voiceoverAudioSource.clip != interactiveTargetVoiceover)
			{
				voiceoverAudioSource.clip = interactiveTargetVoiceover;
				voiceoverAudioSource.Play();
			}
			else if(!voiceoverAudioSource.isPlaying)
			{
				voiceoverAudioSource.Play();
			}
		}
	}

    private void SetViewpointsEnabled(bool isEnabled) 
	{
        for(int viewpointIndex = 0; viewpointIndex < viewpoints.Length; viewpointIndex++)
		{
			viewpoints[viewpointIndex].gameObject.SetActive( isEnabled );
		}
    }

	protected  Viewpoint CurrentViewpoint()
	{
		return viewpoints[currentViewpointIndex - 1];
	}	
}
