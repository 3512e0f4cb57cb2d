/*
 * Reacts to each object the sibling Spawner creates by setting its particle start colour. When
 * this object has a BoxCollider, it also sets the emission shape scale to the collider size, so
 * particles fill the same box.
 */
using UnityEngine;

namespace Uno
{
    public class ParticleSpawnModifier : SpawnModifier
    {
        [SerializeField] protected Color m_ParticleColor = Color.white;

        public Color ParticleColor
        {
            get
            {
                return m_ParticleColor;
            }
            set
            {
                m_ParticleColor = value;
            }
        }

        protected override void OnSpawn(GameObject spawned)
        {
            var particles = spawned.GetComponent<ParticleSystem>();
            // The particle modules are structs that write through to the system, so assigning to
            // these local copies changes the spawned particles.
            var main = particles.main;
            main.startColor = m_ParticleColor;

            var collider = GetComponent<BoxCollider>();
            if (collider != null)
            {
                var shape = particles.shape;
                shape.scale = collider.size;
            }
        }
    }
}
