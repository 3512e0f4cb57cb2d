/*
 * Data assets that describe waves. A WaveManifest holds a name, a description, a bomb flag and a
 * list of WaveArray entries. Each WaveArray lists tile placements, each with object type, tile
 * index, Y rotation and auto-rotate flag, plus navigation positions, push-pop limits and a refill
 * delay.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "WaveManifest", menuName = "WaveManifest", order = 2)]
public class WaveManifest : ScriptableObject
{
    public string m_ObjectName = "Wave Manifest";
    public string m_Description;
    public bool SpawnBombs;
    public List<WaveArray> Waves;
}

[System.Serializable]
public struct TileStruct
{
    public TileStruct(string objectType, int tileIndex, float yRotation, bool autoRotate)
    {
        m_ObjectType = objectType;
        m_TileIndex = tileIndex;
        m_YRotation = yRotation;
        m_AutoRotate = autoRotate;
    }

    public string m_ObjectType;
    public int m_TileIndex;
    public float m_YRotation;
    public bool m_AutoRotate;
}

[System.Serializable]
public class WaveArray
{
    public string name;
    public TileStruct[] TileSctructs;
    public bool LimitedTiles;
    public List<int> NavPositions;
    /// <summary>
    /// The default range is 6 to 12 push-pops.
    /// </summary>
    public int MaxPushPops = 12;
    public int MinPushPops = 6;
    public float TimeBeforeRefill = 10;

    /// <summary>
    /// The other fields keep their initializer values of 12, 6 and 10, and NavPositions stays null.
    /// </summary>
    public WaveArray(TileStruct[] tileStructs)
    {
        TileSctructs = tileStructs;
    }
}
