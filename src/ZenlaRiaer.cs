/*
 * Clicks by gaze as a Google VR reticle pointer. Entering an interactive object starts a coroutine
 * that sends a pointer click after gazeTime seconds, and exit or click-up cancels it. The base
 * reticle mesh is hidden. A VR_Cursor under the same parent gets the reticle distance every frame
 * and is told of enter and exit. MaxPointerDistance returns raycastDistance in place of the base
 * value.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

public class ZenlaRiaer : GvrReticlePointer {

	public float gazeTime = 2f;
	public float raycastDistance = 30f;
    private Coroutine gazeClickCoroutine;
    private VR_Cursor _vr_cursor;

	protected override void Start () {
		base.Start();
        MeshRenderer mr = gameObject.GetComponent<MeshRenderer>();

        mr.enabled = false;

        _vr_cursor = new VR_Cursor();
        _vr_cursor.set_parent(gameObject.transform.parent);
    }

    public override void Update()
    {
        base.Update();

        _vr_cursor.update(ReticleDistanceInMeters);
    }

    public override float MaxPointerDistance {
		get {
			return raycastDistance;
		}
	}
		
	public override void OnPointerEnter(RaycastResult raycastResultResult, bool isInteractive) {
		base.OnPointerEnter(raycastResultResult, isInteractive);
		if (isInteractive) {
            _vr_cursor.on_enter();
            // Only the latest coroutine handle is kept, and exit or click-up stops that one.
            gazeClickCoroutine = StartCoroutine(ClickAfterDelay(raycastResultResult.gameObject));
        }
	}

    /// Called when the pointer is first rotated off an interactive object.
    /// Cancels the gaze click and resets the reticle to its default scale.
    public override void OnPointerExit(GameObject previousObject)
    {
        _vr_cursor.on_exit();

        base.OnPointerExit(previousObject);
        if (gazeClickCoroutine != null)
        {
            StopCoroutine(gazeClickCoroutine);
        }
    }

    /// <summary>
    /// Cancelling here stops a manual click from being followed by a second, gaze-timed click.
    /// </summary>
    public override void OnPointerClickUp()
    {
        if (gazeClickCoroutine != null)
        {
            StopCoroutine(gazeClickCoroutine);
        }
    }

    IEnumerator ClickAfterDelay(GameObject clickTarget) {
		float elapsedTime = 0f;
		// With gazeTime 2, the click fires on the first frame after 2 seconds of unbroken gaze.
		while (elapsedTime < gazeTime) {
			elapsedTime += Time.deltaTime;
			yield return null;
		}

        _vr_cursor.set_gaze_circle_visible (false);

        PointerEventData pointer = new PointerEventData (EventSystem.current);
        // The click goes to the GameObject hit on enter, and Execute reaches every
        // IPointerClickHandler on it.
        ExecuteEvents.Execute(clickTarget, pointer, ExecuteEvents.pointerClickHandler);
    }
}
