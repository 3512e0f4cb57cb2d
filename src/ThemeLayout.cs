/*
 * Asset listing scene names. LoadTheme loads each listed scene in list order and logs each name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

[System.Serializable]
[CreateAssetMenu(fileName = "block_", menuName = "Golf/Block Descriptor", order = 1)]
public class ThemeLayout : ScriptableObject
{
    public List<string> BlockNames = new List<string>();

    public void LoadTheme()
    {
        for(int i = 0; i <BlockNames.Count; ++i)
        {
            // Additive mode keeps the current scene and the earlier blocks loaded.
            SceneManager.LoadScene(BlockNames[i], LoadSceneMode.Additive);
            Debug.Log("loading: " + BlockNames[i]);
        }
    }
}
