using UnityEngine;

//Scriptable object that stores global data for the game
[CreateAssetMenu ( fileName = "Game Manifest", menuName = "Drop Game Manifest", order = 1 ), ]
public class GameManifest : ScriptableObject
{
    //Object name
    public string m_ObjectName = "Game Manifest";

    //Spawn list
    public SpawnList m_SpawnList;

    //Board Texture
    public Material m_GroundTexture;

    //Scroll Speed
    public float m_ScrollSpeed;

    //Spawn Splines
    public GameObject m_SplinesPrefab;
}
