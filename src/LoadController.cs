using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadController : MonoBehaviour {

	private bool lobbyLoaded;

	// Update is called once per frame
	void Update () {
		if (lobbyLoaded)
			return;
		SceneManager.LoadScene("lobby");
		lobbyLoaded = true;
	}
}
