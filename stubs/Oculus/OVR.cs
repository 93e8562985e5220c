// Stand-in for the Oculus device SDK (OVRInput, OVRTrackedRemote, OVRManager): the headset's remotes
// and system menu. Their state is the device's: the host sets it.
using System;
using UnityEngine;

public static class OVRInput
{
    [Flags]
    public enum Controller { None = 0, LTouch = 1, RTouch = 2, LTrackedRemote = 0x01000000, RTrackedRemote = 0x02000000 }

    public enum Button { PrimaryIndexTrigger = 0x2000 }

    public static Controller connected;
    // The remote whose trigger is pulled, for one frame.
    public static Controller triggerPulled;
    public static Quaternion leftRotation = Quaternion.identity, rightRotation = Quaternion.identity;
    public static Vector3 leftPosition, rightPosition;

    static bool Left(Controller controller) => (controller & (Controller.LTouch | Controller.LTrackedRemote)) != 0;

    public static Controller GetConnectedControllers() => connected;

    public static bool IsControllerConnected(Controller controller) => (connected & controller) != 0;

    public static Quaternion GetLocalControllerRotation(Controller controller) => Left(controller) ? leftRotation : rightRotation;

    public static Vector3 GetLocalControllerPosition(Controller controller) => Left(controller) ? leftPosition : rightPosition;

    public static bool GetDown(Button button, Controller controller) => button == Button.PrimaryIndexTrigger && (triggerPulled & controller) != 0;

    // The host sets the device's state directly, so there is nothing to poll.
    public static void Update() { }

    public static void FixedUpdate() { }
}

public class OVRTrackedRemote : MonoBehaviour
{
    public OVRInput.Controller m_controller;
}

public static class OVRManager
{
    public static bool quitConfirmationShown;

    // The system's quit confirmation.
    public static void PlatformUIConfirmQuit()
    {
        Console.WriteLine("System: confirm quit?");
        quitConfirmationShown = true;
    }
}
