/*
 * Restarts the sibling Animation component from its start each time a StartGame message reaches
 * this object.
 */
using UnityEngine;

public class AnimationSync : MonoBehaviour
{
    Animation m_Animation;

    void Awake()
    {
        if (m_Animation == null)
            m_Animation = GetComponent<Animation>();
    }

    void StartGame()
    {
        m_Animation.Rewind();
        m_Animation.Play();
    }

}
