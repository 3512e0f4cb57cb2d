/*
 * ChangeScene stores the target scene name under the scene key, the same key
 * IntermediarySceneChanger reads, and then loads the fixed intermediate scene. Whichever instance
 * runs Start last becomes the static Instance.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class SceneChanger : MonoBehaviour
{
    private const string intermediateScene = "IntermediateScene";

    private static SceneChanger instance;
    public static SceneChanger Instance { get { return instance; } }

    void Start()
    {
        instance = this;
    }

    public void ChangeScene(string sceneName)
    {
        PlayerPrefs.SetString("scene", sceneName);
        SceneManager.LoadScene(intermediateScene);
    }
}
