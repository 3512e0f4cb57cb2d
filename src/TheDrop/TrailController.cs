/*
 * Sets a trail's length from its parent rigidbody's speed and turns the trail off once that speed
 * drops too low.
 */
using UnityEngine;

namespace TheDrop
{
    public class TrailController : MonoBehaviour
    {
        protected TrailRenderer m_Trail;
        protected GameObject m_Parent;

        // Start is called before the first frame update
        void Start()
        {
            m_Trail = GetComponent<TrailRenderer>();
            m_Parent = transform.parent.gameObject;
        }

        // Update is called once per frame
        void Update()
        {
            if (m_Trail.enabled == true)
            {
                // At 10 m/s the trail lasts 0.7 seconds.
                float tVelocity = m_Parent.GetComponent<Rigidbody>().velocity.magnitude * 0.07f;
                m_Trail.time = tVelocity;

                // Below about 1.43 m/s the trail shuts off and stays off until something else
                // turns it back on, because Update only works while the trail is enabled.
                if (m_Trail.time < 0.1f)
                {
                    m_Trail.enabled = false;
                }
            }
        }
    }
}
