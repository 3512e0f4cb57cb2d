/*
 * Spawns a prefab after its owner dies. DeathEvent starts a coroutine that waits m_activateTime
 * seconds and then instantiates the prefab in one of three ways: at the owner's pose, at the pose
 * of m_transform, or as a child of m_transform. When m_destroy is set, the spawn is destroyed
 * m_destroyTime seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace Uno.Chopper
{

    public class EntityInstaniateAction : Object
    {
        public enum eTrigger
        {
            AWAKE,
            DEATH
        }

        public enum eTransformType
        {
            OWNER,
            TRANSFORM,
            PARENT

        }
        [SerializeField] private GameObject m_prefab;
        [SerializeField] private eTransformType m_transformType;
        [SerializeField] private bool m_destroy;
        [SerializeField] private Transform m_transform;
        [SerializeField] private float m_destroyTime;
        [SerializeField, Range(0.0f, 5.0f)] private float m_activateTime;

        public override void DeathEvent()
        {
            base.DeathEvent();
            // The coroutine runs on this component, so if its GameObject is destroyed or
            // deactivated before the delay ends, nothing is spawned.
            StartCoroutine(Execute());
        }

        IEnumerator Execute()
        {
            yield return new WaitForSeconds(m_activateTime);
            GameObject spawn = null;

            switch (m_transformType)
            {
                case eTransformType.OWNER:
                    // default: use owners transform
                    spawn = Instantiate(m_prefab, gameObject.transform.position, gameObject.transform.rotation);
                    break;
                case eTransformType.TRANSFORM:
                    // use custom transform
                    Transform attach = m_transform != null ? m_transform : gameObject.transform;
                    spawn = Instantiate(m_prefab, attach.position, attach.rotation);
                    break;
                case eTransformType.PARENT:
                    // parent of owner
                    Transform parent = m_transform != null ? m_transform : gameObject.transform;
                    // Given only a parent, the prefab's own position and rotation are applied
                    // relative to that parent, and the spawn follows it afterwards. The TRANSFORM
                    // case copies the pose once and leaves the spawn unparented.
                    spawn = Instantiate(m_prefab, parent);
                    break;
            }
            if (m_destroy)
            {
                Destroy(spawn, m_destroyTime);
            }
        }
    }

}
