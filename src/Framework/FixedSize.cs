/*
 * Keeps a size ratio that its setter either takes as given or derives from a starting distance,
 * enabling or disabling the component to match, and records the object's local scale at Start.
 */
using UnityEngine;

namespace Framework
{
    public class FixedSize : MonoBehaviour
    {
        [SerializeField] [Range(0, 2)] private float m_sizeRatio;

        private float m_startDistance;
        private Vector3 m_startScale;

        //----------------------------------
        public float sizeRatio
        {
            get { return m_sizeRatio; }
            set
            {
                // Zero is a request to derive the ratio: a start distance of 4 gives 0.25. With no
                // positive distance, the component is disabled and the stored ratio is left
                // unchanged.
                if (value == 0)
                {
                    if (m_startDistance > 0)
                    {
                        m_sizeRatio = 1f / m_startDistance;
                        this.enabled = true;
                    }
                    else
                    {
                        this.enabled = false;
                    }
                }
                else
                {
                    m_sizeRatio = value;
                    this.enabled = true;
                }
            }
        }

        //----------------------------------
        void Awake()
        {
            Initialize();
        }

        //----------------------------------
        void Start()
        {
            // Captured in Start, after Awake, so it reflects any scale set while the object was
            // being created.
            m_startScale = transform.localScale;
        }

        //----------------------------------
        void Update()
        {


        }

        //----------------------------------
        void Initialize()
        {

        }
    }
}
