/*
 * When a photo ends, spawns a copy of the prefab at the target's position and rotation, parented
 * to the target only when m_setAsChild is set.
 */
using DG.Tweening;
using UnityEngine;

namespace PrivateEye
{
    public class PhotoReactInstantiate : PhotoReaction
    {
        [SerializeField] private GameObject m_prefab;
        [SerializeField] private bool m_setAsChild;
        protected override void EndReaction()
        {
            Transform parent = m_setAsChild ? transform : null;
            Instantiate(m_prefab, transform.position, transform.rotation, parent);
        }
    }
}
