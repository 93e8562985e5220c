/*
 * Toggles the map on a pointer click, but only when Target_Indicator.singleton.can_click accepts
 * this object's transform.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MapIcon : MonoBehaviour, IPointerClickHandler
{
    protected MapController mapController;

    void Awake()
    {
        mapController = FindObjectOfType<MapController>();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (!Target_Indicator.singleton.can_click(transform))
            return;

        Debug.Log("Toggling Map");
        mapController.ToggleMap();
    }
}
