/*
 * Holds the per-viewpoint settings that the viewpoint controller reads: voiceover and background
 * clip names, the voiceover delay, and a play count. Together with playVoiceoverOnce, the play
 * count decides whether the voiceover repeats.
 */
using UnityEngine;
using System.Collections.Generic;

public class Viewpoint : MonoBehaviour 
{
	public string voiceoverName;
	public float voiceoverDelay = 1.0f;
	public bool playVoiceoverOnce;
	private int voiceoverPlayCount;
	public bool hasBeenActivated;
	public string backgroundAudioName;

    /// <summary>
    /// Looks at the first child of each direct child. If that grandchild has a ViewpointTarget, its
    /// targetViewpointIndex is added to the list. Direct children with no children are skipped, and
    /// each index appears once, in the order it was first found.
    /// </summary>
    public List<int> getTargets() {
        List<int> targets = new List<int>();
        foreach (Transform child in transform) {
            if (child.childCount > 0) {
                Transform target = child.GetChild(0);
                if (target != null) {
                    ViewpointTarget viewpoint_target = target.GetComponent<ViewpointTarget>();
                    if (viewpoint_target != null) {
                        int index = viewpoint_target.targetViewpointIndex;
                        if (!targets.Contains(index)) {
                            targets.Add(index);
                        }
                    }
                }
            }
        }

        return targets;
    }

	public string GetVoiceoverName()
	{
		return voiceoverName;
	}

	public int GetVoiceoverPlayCount()
	{
		return voiceoverPlayCount;
	}

	public void IncrementVoiceoverPlayCount()
	{
		voiceoverPlayCount++;
	}

	public void SetHasBeenActivated(bool newHasBeenActivated)
	{
		hasBeenActivated = newHasBeenActivated;	
	}

	public string GetBackgroundAudioName()
	{
		return backgroundAudioName;
	}
}
