/*
 * Moves this object along its local z between 14 and 1000 over 1.5 seconds. Shrink moves it out
 * and then disables its MeshRenderer; Grow enables the renderer and then moves it in. Each call
 * starts a new coroutine without stopping earlier ones.
 */
using System.Collections;
using UnityEngine;

///<summary>
///Handles shrinking and growing the background image
///</summary>
public class ImageViewer : MonoBehaviour
{
	private float zoomInPosZ = 14f;
	private float zoomOutPosZ = 1000;
	private float zoomDuration = 1.5f;
	
   ///<summary>
   ///Shrinks the background image.
   ///</summary>
	public void Shrink()
	{
		StartCoroutine(DoShrink());
	}

   ///<summary>
   ///Grows the background image.
   ///</summary>     		
	public void Grow()
	{
		StartCoroutine(DoGrow());
	}

	protected IEnumerator DoShrink()
	{
		float zoomElapsedTime = 0f;
		while (this.transform.localPosition.z < zoomOutPosZ) 
		{
			// Dividing by zoomDuration runs the factor from 0 to 1 over 1.5 s, so at 0.75 s z is
			// 507.
			zoomElapsedTime += Time.deltaTime / zoomDuration;
			float newPosZ = Mathf.Lerp (zoomInPosZ, zoomOutPosZ, zoomElapsedTime);

			if (newPosZ > zoomOutPosZ)
			{
				// Pinning z exactly at the bound is what makes the while condition fail and the
				// loop end.
				newPosZ = zoomOutPosZ;
			}
			this.transform.localPosition = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y, newPosZ);	
			
			yield return null;
		}
		
		this.GetComponent<MeshRenderer>().enabled = false;
	}

	protected IEnumerator DoGrow()
	{
		this.GetComponent<MeshRenderer>().enabled = true;
		float zoomElapsedTime = 0f;
		while (this.transform.localPosition.z > zoomInPosZ) 
		{
			zoomElapsedTime += Time.deltaTime / zoomDuration;
			// Starts from 1000 whatever the current z, so growing from partway out first snaps
			// back to the far end.
			float newPosZ = Mathf.Lerp (zoomOutPosZ, zoomInPosZ, zoomElapsedTime);

			if (newPosZ < zoomInPosZ)
			{
				newPosZ = zoomInPosZ;
			}

			this.transform.localPosition = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y, newPosZ);	
			
			yield return null;
		}
	}
}
