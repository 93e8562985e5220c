/*
 * Passes a pointer click to whatever onClick holds, once Target_Indicator.singleton.can_click
 * accepts this transform. onClick must be assigned beforehand.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class OnClickScript : MonoBehaviour, IPointerClickHandler
{
    public delegate void OnClickDelegate(PointerEventData data);

    public OnClickDelegate onClick;

    public void OnPointerClick(PointerEventData data)
    {
        if (!Target_Indicator.singleton.can_click(transform))
            return;

        onClick(data);
    }
}
