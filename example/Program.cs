using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.XR;

// The host's part: starts the boot scene on the engine stand-in, plays frames at 60 a second and
// takes the headset's and the remote's input as typed commands.
public class Tour
{
    const float FrameTime = 1f / 60f;

    public Tour()
    {
        Engine.Reset();
        // A fresh start of the app: the scripts' static state begins anew.
        Tutorial_Start_Button._tutorial_enabled = false;
        AudioManager.stopVoiceoversDelegate = null;
        XRDevice.model = "Gear VR";
        GvrVRHelpers.headRotation = Quaternion.identity;
        // Chained assignment: both become None, so no remote is connected and no trigger is
        // pulled.
        OVRInput.connected = OVRInput.triggerPulled = OVRInput.Controller.None;
        OVRInput.leftPosition = new Vector3(-0.2f, -0.4f, 0.2f);
        OVRInput.rightPosition = new Vector3(0.2f, -0.4f, 0.2f);
        OVRManager.quitConfirmationShown = false;
        Scenes.Register();
        Engine.Load("boot");
    }

    public static void Main()
    {
        Tour tour = new Tour();
        // At 1/60 s a frame, 0.1 s rounds to 6 frames, so the boot scene's scripts have had Start
        // and some Updates before the first command is read.
        tour.Play(0.1f);
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            tour.Run(line);
    }

