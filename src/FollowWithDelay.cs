/*
 * Stores an inspector-set target transform, a dampening value and a flag for ignoring the Y axis.
 */
using UnityEngine;

public class FollowWithDelay : MonoBehaviour
{
    [SerializeField] protected Transform m_target;
    [SerializeField] protected float m_dampening;
    [SerializeField] protected bool m_ignoreY;
 
    private void Update()
    {
    }
}//end of FollowWithDelay
