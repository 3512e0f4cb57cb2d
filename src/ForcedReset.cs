using UnityEngine;

[RequireComponent (typeof (GUITexture))]
public class ForcedReset : MonoBehaviour
{
	private void Update ()
	{
		//if the reset button is pressed, then perform a scene reload
		if (UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButtonDown ("ResetObject")) {
			// Reloading the active scene by name returns every object to its initial state.
			UnityEngine.SceneManagement.SceneManager.LoadSceneAsync (UnityEngine.SceneManagement.SceneManager.GetActiveScene ().name);
		}
	}
}
