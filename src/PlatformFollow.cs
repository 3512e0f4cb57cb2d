using UnityEngine;

public class PlatformFollow : MonoBehaviour
{
	public MovingPlatform m_Platform;

    void FixedUpdate()
    {
        if(m_Platform == null)
        {
        	return;
        }

        // The platform's delta is what it moved in its last physics step, so this body moves by the
        // same amount as the platform each physics tick.
        GetComponent<Rigidbody>().MovePosition(
        	transform.position + m_Platform.positionDelta
        );
    }

    public void Follow(MovingPlatform p)
    {
    	// Only the first platform is kept; a second Follow is ignored until UnFollow is called
    	// with that first platform.
    	if(m_Platform == null)
    	{
    		m_Platform = p;
    	}
    }

    public void UnFollow(MovingPlatform p)
    {
    	if(m_Platform == p)
    	{
    		m_Platform = null;
    	}
    }
}
