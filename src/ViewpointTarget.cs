/*
 * Makes an object act as a viewpoint target. A click asks the scene's ViewpointController to move
 * to targetViewpointIndex, but only when Target_Indicator allows clicking this transform. Pointer
 * enter and exit slide the object along local x through coroutines, and each new slide stops the
 * one before it so two never fight. The resting x is captured in Start.
 */
using UnityEngine;
using System.Collections;

using UnityEngine.EventSystems;

public class ViewpointTarget : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
{
	public int targetViewpointIndex;
	
	private float zoomAmount = 10f;
	private float zoomSpeed = 20f;

	private Coroutine ZoomCoroutine;

	private float initialPosX;

	protected bool zoomOnEnter = true;

	protected ResourceController resourceController;

	void Awake()
	{
		resourceController = ResourceController.Instance;
	}

	public void Start()
	{
		initialPosX = transform.localPosition.x;
	}

	public void OnPointerClick(PointerEventData data)
	{
		if (Target_Indicator.singleton.can_click(transform))
		{
			// The controller is looked up on every click rather than cached.
			var foundObject = FindObjectOfType(typeof(ViewpointController));
			ViewpointController controller = foundObject as ViewpointController;
			controller.TransitionToViewpoint(targetViewpointIndex);
		}
		
	}

    public void OnPointerEnter(PointerEventData data)
    {
		if (zoomOnEnter)
		{
	        if(this.ZoomCoroutine != null) {
	        	this.StopCoroutine (this.ZoomCoroutine);
	        }

	        // Stopping first means a quick exit and re-entry resumes from the current x and not
	        // from either end.
	        this.ZoomCoroutine = StartCoroutine(this.ZoomIn());
	    }
    }

    public void OnPointerExit(PointerEventData data)
    {
    	if (zoomOnEnter)
		{
	        if(this.ZoomCoroutine != null) {
	        	this.StopCoroutine (this.ZoomCoroutine);
	        }

	        this.ZoomCoroutine = StartCoroutine(this.ZoomOut());
	    }
    }

    public IEnumerator ZoomIn()
    {
        while(transform.localPosition.x > (initialPosX - zoomAmount))
        {
            // Each step also forces local y and z to 0. At 20 units/s the 10-unit slide takes
            // about 0.5 s.
            transform.localPosition = new Vector3(transform.localPosition.x - (Time.deltaTime * zoomSpeed), 0f, 0f);
            yield return null;
        }
        // The loop can overshoot by one step, so x is snapped to the exact end position.
        transform.localPosition = new Vector3(initialPosX - zoomAmount, 0f, 0f);
    }
    public IEnumerator ZoomOut()
    {
        while(transform.localPosition.x < initialPosX)
        {
            transform.localPosition = new Vector3(transform.localPosition.x + (Time.deltaTime * zoomSpeed), 0f, 0f);
            yield return null;
        }
        transform.localPosition = new Vector3(initialPosX, 0f, 0f);
    }
}
