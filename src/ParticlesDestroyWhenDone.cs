/*
 * Destroys its GameObject in the first frame in which none of the particle systems found on it or
 * its children at Start is alive.
 */
using UnityEngine;

public class ParticlesDestroyWhenDone : MonoBehaviour
{
    private ParticleSystem[] m_particles;

    void Start()
    {
        m_particles = this.GetComponentsInChildren<ParticleSystem>();
    }

    void Update()
    {
        // With no particle systems at all, the loop is skipped and the object is destroyed on its
        // first Update.
        bool destroy = true;

        for(int i = 0; i < m_particles.Length; i++)
        {
            if(m_particles[i].IsAlive())
            {
                destroy = false;
                break;
            }
        }
        
        if(destroy)
        {
            Destroy(this.gameObject);
        }
    }
}
