/*
 * Asset that can be created from the editor menu and stores a golf manifest's code name.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Golf Manifest", menuName = "Golf Game Manifest", order = 1)]
public class GolfManifest : ScriptableObject
{
    public string ManifestCodeName;

    public void SetupGolf()
    {
    }
}
