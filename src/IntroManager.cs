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
        // Checked every frame after the time is up, so the load can be requested more than once
        // before it takes effect.
        if (elapsedTime >= displayTimeInSeconds)
            SceneManager.LoadScene("MainMenu");
    }
}
