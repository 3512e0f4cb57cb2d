using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Uno;

namespace CopterCapture
{
public class TileController : MonoBehaviour
{
    #region Variables   
    [SerializeField] protected Transform m_TilesParent = null;
    
    protected WaveManifest m_WaveManifest = null;
    
    protected List<GameObject> Tiles = new List<GameObject>();
    protected List<GameObject> PickedTiles = new List<GameObject>();
    protected GameObject m_Target;
    protected int m_PrevInt = -1;
    protected GameControllerBase m_Controller;
    
    protected float m_FlipDelay = .2f;
    
    //The next two lists assist with spawning object types under the tiles.

    //Names of the object types that can be placed
    [SerializeField] protected List<string> m_TileObjectNames = null;
    //Prefabs matching each object type name
    [SerializeField] protected List<GameObject> m_TileObjects = null;
    
    #endregion

    #region Methods    
    // Start is called before the first frame update
    void Start()
    {
        m_Controller = FindObjectOfType<GameControllerBase>();
        foreach (Transform child in m_TilesParent)
        {
            Tiles.Add(child.gameObject);
        }
    }

    public void SetWaveManifest(WaveManifest i_Manifest)
    {
        m_WaveManifest = i_Manifest;
    }
    
    /// <summary>
    /// Chooses the specific tiles that will be flipped, and what the tiles will hold under them
    /// </summary>
    /// <param name="wave"></param>
    public void PickTiles(int wave)
    {
        // Resetting the delay makes each wave's flips start at 0.2 s and step 0.15 s apart, so the
        // third tile flips at 0.5 s.
        m_FlipDelay = .2f;

        for (int i = 0; i < m_WaveManifest.Waves[wave].TileSctructs.Length; i++)
        {   
            //Finds the prefab and places it in the appropriate tile
            string objectName = m_WaveManifest.Waves[wave].TileSctructs[i].m_ObjectType;
            // FindIndex returns -1 for a name that is not listed, which would fail the
            // m_TileObjects lookup below; names and prefabs must stay in the same order.
            int ObjNameIndex = m_TileObjectNames.FindIndex(ID => ID == objectName);
            int tileIndex = m_WaveManifest.Waves[wave].TileSctructs[i].m_TileIndex;
            float YRot = m_WaveManifest.Waves[wave].TileSctructs[i].m_YRotation;
            bool autoRot = m_WaveManifest.Waves[wave].TileSctructs[i].m_AutoRotate;

            // Every entry starts its own coroutine at the same moment; only the delay staggers the
            // flips.
            StartCoroutine(cFlipTile(m_TileObjects[ObjNameIndex], tileIndex, YRot, m_FlipDelay, autoRot));
            m_FlipDelay += 0.15f;
        }
        
    }

    void FlipTile(int index)
    {
        // A 180 degree x flip shows the underside, where the spawned object already sits upside
        // down.
        Vector3 target = new Vector3(180, 0 , 0);

        Tiles[index].transform.DOLocalRotate(target, 0.5f);
        
        AudioManager.Instance.PlaySound("SE_TileFlipOpen");

        PickedTiles.Add(Tiles[index]);
        
        ParticleSystem[] particles;
        particles = Tiles[index].GetComponentsInChildren<ParticleSystem>();

        foreach (var p in particles)
        {
            p.Play();
        }
    }

    public void ClearTile(GameObject tile)
    {
        AudioManager.Instance.PlaySound("SE_TileFlipClose");

        ParticleSystem[] particles;
        particles = tile.GetComponentsInChildren<ParticleSystem>();
 
        foreach (var p in particles)
        {
            p.Play();
        }
        
        tile.transform.DOLocalRotate(Vector3.zero, 0.2f);

        // Destroying the children removes whatever was spawned under the tile, including any
        // BombTarget.
        foreach (Transform t in tile.transform)
        {
            Destroy(t.gameObject);
        }

        PickedTiles.Remove(tile);

    }
        
    public void ClearTiles()
    {
        if (PickedTiles.Count > 0)
        {
            // The list is only cleared after the loop, since removing items inside the foreach
            // would break the enumeration.
            foreach (GameObject tile in PickedTiles)
            {
                
                Vector3 resetRot = new Vector3(0, 0, 0);
                ParticleSystem[] particles;
                particles = tile.GetComponentsInChildren<ParticleSystem>();
 
                foreach (var p in particles)
                {
                    p.Play();
                }
                
                tile.transform.DOLocalRotate(resetRot, 0.2f);

                foreach (Transform t in tile.transform)
                {
                    Destroy(t.gameObject);
                }
            }
            PickedTiles.Clear();
        }
    }

    /// <summary>
    ///instantiates a prefab from the list position, parented and ready to be flipped
    /// </summary>
    private void SpawnPrefab(GameObject prefab, int index, float yRot, bool i_autoRotate)
    {
        // Spawned upside down with the tile so the object is right way up once the tile flips 180
        // degrees.
        Quaternion rot = Quaternion.Euler(new Vector3(180, yRot, 0f));
        
        m_Target = Instantiate(prefab, Tiles[index].transform.position, rot, Tiles[index].transform);
        if (i_autoRotate)
        {
            // Auto-rotate requires the prefab to carry a BombTarget.
            m_Target.GetComponent<BombTarget>().BeginAutoRotate();
        }
    }

    /// <summary>
    /// Handles the timing between spawning an object and flipping a tile
    /// </summary>
    private IEnumerator cFlipTile(GameObject prefab, int index, float yRot, float delay, bool i_autoRotate)
    {
        // A null prefab still flips an empty tile.
        if (prefab != null)
        {
            SpawnPrefab(prefab, index, yRot, i_autoRotate);
        }
        yield return new WaitForSeconds(delay);
        FlipTile(index);
    }
    #endregion
}
}
