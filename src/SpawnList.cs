using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

//Scriptable Object that stores Objects to spawn in the Drop
[System.Serializable]
[CreateAssetMenu ( fileName = "Spawn List", menuName = "SpawnList", order = 1 )]
public class SpawnList : ScriptableObject
{
    // Name of Object
    public string m_ObjectName = "Spawn List";

    //Internal manifest that holds prefabs and spawn parameters
    public List<SpawnObject> SpawnManifest;
}
