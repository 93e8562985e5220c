/*
 * Builds the boot, lobby and main scenes in code when the engine loads one by name. Register hands
 * each builder to Engine.scenes. Build prints the load, empties the name table and runs the
 * builder. Every object passes through Make, which parents it, places it and records it by name,
 * so Named can still return an object of the current scene after it has been deactivated. The
 * small builders stack: Shown adds a renderer with a material of its own, Clickable adds a sphere
 * collider on top, and the rest compose these into the pieces the scene scripts are wired to.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// Builds the boot, lobby and main scenes in code, as their scene files would. The camera stands
// at the origin; every clickable object has a sphere collider and its own line of sight.
public static class Scenes
{
    /// <summary>
    /// Maps each name to an object of the scene being built or shown. When two objects share a
    /// name, the later one wins. Build empties the table, so names from the previous scene no
    /// longer resolve.
    /// </summary>
    static readonly Dictionary<string, GameObject> named = new Dictionary<string, GameObject>();

    public static void Register()
    {
        // The lambdas run inside Engine.Load, after the old scene's objects are gone and with its
        // building flag set. Nothing wakes until the builder returns.
        Engine.scenes["boot"] = () => Build("boot", BootScene);
        Engine.scenes["lobby"] = () => Build("lobby", LobbyScene);
        Engine.scenes["main"] = () => Build("main", MainScene);
    }

    // The active object of that name, else the scene's own object of that name, active or not.
    public static GameObject Named(string name)
    {
        GameObject found = GameObject.Find(name);
        // An active object found by GameObject.Find comes first; the table is only the fallback.
        if (found == null && named.TryGetValue(name, out GameObject built) && built != null)
            found = built;
        return found;
    }

    static void Build(string name, Action build)
    {
        Console.WriteLine("scene " + name + " loaded");
        named.Clear();
        build();
    }

    static GameObject Make(string name, Transform parent, Vector3 position)
    {
        GameObject go = new GameObject(name);
        // The parent is set before the local pose, so the position is measured from the parent. A
        // null parent makes a root object.
        go.transform.parent = parent;
        go.transform.localPosition = position;
        go.transform.localRotation = Quaternion.identity;
        named[name] = go;
        return go;
    }

    /// <summary>
    /// Each shown object gets a material of its own, named after it. Recolouring one object changes
    /// no other, and show can report the material by name.
    /// </summary>
    static Material NewMaterial(string name) => new Material(Shader.Find("Unlit/Texture")) { name = name };

    static Texture2D NewTexture(string name) => new Texture2D(64, 64) { name = name };

    static GameObject Shown(string name, Transform parent, Vector3 position)
    {
        GameObject go = Make(name, parent, position);
        go.AddComponent<MeshRenderer>().sharedMaterial = NewMaterial(name);
        return go;
    }

    static GameObject Clickable(string name, Transform parent, Vector3 position)
    {
        GameObject go = Shown(name, parent, position);
        go.AddComponent<SphereCollider>();
        return go;
    }

    // A holder at the origin turned so that its local x axis points along the yaw; the target
    // sits on that axis and slides along it.
    static GameObject Target(string name, Transform viewpoint, float yaw, int index)
    {
        GameObject holder = Make(name + " Holder", viewpoint, Vector3.zero);
        // Turning by yaw - 90 swings the local x axis to (sin yaw, 0, cos yaw), the forward
        // direction turned by yaw. The target, 20 units along that axis, sits near (17.3, 0, 10)
        // for yaw 60, near (-17.3, 0, 10) for yaw -60 and near (6.8, 0, 18.8) for yaw 20.
        holder.transform.localRotation = Quaternion.Euler(0, yaw - 90, 0);
        GameObject target = Clickable(name, holder.transform, new Vector3(20, 0, 0));
        target.AddComponent<ViewpointTarget>().targetViewpointIndex = index;
        return target;
    }

    static Text Label(string name, Transform parent, Vector3 position, string text)
    {
        Text label = Make(name, parent, position).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static void BootScene()
    {
        // The boot scene has only this root object and no camera.
        GameObject loader = Make("Loader", null, Vector3.zero);
        loader.AddComponent<ResourceController>();
        loader.AddComponent<LoadController>();
        loader.AddComponent<PermissionsCheck>();
    }

    static Transform MainCamera()
    {
        GameObject camera = Make("Main Camera", null, Vector3.zero);
        // In Unity, Camera.main finds the camera by this tag, and Tour turns that camera with the
        // head.
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        // Children of the camera turn with it: the reticle stays 2 units ahead of the view and the
        // fade half a unit ahead.
        Shown("Reticle", camera.transform, new Vector3(0, 0, 2)).AddComponent<ZenlaRiaer>();
        GameObject fade = Shown("Camera Fade", camera.transform, new Vector3(0, 0, 0.5f));
        // The fade starts as fully opaque black (alpha 1).
        fade.GetComponent<Renderer>().sharedMaterial.color = new Color(0, 0, 0, 1);
        fade.AddComponent<CameraFade>();
        return camera.transform;
    }

    static void LobbyScene()
    {
        MainCamera();
        Transform intro = Make("Intro", null, Vector3.zero).transform;
        intro.gameObject.AddComponent<Intro_Mono>();
        Clickable("Tutorial Start Button", intro, new Vector3(-4, 0, 10)).AddComponent<Tutorial_Start_Button>();

        GameObject loading = Shown("Loading", intro, new Vector3(0, 3, 10));
        loading.AddComponent<Loading>().frames = new[] { NewTexture("loading 1"), NewTexture("loading 2"), NewTexture("loading 3") };
        loading.AddComponent<OVRWaitCursor>();
        // Deactivated before the builder returns, so Engine.Load does not wake its scripts; they
        // stay asleep until it is activated.
        loading.SetActive(false);
        Clickable("Start Button", intro, new Vector3(4, 0, 10)).AddComponent<LoadMainScript>().loadingAnim = loading;

        // Activation sits below the two buttons, at (0, -4, 10). Its parts are placed relative to
        // it, so the popup ends up at (0, -7, 10) and its OK button at (0, -8, 10).
        Activate_UI_Mono form = Make("Activation", intro, new Vector3(0, -4, 10)).AddComponent<Activate_UI_Mono>();
        form.activate_button = Clickable("Activate Button", form.transform, Vector3.zero).AddComponent<Button>();
        form._code_input_field = Make("Code Field", form.transform, new Vector3(0, 1, 0)).AddComponent<InputField>();
        form._spinner_mono = Make("Spinner", form.transform, new Vector3(3, 0, 0)).AddComponent<Spinner_Mono>();
        Popup_UI_Mono popup = Make("Popup", form.transform, new Vector3(0, -3, 0)).AddComponent<Popup_UI_Mono>();
        // The CanvasGroup gives the popup an alpha, which show prints.
        popup.gameObject.AddComponent<CanvasGroup>();
        popup.title = Label("Title", popup.transform, new Vector3(0, 1, 0), "");
        popup.msg_text = Label("Message", popup.transform, new Vector3(0, 0.5f, 0), "");
        popup.button = Clickable("OK Button", popup.transform, new Vector3(0, -1, 0)).AddComponent<Button>();
        // The label is a child of the button, at its centre.
        popup.button_text = Label("OK Label", popup.button.transform, Vector3.zero, "");
        form.popup_ui_mono = popup;

        // Stands to the right of the viewer, so a look at it turns the head away from the panel.
        GearVRBackHandler back = Make("Back Handler", null, new Vector3(20, 0, 0)).AddComponent<GearVRBackHandler>();
        back.quitOnBack = true;
        back.levelToLoad = "";
    }

    static Viewpoint NewViewpoint(string name, string voiceover, bool once, string music)
    {
        Viewpoint viewpoint = Make(name, null, Vector3.zero).AddComponent<Viewpoint>();
        viewpoint.voiceoverName = voiceover;
        viewpoint.playVoiceoverOnce = once;
        viewpoint.backgroundAudioName = music;
        return viewpoint;
    }

    static void MainScene()
    {
        Transform camera = MainCamera();
        Material left = NewMaterial("Left Eye"), right = NewMaterial("Right Eye");
        // These root objects render with the same two materials handed to the controller, so any
        // change the controller makes to those materials shows through them.
        Make("Left Eye", null, Vector3.zero).AddComponent<MeshRenderer>().sharedMaterial = left;
        Make("Right Eye", null, Vector3.zero).AddComponent<MeshRenderer>().sharedMaterial = right;

        GameObject controllerObject = Make("ViewpointController", null, Vector3.zero);
        // The controller object carries two audio sources, and show lists both.
        controllerObject.AddComponent<AudioSource>();
        controllerObject.AddComponent<AudioSource>();
        ViewpointController controller = controllerObject.AddComponent<ViewpointController>();
        controllerObject.AddComponent<AudioManager>();
        controller.leftSphereMaterial = left;
        controller.rightSphereMaterial = right;
        controller.viewpointTargetActivatedMaterial = NewMaterial("Target Activated");
        // 8000 samples at 8000 Hz make a 1 second clip. By the same rule the pulse clip lasts 2 s
        // and the prompt clip 3 s.
        controller.transition_sound = AudioClip.Create("transition", 8000, 1, 8000, false);

        Viewpoint one = NewViewpoint("Viewpoint 1", "01", true, "wind");
        // Kept so the tutorial indicator can point at this first target.
        Transform toTwo = Target("Target 1-2", one.transform, 20, 2).transform;
        ImageTarget painting = Clickable("Painting", one.transform, new Vector3(-12, 0, 15)).AddComponent<ImageTarget>();
        painting.voiceoverName = "painting";
        painting.zoomImageName = "painting";
        GameObject zoomHolder = Make("Painting Zoom Holder", one.transform, Vector3.zero);
        // The holder's 40 degree turn puts the zoom image 100 units out, at about (64.3, 0, 76.6).
        // That is far from the painting at (-12, 0, 15).
        zoomHolder.transform.localRotation = Quaternion.Euler(0, 40, 0);
        painting.zoomImage = Clickable("Painting Zoom", zoomHolder.transform, new Vector3(0, 0, 100)).transform;
        painting.zoomImage.gameObject.AddComponent<OnClickScript>();

        Viewpoint two = NewViewpoint("Viewpoint 2", "02", false, "wind");
        Target("Target 2-1", two.transform, -60, 1);
        Target("Target 2-3", two.transform, 60, 3);
        SpeechBubble guide = Clickable("Guide", two.transform, new Vector3(-12, 2, 15)).AddComponent<SpeechBubble>();
        guide.audioClipName = "guide";
        guide.playTexture = NewTexture("play");
        guide.pauseTexture = NewTexture("pause");
        GameObject pulse = Clickable("Pulse", two.transform, new Vector3(-6, 4, 15));
        // Half transparent: show reports alpha=0.50.
        pulse.GetComponent<Renderer>().sharedMaterial.color = new Color(1, 1, 1, 0.5f);
        pulse.AddComponent<InteractiveTarget>().voiceover = AudioClip.Create("pulse", 16000, 1, 8000, false);

        // Viewpoint 3 has no voiceover and no background audio.
        Viewpoint three = NewViewpoint("Viewpoint 3", "", false, "");
        Target("Target 3-2", three.transform, -60, 2);
        // The targets use the indices 1 to 3 for these three viewpoints. These match the numbers
        // in the names, not the array positions 0 to 2.
        controller.viewpoints = new[] { one, two, three };

        GameObject holder = Make("Map Holder", null, Vector3.zero);
        // The map hangs 50 units above the viewer, inside the holder that the rotator turns.
        GameObject map = Shown("Map", holder.transform, new Vector3(0, 50, 15));
        MapRotator rotator = holder.AddComponent<MapRotator>();
        rotator.objectToMatchRotation = camera;
        rotator.mapMeshRenderer = map.GetComponent<MeshRenderer>();
        // The marker is a root object parked 100 units below the viewer and passed in as the
        // prefab.
        map.AddComponent<MapController>().youAreHerePrefab = Shown("You Are Here", null, new Vector3(0, -100, 0));
        Transform[] mapTargets = new Transform[3];
        for (int i = 1; i <= 3; i++)
        {
            // The targets sit at x = i * 3 - 6, that is -3, 0 and 3. They are one unit below the
            // map's centre and half a unit nearer the viewer.
            mapTargets[i - 1] = Clickable("Map Target " + i, map.transform, new Vector3(i * 3 - 6, -1, -0.5f)).transform;
            mapTargets[i - 1].gameObject.AddComponent<MapTarget>().targetViewpointIndex = i;
        }

        GameObject controls = Make("UI Controls", null, Vector3.zero);
        controls.AddComponent<UIControlsRotator>().objectToMatchRotation = camera;
        Transform mapIcon = Clickable("Map Icon", controls.transform, new Vector3(0, -4, 10)).transform;
        mapIcon.gameObject.AddComponent<MapIcon>();
        VoiceoverControlButton voiceoverButton = Clickable("Voiceover Button", controls.transform, new Vector3(0, -8, 10)).AddComponent<VoiceoverControlButton>();
        voiceoverButton.playTexture = NewTexture("play");
        voiceoverButton.pauseTexture = NewTexture("pause");
        voiceoverButton.closeTexture = NewTexture("close");

        Target_Indicator indicator = Make("Target_Indicator", null, Vector3.zero).AddComponent<Target_Indicator>();
        indicator.arrow_sprite = new Sprite { name = "arrow" };
        indicator.circle_sprite = new Sprite { name = "circle" };
        indicator._viewpoint_transform = toTwo;
        indicator._map_icon_transform = mapIcon;
        // mapTargets[2] is Map Target 3.
        indicator._map_viewpoint_transform = mapTargets[2];
        indicator._audio_button_transform = voiceoverButton.transform;
        // Every tip gets the same place, (0, 3, 10) under the indicator, and starts inactive.
        indicator._viewpoint_tool_text = Tip("Viewpoint Tip", indicator.transform, "Look at a target to move there");
        indicator._map_icon_tool_text = Tip("Map Icon Tip", indicator.transform, "Look at the map icon");
        indicator._map_viewpoint_tool_text = Tip("Map Target Tip", indicator.transform, "Pick a place on the map");
        indicator._audio_button_tool_text = Tip("Voiceover Tip", indicator.transform, "Pause or play the narration");
        indicator._tutorial_complete_text = Tip("Tutorial Complete", indicator.transform, "Tutorial complete");
        indicator._tutorial_complete_text.AddComponent<CanvasGroup>();
        indicator._tutorial_complete_text.AddComponent<Tutorial_Text>();

        GameObject prompt = Make("InitialPrompt", null, Vector3.zero);
        prompt.AddComponent<AudioSource>().clip = AudioClip.Create("prompt", 24000, 1, 8000, false);
        prompt.AddComponent<InitialPrompt>();

        GameObject background = Shown("Background Image", null, new Vector3(0, 0, 1000));
        // Hidden at first; show prints "hidden" for it.
        background.GetComponent<MeshRenderer>().enabled = false;
        background.AddComponent<ImageViewer>();

        OculusGoScripts oculus = Make("OculusGoScripts", null, Vector3.zero).AddComponent<OculusGoScripts>();
        oculus.leftHandAnchor = Hand("Left", oculus.transform, OVRInput.Controller.LTrackedRemote);
        oculus.rightHandAnchor = Hand("Right", oculus.transform, OVRInput.Controller.RTrackedRemote);
        // Finds the ZenlaRiaer added to the reticle under the camera.
        oculus.zenlaRiaer = camera.GetComponentInChildren<ZenlaRiaer>();

        // In the main scene, back leads to the lobby instead of quitting.
        Make("Back Handler", null, new Vector3(20, 0, 0)).AddComponent<GearVRBackHandler>().levelToLoad = "lobby";
    }

    static GameObject Tip(string name, Transform parent, string text)
    {
        GameObject tip = Label(name, parent, new Vector3(0, 3, 10), text).gameObject;
        tip.SetActive(false);
        return tip;
    }

    static Transform Hand(string side, Transform parent, OVRInput.Controller controller)
    {
        Transform anchor = Make(side + " Hand Anchor", parent, Vector3.zero).transform;
        // The remote sits on its anchor. The ray starts at the remote, and the cursor floats 5
        // units ahead of it.
        GameObject remote = Shown(side + " Remote", anchor, Vector3.zero);
        remote.AddComponent<OVRTrackedRemote>().m_controller = controller;
        remote.AddComponent<ControllerActivator>();
        Make(side + " Ray", remote.transform, Vector3.zero).AddComponent<ControllerRayCast>();
        Shown(side + " Cursor", remote.transform, new Vector3(0, 0, 5)).AddComponent<ControllerCursor>();
        return anchor;
    }
}
