/*
 * Marks a place where a photo target can appear, with one or more states that each give a position
 * offset, a rotation offset and an optional animation name. Spawn instantiates a prefab under this
 * transform in a randomly chosen state. In the editor, gizmos draw each state as a forward ray and
 * a box.
 */
using UnityEngine;

namespace PrivateEye
{
    public class SpawnPoint : MonoBehaviour
    {
        [System.Serializable]
        public class SpawnState
        {
            public Vector3 positionOffset;
            public Vector3 rotationOffset;
            public string animation;
        }

        [SerializeField]
        private SpawnState[] m_states = new SpawnState[1];

        /// <summary>
        /// Gizmo box 0.12 wide and deep and 0.23 tall; the consts can be used here before their
        /// declarations.
        /// </summary>
        private Vector3 m_scale = new Vector3(kDepth, kHeight, kDepth);
        private const float kHeight = .23f;
        private const float kDepth = .12f;

        private void OnDrawGizmos()
        {
            for(int i = 0; i < m_states.Length; i++)
            {
                DrawSpawn(m_states[i]);
            }
        }

        private void DrawSpawn(SpawnState state)
        {
            Vector3 pos = transform.position + state.positionOffset;
            Quaternion rot = transform.rotation * Quaternion.Euler(state.rotationOffset);

            Gizmos.matrix = Matrix4x4.TRS(pos, rot, Vector3.one);
            Gizmos.color = Color.green;
            Gizmos.DrawRay(Vector3.zero, Vector3.forward * .24f);
            Gizmos.color = Color.cyan;
            // The box is raised by half its height so its base sits on the spawn position.
            Gizmos.DrawWireCube(Vector3.up * (kHeight * 0.5f), m_scale);
        }

        public GameObject Spawn(GameObject prefab)
        {
            SpawnState state = m_states[Random.Range(0, m_states.Length)];

            GameObject result = Instantiate(prefab);
            // Reusing the prefab's name drops the "(Clone)" suffix that Instantiate adds.
            result.name = prefab.name;
            // Parenting first makes the offsets below local to this spawn point.
            result.transform.parent = transform;
            result.transform.localRotation = Quaternion.Euler(state.rotationOffset);
            result.transform.localPosition = state.positionOffset;

            if (state.animation.Length > 0)
            {
                Uno.AnimationController controller = result.GetComponent<Uno.AnimationController>();
                PhotoTarget target = result.GetComponent<PhotoTarget>();
                // The chosen animation name is also stored on the target when it has one.
                if (target != null) target.animationState = state.animation;
                controller.PlayAnimation(state.animation);
            }

            return result;
        }
    }
}
