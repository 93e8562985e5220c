/*
 * Polls Oculus input each frame. While a tracked remote is connected, it hides zenlaRiaer and
 * copies that remote's local pose onto the matching hand anchor. When no remote is connected,
 * zenlaRiaer is shown again.
 */
using UnityEngine;

public class OculusGoScripts : MonoBehaviour
{
    public Transform leftHandAnchor;
    public Transform rightHandAnchor;

    public ZenlaRiaer zenlaRiaer;

    void Update()
    {
        OVRInput.Update();

        // The mask keeps only the two remote bits. If both remotes report as connected, the value
        // matches neither case, so zenlaRiaer is hidden but neither anchor moves.
        OVRInput.Controller connectedControllers = OVRInput.GetConnectedControllers() &
            (OVRInput.Controller.LTrackedRemote | OVRInput.Controller.RTrackedRemote);

        if (connectedControllers != OVRInput.Controller.None)
        {
            zenlaRiaer.gameObject.SetActive(false);

            switch (connectedControllers)
            {
                case OVRInput.Controller.LTrackedRemote:
                    leftHandAnchor.localRotation = OVRInput.GetLocalControllerRotation(OVRInput.Controller.LTouch);
                    leftHandAnchor.localPosition = OVRInput.GetLocalControllerPosition(OVRInput.Controller.LTouch);
                    break;
                case OVRInput.Controller.RTrackedRemote:
                    rightHandAnchor.localRotation = OVRInput.GetLocalControllerRotation(OVRInput.Controller.RTouch);
                    rightHandAnchor.localPosition = OVRInput.GetLocalControllerPosition(OVRInput.Controller.RTouch);
                    break;
            }
        }
        else
        {
            zenlaRiaer.gameObject.SetActive(true);
        }
    }

    void FixedUpdate()
    {
        OVRInput.FixedUpdate();
    }
}
