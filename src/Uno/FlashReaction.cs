/*
 * Swaps this object's renderer material for a flash material for a fixed time when the inherited
 * damage check passes, then restores the material captured in Awake.
 */
using UnityEngine;

namespace Uno {
    public class FlashReaction : DamageReaction {
        [SerializeField] Material m_flashMaterial;
        [SerializeField] float m_flashTime;

        Renderer m_renderer;
        Material m_baseMaterial;

        void Awake() {
            m_renderer = GetComponent<Renderer>();
            m_baseMaterial = m_renderer.material;
        }

        public override void React(GameObject caller) {
            // Overlapping reactions each run their own timer, and each puts back the base material
            // when its own time ends.
            StartCoroutine(cFlashSequence());
        }

        System.Collections.IEnumerator cFlashSequence() {
            m_renderer.material = m_flashMaterial;

            yield return new WaitForSeconds(m_flashTime);

            m_renderer.material = m_baseMaterial;
        }
    }
}
