/*
 * Once m_Delay seconds of Game_Marbles.time have passed since Start, spawns m_ParticleCount copies
 * of a prefab as children at this object's position and sends each flying through its FlyAway
 * component; the run flag makes this happen only once, and each copy is removed after 10 seconds.
 */
using System;
using UnityEngine;

public class ParticleFX : MonoBehaviour
{
    public GameObject m_ParticlePrefab;
    public int m_ParticleCount;
    public float m_ParticleSpeed = 2.0f;
    public float m_Delay;

    private float m_StartTime;

    bool run = true;

    // Start is called before the first frame update
    void Start()
    {
        m_StartTime = Game_Marbles.time;
    }

    // Update is called once per frame
    void Update()
    {
        if(run == false)
        {
            return;
        }

        if(Game_Marbles.time - m_StartTime > m_Delay)
        {
            Explosion();
            run = false;
        }
    }

    public void Explosion()
    {
        for (int i = 0; i < m_ParticleCount; ++i)
        {
            GameObject particle = GameObject.Instantiate(m_ParticlePrefab);
            particle.transform.parent = this.transform;
            particle.transform.localPosition = Vector3.zero;
            particle.transform.localRotation = Quaternion.identity;

            // The prefab needs a FlyAway component, since its fields are set without a null check.
            FlyAway FX = particle.GetComponent<FlyAway>();
            FX.enabled = true;
            // The y part is always between 1 and 2 times m_ParticleSpeed and z between 0.5 and 2.5
            // times it, so only x spreads both ways.
            FX.m_vVelocity = new Vector3(UnityEngine.Random.Range(-1.0f, 1.0f), UnityEngine.Random.Range(1.0f, 2.0f), UnityEngine.Random.Range(0.5f, 2.5f)) * m_ParticleSpeed;
            FX.m_vRotation = new Vector3(UnityEngine.Random.Range(-80.0f, 80.0f), UnityEngine.Random.Range(-80.0f, 80.0f), UnityEngine.Random.Range(-80.0f, 80.0f));
            GameObject.Destroy(particle, 10.0f);
        }
    }

    void OnDrawGizmos()
    {
        Gizmos.DrawSphere(transform.position, 1.0f);
    }
}
