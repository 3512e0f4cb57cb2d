using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Shows the intro for a fixed time, then loads the main menu.
/// </summary>
public class IntroManager : MonoBehaviour
{
    public float displayTimeInSeconds;
    private float elapsedTime;

    // Start is called before the first frame update
    void Start()
    {
        Uno.SignalManager.Instance.EmitSignal("FadeIn");
        elapsedTime = 0;
    }

    // Update is called once per frame
    void Update()
    {
        elapsedTime += Time.deltaTime;
        // Once the time is up the main menu is requested once; the manager then stops.
        if (elapsedTime >= displayTimeInSeconds)
        {
            SceneManager.LoadScene("MainMenu");
            enabled = false;
        }
    }
}