    public void Run(string line)
    {
        // Splits at the first space only, so "show Map Target 1" keeps "Map Target 1" whole. A
        // blank line leaves words[0] empty, which the "" case ignores.
        string[] words = line.Trim().Split(new[] { ' ' }, 2);
        string argument = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "look":
                GameObject target = Active(argument);
                // GameObject.Find limits look to active objects. The new rotation reaches the
                // camera only at the next Frame, since nothing is stepped here.
                if (target != null)
                    GvrVRHelpers.headRotation = Quaternion.LookRotation(target.transform.position - Camera.main.transform.position, Vector3.up);
                break;
            case "wait":
                // An argument that does not parse gives 0 seconds, so no frame is played.
                Play(Seconds(argument, 0f));
                break;
            case "tap":
                // Frame clears the tap after its step, so the gaze pointer sees exactly one click.
                Input.tap = true;
                Frame();
                break;
            case "remote":
                Remote(argument);
                break;
            case "point":
                Point(Active(argument));
                break;
            case "trigger":
                // The trigger is pulled on whichever remote is connected. With none connected it
                // stays None, and no press is reported.
                OVRInput.triggerPulled = OVRInput.connected;
                Frame();
                break;
            case "back":
                Input.keyDown = KeyCode.Escape;
                Frame();
                // The first frame already counts toward the hold. For "back 1": 1 frame down, then
                // round((1 - 1/60) * 60) = 59 frames, then one frame with the key released, 61 in
                // all. The default 0.1 gives 1 + 5 + 1 frames. GetKeyDown is true only in the
                // first frame, because Frame clears keyDown.
                Play(Seconds(argument, 0.1f) - FrameTime);
                Input.keyUp = KeyCode.Escape;
                Frame();
                break;
            case "type":
                InputField field = UnityEngine.Object.FindObjectOfType<InputField>();
                if (field == null)
                    Console.WriteLine("error: no input field here");
                else
                    field.text = argument;
                break;
            case "show":
                // Scenes.Named also finds inactive objects of the current scene, so show can
                // describe objects that look and point cannot reach.
                GameObject shown = Scenes.Named(argument);
                Console.WriteLine(shown == null ? "error: no object named " + argument : Describe(shown));
                break;
            case "":
                break;
            default:
                Console.WriteLine("error: unknown command " + words[0]);
                break;
        }
    }

    public void Play(float seconds)
    {
        // The count is rounded to the nearest whole frame; zero or negative times play nothing.
        for (int i = 0; i < Math.Round(seconds / FrameTime); i++)
            Frame();
    }

    void Frame()
    {
        Camera main = Camera.main;
        if (main != null)
            main.transform.localRotation = GvrVRHelpers.GetHeadRotation();
        Engine.Step(FrameTime);
        // These inputs last one frame; clearing them after the step keeps a tap, key or trigger
        // from counting twice.
        Input.tap = false;
        Input.keyDown = Input.keyUp = null;
        OVRInput.triggerPulled = OVRInput.Controller.None;
    }

    /// <summary>
    /// Uses the invariant culture, so "0.5" parses whatever the machine's locale.
    /// </summary>
    static float Seconds(string text, float otherwise) =>
        float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds) ? seconds : otherwise;

    static GameObject Active(string name)
    {
        GameObject found = GameObject.Find(name);
        if (found == null)
            Console.WriteLine("error: no active object named " + name);
        return found;
    }

    static void Remote(string hand)
    {
        switch (hand)
        {
            case "left":
                OVRInput.connected = OVRInput.Controller.LTrackedRemote;
                // A newly connected remote points where the head currently looks.
                OVRInput.leftRotation = GvrVRHelpers.headRotation;
                break;
            case "right":
                OVRInput.connected = OVRInput.Controller.RTrackedRemote;
                OVRInput.rightRotation = GvrVRHelpers.headRotation;
                break;
            case "none":
                OVRInput.connected = OVRInput.Controller.None;
                break;
            default:
                Console.WriteLine("error: remote left, right or none");
                break;
        }
    }

    static void Point(GameObject target)
    {
        if (target == null)
            return;
        // Remote sets connected to one value at a time, so the last branch serves the right
        // remote. Each remote aims from its own fixed position, set in the constructor.
        if (OVRInput.connected == OVRInput.Controller.None)
            Console.WriteLine("error: no remote connected");
        else if (OVRInput.connected == OVRInput.Controller.LTrackedRemote)
            OVRInput.leftRotation = Quaternion.LookRotation(target.transform.position - OVRInput.leftPosition, Vector3.up);
        else
            OVRInput.rightRotation = Quaternion.LookRotation(target.transform.position - OVRInput.rightPosition, Vector3.up);
    }

    // One line of what a viewer would see and hear of the object.
    static string Describe(GameObject go)
    {
        Transform t = go.transform;
        List<string> parts = new List<string> { go.name + ":", go.activeInHierarchy ? "active" : "inactive",
            "pos " + t.position, "rot " + t.eulerAngles, "scale " + t.localScale };
        Renderer renderer = go.GetComponent<Renderer>();
        // An object without a renderer has no material, and every material entry below is then
        // skipped.
        Material material = renderer?.sharedMaterial;
        if (renderer != null && !renderer.enabled)
            parts.Add("hidden");
        if (material != null)
            parts.Add("material \"" + material.name + "\"");
        // Lists each texture slot of the material, or nothing when there is no material.
        foreach (string texture in material?.GetTexturePropertyNames() ?? new string[0])
            parts.Add(texture + "=" + (material.GetTexture(texture) == null ? "none" : material.GetTexture(texture).name));
        if (material != null && material.HasProperty("_Blend"))
            parts.Add("_Blend=" + Number(material.GetFloat("_Blend")));
        if (material != null && material.HasProperty("_Color"))
            parts.Add("alpha=" + Number(material.color.a));
        // When an object has both a colour material and a CanvasGroup, two alpha entries appear,
        // the material's first.
        if (go.GetComponent<CanvasGroup>() != null)
            parts.Add("alpha=" + Number(go.GetComponent<CanvasGroup>().alpha));
        if (go.GetComponent<SpriteRenderer>()?.sprite != null)
            parts.Add("sprite=" + go.GetComponent<SpriteRenderer>().sprite.name);
        // Only an enabled line renderer is listed, by its first two points.
        if (go.GetComponent<LineRenderer>() is LineRenderer line && line.enabled)
            parts.Add("ray " + line.GetPosition(0) + " to " + line.GetPosition(1));
        if (go.GetComponent<Text>() != null)
            parts.Add("text \"" + go.GetComponent<Text>().text + "\"");
        if (go.GetComponent<InputField>() != null)
            parts.Add("text \"" + go.GetComponent<InputField>().text + "\"");
        foreach (AudioSource source in go.GetComponents<AudioSource>())
            parts.Add("audio " + (source.clip == null ? "none" : source.clip.name) + (source.isPlaying ? " playing" : " silent") + " volume " + Number(source.volume));
        return string.Join(" ", parts);
    }

    /// <summary>
    /// Two decimals with a dot: 0.5 gives "0.50".
    /// </summary>
    static string Number(float value) => value.ToString("F2", CultureInfo.InvariantCulture);
}
