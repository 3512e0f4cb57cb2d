using UnityEngine;

public class frametarget : MonoBehaviour
{
	public void Awake()
	{
		QualitySettings.vSyncCount = 0;  // VSync must be disabled
		// Unity ignores targetFrameRate while vSyncCount is nonzero, so the line above is needed
		// for the 60 fps cap.
		Application.targetFrameRate = 60;
	}
}
