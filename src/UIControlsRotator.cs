/*
 * Each frame copies only the target's world yaw into this object's local rotation.
 */
using UnityEngine;

public class UIControlsRotator : MonoBehaviour {

	public Transform objectToMatchRotation;
	
	void Update () {
		gameObject.transform.localRotation = Quaternion.Euler(
			0, objectToMatchRotation.transform.rotation.eulerAngles.y, 0);
	}
}
