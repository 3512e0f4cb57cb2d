using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Uno;

public class SceneLoader : MonoBehaviour
{
    public string sceneAssetBundle;
    public string sceneName;
    private IEnumerator Start()
    {
        yield return StartCoroutine(Initialize());

        // Waits for Initialize, so the object is marked persistent before level loading starts.
        yield return StartCoroutine(InitializeLevelAsync(sceneName, true));
    }

    protected IEnumerator Initialize()
    {
        yield return null;

        // Set this to not be destroyed when reloading scene
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Loads the named scene (added to the open ones when isAdditive) and waits until it is loaded;
    /// asset bundles aside, the scene is part of the build. The timestamp is unused.
    /// </summary>
    protected IEnumerator InitializeLevelAsync(string levelName, bool isAdditive)
    {
        float timeStamp = Time.realtimeSinceStartup;
        yield return SceneManager.LoadSceneAsync(levelName, isAdditive ? LoadSceneMode.Additive : LoadSceneMode.Single);
    }
}
