/*
 * When the player lands, this stops the flight path, hands the player to this planet's slingshot,
 * resets the follower chain and scores by how close to centre the player held the character. A
 * landing follower is detached, settled on this planet and awarded fixed points.
 */
using UnityEngine;
using Uno;

namespace SpaceFling
{
  public class PlanetController : MonoBehaviour
  {
    protected int m_MaxScoreBasedOnDistance = 100;

    [SerializeField]
    private int m_LandingPushpopPoints = 50;


    [SerializeField]
    private GameObject m_Sling;
    void OnCollisionEnter(Collision col)
    {
      if (col.gameObject.tag == "Ball")
      {
        col.transform.parent.gameObject.GetComponent<PopController>().EndCurrentPath();
        m_Sling.GetComponent<Slingshot>().SetLaunchObject(col.transform.parent.gameObject);
        col.transform.gameObject.GetComponent<PushPopChainController>().ResetChain();
        int distanceFromCenter = (int)(2 * col.transform.parent.gameObject.GetComponent<PopController>().GetDistanceFromCenter());
        // Example: a distance of 3.4 doubles to 6.8 and truncates to 6, scoring 100 − 30 = 70;
        // each half unit off centre costs 5 points.
        int score = m_MaxScoreBasedOnDistance - 5 * distanceFromCenter;
        AudioManager.Instance.PlaySound("SE_Landing", 2);
        col.transform.gameObject.GetComponent<PointsManager>().Points(score);
      }

      if (col.transform.tag == "Follower")
      {
        col.transform.gameObject.GetComponent<FloatingPushPopController>().DetachSpring();
        col.transform.gameObject.GetComponent<FloatingPushPopController>().CurrentPlanet = this.gameObject;
        col.transform.gameObject.GetComponent<Rigidbody>().Sleep();
        col.transform.gameObject.GetComponent<PointsManager>().Points(m_LandingPushpopPoints);
      }
    }
  }
}
