/*
 * Labels a scoreboard marker with a one-based player number and a matching material. If no text
 * component is assigned, it finds one in its children.
 */
using UnityEngine;

namespace Uno {
    /// <summary>
    /// Makes the scoreboard display the player's number.
    /// </summary>
    public class PlayerScoreboardMarker : MonoBehaviour {

        [SerializeField]
        TMPro.TextMeshPro m_text;

        [SerializeField]
        MeshRenderer m_renderer;
        [SerializeField]
        Material[] m_materials;

        void Awake() {
            if(m_text == null) {
                m_text = GetComponentInChildren<TMPro.TextMeshPro>();
            }
        }

        public void SetPlayer(int playerID) {
            // IDs outside 0-3 are clamped, so m_materials needs at least four entries. For
            // example, ID 5 shows "4".
            int index = Mathf.Clamp(playerID, 0, 3);
            m_text.text = (index + 1).ToString();
            m_renderer.material = m_materials[index];
        }
    }
}
