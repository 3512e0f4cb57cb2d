using System.Collections.Generic;
using UnityEngine;

namespace Uno.Chopper
{
    /// <summary>
    /// When it dies with m_deathToOwners set, it also kills every owner that carries an Entity.
    /// </summary>
    public class Structure : Entity
    {
        [SerializeField]
        protected List<GameObject> m_owners;
        [SerializeField]
        protected bool m_deathToOwners;

        public virtual void RemoveOwner(GameObject owner)
        {
            m_owners.Remove(owner);
        }

        public override void DeathEvent()
        {
            base.DeathEvent();

            // Owners without an Entity are skipped.
            for (int i = 0; m_deathToOwners && i < m_owners.Count; ++i)
            {
                Entity entity = m_owners[i].GetComponent<Entity>();
                if (entity != null)
                {
                    entity.DeathEvent();
                }
            }
        }
    }
}
