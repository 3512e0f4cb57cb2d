/*
 * Pulls objects tagged "Follower" toward this field's centre while they stay in its trigger. When
 * a "Ball" enters, it makes the field's parent the player's current planet and switches the player
 * to idle.
 */
using UnityEngine;

namespace SpaceFling
{
  public class GravityField : MonoBehaviour
  {
    protected float m_GravityAcceleration = 30f;

    void ApplyGravity(GameObject i_obj)
    {
      Vector3 direction = this.gameObject.transform.position - i_obj.transform.position;
      // The direction is normalized, so the pull is a fixed 30 units/s² at any distance, and
      // ForceMode.Acceleration ignores mass.
      i_obj.GetComponent<Rigidbody>().AddForce(direction.normalized * m_GravityAcceleration, ForceMode.Acceleration);
    }

    void OnTriggerStay(Collider col)
    {
      if (col.gameObject.tag == "Follower")
        ApplyGravity(col.gameObject);
    }

    void OnTriggerEnter(Collider col)
    {
      if (col.gameObject.tag == "Ball")
      {
        col.transform.parent.gameObject.GetComponent<PopController>().CurrentPlanet = this.transform.parent.gameObject;
        col.transform.parent.gameObject.GetComponent<PopController>().SetIdleState();
        col.transform.parent.gameObject.GetComponent<PopController>().m_LandFollowers = true;
      }
    }
  }
}
