/*
 * When the pose root it sits on is destroyed, tells each T5HeadFollower below it to return to its
 * original parent.
 */
using UnityEngine;

public class T5HeadFollowerHelper : MonoBehaviour
{
    void OnDestroy()
    {
        T5HeadFollower[] headFollowers = GetComponentsInChildren<T5HeadFollower>();
        for (int i = 0; i < headFollowers.Length; ++i)
        {
            headFollowers[i].ReturnToOriginalParent();
        }
    }
}
