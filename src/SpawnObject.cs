using UnityEngine;

//A class that holds information on an object to spawn in the Drop
[System.Serializable]
public class SpawnObject
{
    //Object to spawn
    public GameObject m_Prefab;

    //Distance between this object and the next object spawned
    public float m_Offset;

    //Position Y offset object
    public float m_Height;

    //Rotation offset of object
    public Quaternion m_Rotation;

    //How long after spawning to wait for the next object
    public float m_SpawnDelay; 

    //Should we use a spline to influence where the object spawns?
    public bool m_UseSpline;

    //Which spline do we want to use?
    public int m_SplineIndex;

    //Should we spawn an object that will tell the player wtf is happening?
    public bool m_UseHelp;

    //Help that prefab that concerned users might interact with.
    public GameObject m_HelpPrefab;

    /// <summary>
    /// Parameterless constructor for Unity serialization and inspector lists.
    /// </summary>
    public SpawnObject()
    {
    }

    /// <summary>
    /// Copies every spawn setting as given, without validation; the spline index is meant to be
    /// used only when useSpline is true.
    /// </summary>
    public SpawnObject( GameObject prefab, float offset, float height, Quaternion rotation, float spawnDelay, bool useSpline, int splineIndex, bool useHelp, GameObject helpPrefab )
    {
        m_Prefab = prefab;
        m_Offset = offset;
        m_Height = height;
        m_Rotation = rotation;
        m_SpawnDelay = spawnDelay;
        m_UseSpline = useSpline;
        m_SplineIndex = splineIndex;
        m_UseHelp = useHelp;
        m_HelpPrefab = helpPrefab;
    }
}
