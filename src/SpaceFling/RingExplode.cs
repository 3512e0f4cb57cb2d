/*
 * Destroys this ring when the player or a follower touches it, spawning explosion particles with
 * the ring's rotation and awarding PointsManager's default points; only the player's touch also
 * plays the ring-bonus commentary.
 */
using UnityEngine;
using Uno;

namespace SpaceFling
{
  public class RingExplode : MonoBehaviour
  {

    [SerializeField]
    protected GameObject m_ExplosionParticles;

    void OnTriggerEnter(Collider col)
    {
      if (col.gameObject.tag == "Ball")
      {
        // Destruction is deferred to the end of the frame, so the position read below is still
        // valid.
        Destroy(this.gameObject);
        AudioManager.Instance.PlaySoundChannel("OutToLaunch_Commentary_RingBonus", AudioManager.eChannel.VO, AudioManager.ePriority.LOW, 10);
        Instantiate(m_ExplosionParticles, this.transform.position, this.transform.rotation).
          GetComponentInChildren<ParticleSystem>().Play();

        GetComponent<PointsManager>().Points();
      }
      else if (col.gameObject.tag == "Follower")
      {
        Destroy(this.gameObject);
        Instantiate(m_ExplosionParticles, this.transform.position, this.transform.rotation).
        GetComponentInChildren<ParticleSystem>().Play();
        GetComponent<PointsManager>().Points();
      }
    }
  }
}
