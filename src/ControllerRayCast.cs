/*
 * Draws a laser from a connected tracked remote and turns index trigger presses into UI clicks.
 * Each frame it casts a ray up to 100 units from the remote's pose and ends the line at the first
 * hit whose GameObject has an IPointerClickHandler. With no such hit, the line runs the full
 * length. A trigger press on that frame sends the click directly to the hit object.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent (typeof (LineRenderer))]
public class ControllerRayCast : MonoBehaviour
{
    protected LineRenderer lineRenderer;

    void Awake()
    {
        lineRenderer = GetComponent<LineRenderer>();
    }

    void Update()
    {
        Transform cameraTransform = Camera.main.transform;
        // Masks the connected controllers down to the two tracked remotes, so None means neither
        // remote is present and the line is hidden.
        OVRInput.Controller search = OVRInput.GetConnectedControllers() & (OVRInput.Controller.LTrackedRemote | OVRInput.Controller.RTrackedRemote);

        if (lineRenderer != null)
        {
            lineRenderer.enabled = (cameraTransform != null && search != OVRInput.Controller.None);
        }

        if (cameraTransform != null && search != OVRInput.Controller.None)
        {
            // If both remotes are connected, the left one is used.
            search = (search & OVRInput.Controller.LTrackedRemote) != 0 ? OVRInput.Controller.LTrackedRemote : OVRInput.Controller.RTrackedRemote;
            Quaternion orientation = OVRInput.GetLocalControllerRotation(search);
            // The local tracking-space pose is used directly as the ray origin and direction.
            Vector3 position = OVRInput.GetLocalControllerPosition(search);
            Vector3 out_pos = position;
            Vector3 out_dir = orientation * Vector3.forward;
            Ray out_ray = new Ray(out_pos, out_dir);
            float max_dist = 100f;

            Vector3 endPoint = out_pos + (out_dir * max_dist);
            RaycastHit raycastHit;
            if (Physics.Raycast (out_ray, out raycastHit, max_dist))
            {
                GameObject hitObject = raycastHit.collider.gameObject;
                // Only components on the hit collider's own GameObject are examined, not those on
                // its parents.
                MonoBehaviour[] monoBehaviours = raycastHit.collider.gameObject.GetComponents<MonoBehaviour>();
                foreach (MonoBehaviour monoBehaviour in monoBehaviours)
                {
                    if (monoBehaviour is IPointerClickHandler)
                    {
                        endPoint = raycastHit.point;

                        // GetDown is true only on the frame the trigger goes down, so holding it
                        // sends one click.
                        if (OVRInput.GetDown (OVRInput.Button.PrimaryIndexTrigger, search))
                        {
                            //trigger mouse click
                            PointerEventData ped = new PointerEventData(EventSystem.current);
                            // Bypasses the EventSystem raycasters, and the new PointerEventData
                            // carries no hit position.
                            ExecuteEvents.Execute<IPointerClickHandler>(monoBehaviour.gameObject, ped, ExecuteEvents.pointerClickHandler);
                        }
                        // Execute already reaches every IPointerClickHandler on that GameObject,
                        // so stopping here avoids sending the same click twice.
                        break;
                    }
                }
            }

            if (lineRenderer != null)
            {
                lineRenderer.SetPosition(0, out_pos);
                // With no qualifying hit, endPoint stays 100 units along out_dir from the remote.
                lineRenderer.SetPosition(1, endPoint);
            }
        }
    }
}
