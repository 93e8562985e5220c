using UnityEngine;

public class Loading : MonoBehaviour {
    public Texture2D[] frames;
    public float framesPerSecond = 0.2f;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // At 0.2 frames per second each frame shows for about five seconds; modulo wraps the index
        // back to the start.
        int index = (int)Mathf.Round(Time.time * framesPerSecond);
        index = index % frames.Length;
        var renderer = gameObject.GetComponent<Renderer>();
        renderer.material.mainTexture = frames[index];
    }
}
