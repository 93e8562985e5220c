/*
 * Plays a prompt sound once the ViewpointController's first AudioSource stops, after a promptTime
 * delay, then destroys this object when the prompt ends. Update waits for that voiceover to be
 * silent, starts the timer once per enable, and removes the object after the prompt has played.
 */
using UnityEngine;
using System.Collections;

public class InitialPrompt : MonoBehaviour
{
	private AudioSource voiceoverAudioSource;
	private AudioSource promptAudioSource;
	private bool audioStarted;
	public float promptTime = 10f;
	private bool canPlayPrompt = true;
	private Coroutine runningCoroutine;
	
	void Start ()
	{
		// This needs a GameObject named ViewpointController with an AudioSource, plus one on this
		// object; index 0 is used from each.
		GameObject vpcGameObject = GameObject.Find ("ViewpointController");
		AudioSource[] audioSources = vpcGameObject.GetComponents<AudioSource>();
		voiceoverAudioSource = audioSources[0];
		promptAudioSource = GetComponents<AudioSource>()[0];
	}

	void OnEnable()
	{
		audioStarted = false;
		// Re-enabling rearms the prompt so the timer can run again.
		canPlayPrompt = true;
	}

	void OnDisable()
	{
		if (promptAudioSource.isPlaying)
		{
			promptAudioSource.Stop();
		}
	}

	void Update()
	{
		if (!voiceoverAudioSource.isPlaying)
		{
			if(canPlayPrompt)
			{
				canPlayPrompt = false;
				coroutineTimer();
			}
			else if(audioStarted && !promptAudioSource.isPlaying)
			{
				Destroy(gameObject);
			}
		}		
	}
	
	public void coroutineTimer()
	{
		if(runningCoroutine != null)
		{
			StopCoroutine(runningCoroutine);
		}
		runningCoroutine = StartCoroutine(startPromptTimer());
	}

	private IEnumerator startPromptTimer()
	{
		float elapsedTime = 0f;
		// The timer does not check the voiceover, so with the default 10 the prompt plays about 10
		// s after the voiceover first stopped, even if it has resumed.
		while (elapsedTime < promptTime)
		{
			elapsedTime += Time.deltaTime;
			yield return null;
		}
		audioStarted = true;
		promptAudioSource.Play();
	}
}
