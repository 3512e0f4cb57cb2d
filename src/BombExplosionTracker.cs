/*
 * Keeps one scene-wide tally of exploded bombs and a count of explosions per ID. The first
 * instance to wake claims the static slot, and any later copy destroys its own GameObject. Callers
 * raise the counts through BombExploded and AddExplosion, and GetHighestExplosion scans all 100
 * slots for the largest count.
 */
using UnityEngine;

public class BombExplosionTracker : MonoBehaviour
{
    public static BombExplosionTracker s_Instance;

    public int[] m_ExplosionCounter = new int[100];
    protected int m_BombsExploded = 0;

    public int NumberOfBombsExploded { get { return m_BombsExploded; } }

    void Awake()
    {
        if (s_Instance == null)
        {
            s_Instance = this;
        }
        else if (s_Instance != this)
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        Uno.SignalManager.Instance.SubscribeToSignal("GameOver", EndGame);
    }

    public void BombExploded()
    { 
        m_BombsExploded++; 
    }

    public void AddExplosion(int i_ExplosionID)
    {
        // IDs must be 0 to 99, because any other index throws.
        m_ExplosionCounter[i_ExplosionID]++;
    }

    public int GetHighestExplosion()
    {
        // Starting from zero means an all-zero table returns 0.
        int highestValue = 0;
        for(int i = 0; i < 100; ++i)
        {
            if(m_ExplosionCounter[i] > highestValue)
            {
                highestValue = m_ExplosionCounter[i];
            }
        }
        return highestValue;
    }

    void EndGame()
	{
        
	}
}
