/*
 * A viewpoint target whose zoomOnEnter is switched off at construction.
 */
using UnityEngine;

public class MapTarget : ViewpointTarget
{
	public MapTarget ()
	{
		zoomOnEnter = false;
	}
}
