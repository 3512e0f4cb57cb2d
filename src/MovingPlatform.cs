/*
 * Records the object's movement per physics step and hands itself to any touching PlatformFollow
 * component, through Follow on contact and UnFollow when contact ends.
 */
using UnityEngine;

public class MovingPlatform : MonoBehaviour
{
    public Vector3 positionDelta;
    /// <summary>
    /// Starts at zero, so the first delta is the whole starting position.
    /// </summary>
    Vector3 oldPosition;

    void FixedUpdate()
    {
        positionDelta = transform.position - oldPosition;
        oldPosition = transform.position;
    }

    void OnCollisionEnter(Collision c)
    {
        PlatformFollow follower = c.gameObject.GetComponent<PlatformFollow>();
        if(follower == null)
        {
            return;
        }

        follower.Follow(this);
    }

    void OnCollisionExit(Collision c)
    {
        PlatformFollow follower = c.gameObject.GetComponent<PlatformFollow>();
        if(follower == null)
        {
            return;
        }

        follower.UnFollow(this);
    }
}
