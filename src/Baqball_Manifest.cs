/*
 * Asset holding a single ballpalooza flag, creatable from the Assets create menu.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Game Manifest", menuName = "Baqball_Manifest", order = 1)]
public class Baqball_Manifest : ScriptableObject
{
    public bool ballpalooza;
}
