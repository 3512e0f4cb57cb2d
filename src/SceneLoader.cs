using System.Collections;
using System.Collections.Generic;
using UnityEngine;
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
    /// This yields immediately and loads nothing; the timestamp and arguments are unused.
    /// </summary>
    protected IEnumerator InitializeLevelAsync(string levelName, bool isAdditive)
    {
        float timeStamp = Time.realtimeSinceStartup;
        yield break;
    }
}
