using UnityEngine;
using UnityEngine.UI;

public class lock60fps : MonoBehaviour {

    void Awake()
    {
        // targetFrameRate is ignored while vSyncCount is nonzero, so vSync is turned off first.
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = 60;
    }

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
