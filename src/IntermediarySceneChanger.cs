/*
 * Loading-screen step. It shows the title material for the option saved in preferences, then loads
 * the scene whose name is stored under the scene key asynchronously.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
public class IntermediarySceneChanger : MonoBehaviour
{
    [SerializeField] private MeshRenderer cartridgeTitleMesh;
    [SerializeField] private Material[] cartridgeTitleMaterials;

    private IEnumerator Start()
    {
        int selected = PlayerPrefs.GetInt("SelectedOption");
        // The material is swapped only when the mesh is assigned, the index is below the array
        // length and that slot holds a material.
        if (cartridgeTitleMesh != null && selected < cartridgeTitleMaterials.Length && cartridgeTitleMaterials[selected] != null)
        {
            cartridgeTitleMesh.material = cartridgeTitleMaterials[selected];
        }

        // Waiting until the end of the first frame lets the chosen title be drawn once before the
        // load starts.
        yield return new WaitForEndOfFrame();
        string toScene = PlayerPrefs.GetString("scene");
        SceneManager.LoadSceneAsync(toScene);
    }
}
