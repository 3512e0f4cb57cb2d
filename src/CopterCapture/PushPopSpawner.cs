using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Uno;

namespace CopterCapture
{
/// <summary>
/// Keeps the live character list topped up to m_TotalPops, m_TimeToRespawn seconds after it falls to
/// m_MinPops.
/// </summary>
public class PushPopSpawner : MonoBehaviour
{
    #region Variables   
    [SerializeField] protected GameObject m_PushPop = null;
    [SerializeField] protected DoorOpener m_Door;
    
    protected float m_TimeToRespawn = 20f;
    
    //These ints assist with limiting how many characters can appear at anyone time.
    //TotalPops indicates the total character amount
    //MinPops indicates the character count at or below which new characters reenter
    protected int m_TotalPops;
    protected int m_MinPops;
    protected int m_PopsExploded;
    protected List<GameObject> Pops = new List<GameObject>();
    
    public int PopsExploded{ get{return m_PopsExploded;} }

    #endregion

    #region Methods    
    /// <summary>
    /// provides initial characters
    /// </summary>
    public void Start()
    {
        // The first fill waits 1 second, presumably so UpdateResetValues can set the limits first;
        // with m_TotalPops still 0 nothing spawns.
        StartCoroutine(cSpawnNewPops(1f));
    }

    public void UpdateResetValues(int i_MaxPops, int i_MinPops, float i_TimeToRespawn)
    {
        m_TotalPops = i_MaxPops;
        m_MinPops = i_MinPops;
        m_TimeToRespawn = i_TimeToRespawn;
    }
    
    public void Spawn()
    {
        StartCoroutine(cDoorSequence());

        // Starts at the current count, so only the missing characters are created; if the list is
        // already full, none are.
        for (int i = Pops.Count; i < m_TotalPops; i++)
        {
            GameObject pop = Instantiate(m_PushPop, transform.position,transform.rotation, transform);
            Pops.Add(pop);
        }
    }
    
    public void Spawn(int i_SpawnNumber)
    {
        StartCoroutine(cDoorSequence());
        AudioManager.Instance.PlaySoundChannel("BombzAway_Commentary_ZombiesEnter", AudioManager.eChannel.VO, AudioManager.ePriority.LOW, minWaitTime: 50f);
        for (int i = 0; i < i_SpawnNumber; i++)
        {
            AudioManager.Instance.PlaySound("PushPopVO_Zombie", 2f);
            GameObject pop = Instantiate(m_PushPop, transform.position, transform.rotation, transform);
            Pops.Add(pop);
        }
    }

    public void Remove(GameObject pop)
    {
        // Counts every removal as an explosion, whichever caller it comes from.
        m_PopsExploded++;
        Pops.Remove(pop);

        // Refilling at or below the minimum, for example 2 live with a minimum of 2, spawns back
        // up to the total in one batch once the wave's refill time has passed.
        if (Pops.Count <= m_MinPops)
        {
            StartCoroutine(cSpawnNewPops(m_TimeToRespawn));
        }
    }

    private IEnumerator cDoorSequence()
    {
        // A 0.1 s delay before opening and a 3 s open window let the new characters walk out.
        yield return new WaitForSeconds(0.1f);
        m_Door.OpenDoors();
        yield return new WaitForSeconds(3f);
        m_Door.CloseDoors();
    }
    
    private IEnumerator cSpawnNewPops(float i_TimeToRespawn)
    {
        yield return new WaitForSeconds(i_TimeToRespawn);
        if (Pops.Count < m_TotalPops)
        {
            Spawn();
        }
    }
    
    #endregion
}
}
