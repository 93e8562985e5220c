/*
 * Keeps a button's texture in step with voiceover playback. Update checks ViewpointController
 * every frame and swaps between the pause and play textures, and a click toggles playback when
 * Target_Indicator permits. Once ShowCloseTexture runs, textureOverride stops any further syncing.
 */
using UnityEngine;

using UnityEngine.EventSystems;

public class VoiceoverControlButton : MonoBehaviour, IPointerClickHandler
{
	public Texture2D pauseTexture;
	public Texture2D playTexture;
	public Texture2D closeTexture;

	protected bool textureOverride = false;
	protected Material material;

	protected ViewpointController viewpointController;

	void Update()
	{
		// After the close texture is shown, the syncing below never runs again.
		if (textureOverride) { return; }

		if (viewpointController.IsVoiceoverPlaying())
		{
			if (this.material.GetTexture("_MainTex") != this.pauseTexture)
			{
				this.ShowPauseTexture();
			}
		}
		else
		{
			if (this.material.GetTexture("_MainTex") != this.playTexture)
			{
				this.ShowPlayTexture();
			}
		}
	}

	void Awake()
	{
		// Renderer.material gives this renderer its own material instance, so texture swaps affect
		// only this button.
		material = GetComponent<Renderer>().material;
	}

	void Start()
	{
		// Update depends on this lookup, which Start makes before the first frame.
		viewpointController = ViewpointController.Instance;
	}

	private void ShowPauseTexture()
	{
		material.SetTexture("_MainTex", pauseTexture);
	}

	private void ShowPlayTexture()
	{
		material.SetTexture("_MainTex", playTexture);
	}

	private void ShowCloseTexture()
	{
		material.SetTexture("_MainTex", closeTexture);

		this.textureOverride = true;
	}
	
	public void OnPointerClick(PointerEventData eventData)
	{
		if (Target_Indicator.singleton.can_click(transform))
		{
			viewpointController.TogglePlayPauseVoiceover();
		}
	}
}
