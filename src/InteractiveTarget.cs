/*
 * Shows a pulsing target that, on a permitted click, passes itself to the ViewpointController and
 * then fades out, disabling its collider and renderer. Enabling restarts the pulse and shows it
 * again.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;


public class InteractiveTarget : MonoBehaviour, IPointerClickHandler {
	public AudioClip voiceover;
	private Material material;
	private Coroutine fadeMaterialCoroutine;
	
	void Awake()
	{
		material = GetComponent<Renderer>().material;
	}
	
	IEnumerator FadeMaterial()
	{
		while (true) 
		{
			float sinValue = Mathf.Sin(Time.time);
			// Halving |sin| and adding 0.25 keeps alpha between 0.25 and 0.75; at Time.time π/2 it
			// is 0.75. It is refreshed every 0.05 seconds.
			float alphaValue = (Mathf.Abs(sinValue) / 2) + 0.25f;
			Color newColor = material.color;
			
			newColor.a = alphaValue;
			
			material.color = newColor;
			
			yield return new WaitForSeconds(0.05f);
		}
	}
	
	public void OnPointerClick(PointerEventData data)
	{
		if (!Target_Indicator.singleton.can_click (transform))
			return;
		
		ViewpointController vpc = FindObjectOfType(typeof(ViewpointController)) as ViewpointController;
		vpc.HandleInteractiveTarget(this);
		
		// Stopping the pulse keeps it from overwriting alpha during the fade.
		StopCoroutine(fadeMaterialCoroutine);
		StartCoroutine(FadeOutAndHide());
	}

	public AudioClip GetVoiceover()
	{
		return voiceover;
	}

	void OnEnable() 
	{
		fadeMaterialCoroutine = StartCoroutine(FadeMaterial());
		
		GetComponent<SphereCollider>().enabled = true;
		GetComponent<MeshRenderer>().enabled = true;
	}

	void OnDisable()
	{
		StopCoroutine(fadeMaterialCoroutine);
	}
	
	IEnumerator FadeOutAndHide()
	{
		Color newColor = material.color;
		while (newColor.a > 0f)
		{
			// Each step subtracts the last frame's time, so alpha falls by about one per second
			// whatever the 0.01 s wait.
			newColor.a -= Time.deltaTime;
			material.color = newColor;
			yield return new WaitForSeconds(0.01f);
		}
		
		GetComponent<SphereCollider>().enabled = false;
		GetComponent<MeshRenderer>().enabled = false;
	}
}
