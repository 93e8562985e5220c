// Stand-in for the Google VR SDK's gaze pointer (GvrReticlePointer with its input module) and
// GvrVRHelpers: the headset's rotation is set by the host, which applies it to the main camera.
using UnityEngine;
using UnityEngine.EventSystems;

public static class GvrVRHelpers
{
    public static Quaternion headRotation = Quaternion.identity;

    public static Quaternion GetHeadRotation() => headRotation;
}

public abstract class GvrReticlePointer : MonoBehaviour
{
    GameObject target;

    public float ReticleDistanceInMeters { get; private set; }

    public abstract float MaxPointerDistance { get; }

    protected virtual void Start() { }

    // Casts the gaze from the main camera; a change of object sends exit and enter, and a headset
    // tap clicks the object under the gaze.
    public virtual void Update()
    {
        Transform head = Camera.main.transform;
        bool hit = Physics.Raycast(new Ray(head.position, head.forward), out RaycastHit hitInfo, MaxPointerDistance);
        GameObject gazed = hit ? hitInfo.collider.gameObject : null;
        ReticleDistanceInMeters = hit ? hitInfo.distance : MaxPointerDistance;
        PointerEventData data = new PointerEventData(EventSystem.current);
        if (gazed != target)
        {
            if (target != null)
            {
                OnPointerExit(target);
                ExecuteEvents.Execute(target, data, ExecuteEvents.pointerExitHandler);
            }
            target = gazed;
            if (target != null)
            {
                OnPointerEnter(new RaycastResult { gameObject = target }, target.GetComponent<IEventSystemHandler>() != null);
                ExecuteEvents.Execute(target, data, ExecuteEvents.pointerEnterHandler);
            }
        }
        if (Input.GetMouseButtonDown(0))
        {
            if (target != null)
                ExecuteEvents.Execute(target, data, ExecuteEvents.pointerClickHandler);
            OnPointerClickUp();
        }
    }

    public virtual void OnPointerEnter(RaycastResult raycastResult, bool isInteractive) { }

    public virtual void OnPointerExit(GameObject previousObject) { }

    public virtual void OnPointerClickUp() { }
}
