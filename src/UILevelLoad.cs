/*
 * Loads the scene with the given name in place of the current one.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UILevelLoad : MonoBehaviour
{
    public void LoadLevel(string levelName)
    {
        SceneManager.LoadScene(levelName);
    }
}
