using UnityEngine;

public class DestroyAfter : MonoBehaviour
{
  public float m_Delay = 2.0f;

  // Use this for initialization
  void Start()
  {
    // The delay is in seconds and counts from Start.
    GameObject.Destroy( gameObject, m_Delay );
  }
}
