/*
 * Shows a map panel by sliding it down into view and hides it by sliding it back up, placing a
 * marker on the map target that matches the current viewpoint. ToggleMap and the
 * viewpoint-activated event drive SlideDown and SlideUp. Each of those flips isShowingMap, stops
 * any running slide coroutine and starts a new one. While the map is hidden its renderer and
 * children are off; children are switched on only after the slide down ends and off as the slide
 * up begins. The map texture arrives from ResourceController some time after Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class MapController : MonoBehaviour
{
    public GameObject youAreHerePrefab;

    protected GameObject youAreHereInstance;
    protected MapTarget[] mapTargets;
    private float slideDownPosY = 0f;
    private float slideUpPosY = 50f;
    private float slideDuration = 0.5f;
    private bool isShowingMap = false;

private Coroutine slideCoroutine;

    void Awake()
    {
        // Subscribing here makes any viewpoint change hide the map. A ViewpointController must be
        // present in the scene when Awake runs.
        ViewpointController vpController = FindObjectOfType(typeof(ViewpointController)) as ViewpointController;
        vpController.OnViewpointActivated += HandleViewpointActivated;

        // The target list is captured once, so updateYouAreHere never sees targets created later.
        mapTargets = FindObjectsOfType<MapTarget>();

    }

    void Start()
    {
        ResourceController.Instance.load_texture_async("Textures/map", texture_loaded);
        GetComponent<MeshRenderer>().enabled = false;
        SetChildrenActive(false);
    }

    private void texture_loaded(Texture2D texture_2d)
    {
        Debug.Log(texture_2d);
        GetComponent<Renderer>().material.SetTexture("_MainTex", texture_2d);
    }

    public void HandleViewpointActivated (int viewpointIndex)
    {
        SlideUp();
    }

    public void ToggleMap()
    {
        if (isShowingMap)
        {
            SlideUp();
        }
        else
        {
            SlideDown();
        }
    }

    public void SlideUp()
    {
        // Repeated calls do nothing. The flag flips at once, before the slide ends, so a toggle in
        // mid-slide reverses direction straight away.
        if (isShowingMap)
        {
            if (slideCoroutine != null)
            {
                StopCoroutine(slideCoroutine);
            }

            isShowingMap = false;
            slideCoroutine = StartCoroutine(DoSlideUp());
        }
    }

    public void SlideDown()
    {
        if (!isShowingMap)
        {
            updateYouAreHere();

            if (slideCoroutine != null)
            {
                StopCoroutine(slideCoroutine);
            }

            isShowingMap = true;
            slideCoroutine = StartCoroutine(DoSlideDown());
        }
    }

    private void updateYouAreHere()
    {
        // The first target whose index matches gets the marker, which is created once and then
        // reparented with a reset local transform. If no target matches, the marker is destroyed.
        int index = ViewpointController.Instance.getCurrentViewpointIndex();

        foreach (MapTarget mapTarget in mapTargets)
        {
            if (mapTarget.targetViewpointIndex == index)
            {
                if (youAreHereInstance == null)
                {
                    youAreHereInstance = Instantiate(youAreHerePrefab);
                }

                youAreHereInstance.transform.parent = mapTarget.transform;
                youAreHereInstance.transform.localPosition = Vector3.zero;
                youAreHereInstance.transform.localRotation = Quaternion.identity;
                youAreHereInstance.transform.localScale = new Vector3(1f, 1f, 1f);

                return;
            }
        }

        if (youAreHereInstance != null)
        {
            Destroy(youAreHereInstance);
            youAreHereInstance = null;
        }
    }

    protected IEnumerator DoSlideUp()
    {
        SetChildrenActive(false);

        float slideElapsedTime = 0f;

        while (transform.localPosition.y < slideUpPosY)
        {
            // slideElapsedTime is a 0 to 1 fraction. With slideDuration 0.5, a 60 fps frame adds
            // about 0.033, so a slide takes about 30 frames. The clamp below lets the loop
            // condition end exactly at the target.
            slideElapsedTime += Time.deltaTime / slideDuration;
            float newSlideY = Mathf.Lerp(slideDownPosY, slideUpPosY, slideElapsedTime);

            if (newSlideY > slideUpPosY)
            {
                newSlideY = slideUpPosY;
            }

            transform.localPosition = new Vector3(transform.localPosition.x, newSlideY, transform.localPosition.z);

            yield return null;
        }

        // The renderer is switched off only after the panel reaches the top, so it stays visible
        // during the slide.
        GetComponent<MeshRenderer>().enabled = false;
    }

    protected IEnumerator DoSlideDown()
    {
        GetComponent<MeshRenderer>().enabled = true;

        float slideElapsedTime = 0f;

        while (transform.localPosition.y > slideDownPosY)
        {
            slideElapsedTime += Time.deltaTime / slideDuration;
            float newSlideY = Mathf.Lerp(slideUpPosY, slideDownPosY, slideElapsedTime);

            if (newSlideY < slideDownPosY)
            {
                newSlideY = slideDownPosY;
            }

            transform.localPosition = new Vector3(transform.localPosition.x, newSlideY, transform.localPosition.z);

            yield return null;
        }

        SetChildrenActive(true);
    }

    protected void SetChildrenActive (bool newActive)
    {
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(newActive);
        }
    }
}
