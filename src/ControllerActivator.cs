/*
 * Shows the child ControllerRayCast object only while the remote set on the sibling
 * OVRTrackedRemote is connected, checked every frame. Awake caches both components, so a
 * ControllerRayCast must exist among the children.
 */
using UnityEngine;

[RequireComponent (typeof (OVRTrackedRemote))]
public class ControllerActivator : MonoBehaviour
{

    protected OVRTrackedRemote remote;
    protected ControllerRayCast controllerRayCast;

    void Awake()
    {
        remote = GetComponent<OVRTrackedRemote>();
        controllerRayCast = GetComponentInChildren<ControllerRayCast>();
    }

    void Update()
    {
        bool remote_connected =  OVRInput.IsControllerConnected (remote.m_controller);

        controllerRayCast.gameObject.SetActive(remote_connected);
    }
}
