using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class Loader : MonoBehaviour
{
    
    [SerializeField]
    string m_SceneAssetBundle;

    /// <summary>
    /// The scene name to load after the initial one is loaded
    /// </summary>
    [SerializeField]
    string m_SceneName;

    [SerializeField]
    string m_Variant = "default";

    string[] activeVariants;

    void Awake()
    {
        // The single variant is wrapped in an array during Awake, before Start runs.
        activeVariants = new string[]{m_Variant};
    }

    /// <summary>
    /// Returning IEnumerator makes Unity run Start as a coroutine: a frame after the initial scene
    /// starts, m_SceneName is loaded in its place (asset bundles aside, it is part of the build).
    /// </summary>
    IEnumerator Start()
    {
        yield return null;
        yield return SceneManager.LoadSceneAsync(m_SceneName);
    }
}
