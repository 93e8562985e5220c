/*
 * While the map renderer is off, this object copies only the yaw of objectToMatchRotation. While
 * the map shows, its rotation stays fixed.
 */
using UnityEngine;

public class MapRotator : MonoBehaviour
{
    public Transform objectToMatchRotation;
    public MeshRenderer mapMeshRenderer;

    void Update()
    {
        if (!mapMeshRenderer.enabled)
        {
            gameObject.transform.localRotation = Quaternion.Euler(0, objectToMatchRotation.transform.eulerAngles.y, 0);
        }
    }
}
