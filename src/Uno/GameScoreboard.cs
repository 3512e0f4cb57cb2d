/*
 * Drives the current game's scoreboard object. On creation it reads scoreboard settings from the
 * active mode's game definition. When the "ScoreboardEnter" signal arrives it starts the enter
 * animation, and from then on it keeps the object and its children on the configured layer.
 */
using UnityEngine;

namespace Uno
{
    public class GameScoreboard : MonoBehaviour
    {
        [System.Serializable]
        public struct Data
        {
            public string name;
            public float scale;
            public string layer;
        }

        public enum eState
        {
            INACTIVE,
            ENTER,
            TO_PARENT
        }

        [SerializeField] Animator m_animator;

        bool m_isEntering = false;
        string m_layerName = "";

        Data data { get; set; }

        void Awake()
        {
            // Assumes the session's current mode is running a step whose data is a GameDefinition.
            data = ((GameDefinition)GameDirector.Instance.session.mode.sequenceStepData).ScoreboardData;
            m_layerName = data.layer;
            SignalManager.Instance.SubscribeToSignal("ScoreboardEnter", OnEnter);
        }

        void OnDestroy()
        {
            SignalManager.Instance.UnsubscribeToSignal("ScoreboardEnter", OnEnter);
        }
     
        void Update()
        {
            // The layer is reapplied every frame after entering, so children that appear later are
            // moved too; an empty layer name turns this off.
            if(m_isEntering && m_layerName != "")
            {
                SetLayer(m_layerName);
            }
        }

        void OnEnter()
        {
            m_animator.SetTrigger("Start");
            m_isEntering = true;
        }

        public void SetLayer(string layerName)
        {
            gameObject.layer = LayerMask.NameToLayer(layerName);
            // GetComponentsInChildren also returns this object's own Transform and skips inactive
            // children.
            foreach (Transform child in GetComponentsInChildren<Transform>())
            {
                child.gameObject.layer = LayerMask.NameToLayer(layerName);
            }
        }
    }
}
