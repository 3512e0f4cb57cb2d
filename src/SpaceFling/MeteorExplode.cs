/*
 * Handles an obstacle, set as either a meteor or a ring, when the player ("Ball") or a follower
 * ("Follower") touches it. The obstacle is always destroyed, and the outcome depends on whether
 * the toucher is spinning. A spinning hit on a meteor scores points, plays success audio and
 * increments GameManager.RingsPickedUp. Any other hit plays the explosion and awards default
 * points; for meteors only, it also stuns the player or detaches the follower.
 */
using System.Collections.Generic;
using UnityEngine;
using Uno;

namespace SpaceFling
{
  public class MeteorExplode : MonoBehaviour
  {

    protected enum ObjectType
    {
      Meteor,
      Ring
    }

    [SerializeField]
    protected ObjectType m_DestructibleType = ObjectType.Meteor;

    [SerializeField]
    protected GameObject m_ExplosionParticles;

    [SerializeField]
    protected GameObject m_SpinExplosionParticles;

    [SerializeField]
    protected int m_Points = 50;

    [SerializeField]
    protected List<GameObject> m_Asteroid;

    private void Start()
    {
      // Hides the first model, then shows one picked at random from all entries; index 0 can be
      // picked again, and the list needs at least one entry.
      m_Asteroid[0].SetActive(false);

      int randomIndex = UnityEngine.Random.Range(0, m_Asteroid.Count);
      m_Asteroid[randomIndex].SetActive(true);
    }

    void Update()
    {

    }

    void OnTriggerEnter(Collider col)
    {
      if (col.gameObject.tag == "Ball")
      {
        // Unity destroys the object at the end of the frame, so the rest of this method still
        // runs.
        Destroy(this.gameObject);

        // The Ball collider is a child; its parent carries the PopController.
        if (col.transform.parent.gameObject.GetComponent<PopController>().IsSpinning &&
            m_DestructibleType == ObjectType.Meteor)
        {
          if (m_SpinExplosionParticles != null)
            Instantiate(m_SpinExplosionParticles, this.transform.position, Quaternion.identity).
              GetComponentInChildren<ParticleSystem>().Play();

          GetComponent<PointsManager>().Points(m_Points);
          AudioManager.Instance.PlaySoundChannel("OutToLaunch_Commentary_SmashThroughMeteor", AudioManager.eChannel.VO);

          AudioManager.Instance.PlaySound("SE_MeteorExplodeSuccess", 2);

          GameManager.s_Instance.RingsPickedUp++;
        }//Single pushpop hit with meteor
        else
        {
          Instantiate(m_ExplosionParticles, this.transform.position, Quaternion.identity).
            GetComponentInChildren<ParticleSystem>().Play();

          GetComponent<PointsManager>().Points();
          AudioManager.Instance.PlaySoundChannel("OutToLaunch_Commentary_HitByMeteor", AudioManager.eChannel.VO);

          AudioManager.Instance.PlaySound("SE_MeteorExplodeFail", 2);

          // Rings reach this branch on every hit, since the spin branch needs a meteor, so a ring
          // only explodes and scores.
          if (m_DestructibleType == ObjectType.Meteor)
            col.transform.parent.gameObject.GetComponent<PopController>().DisableControl();
        }
      }

      if (col.gameObject.tag == "Follower")
      {
        Destroy(this.gameObject);
        AudioManager.Instance.PlaySoundChannel("OutToLaunch_Commentary_AstronautSmashesThroughMeteorForYou", AudioManager.eChannel.VO);
        if (col.transform.gameObject.GetComponent<FloatingPushPopController>().IsSpinning &&
            m_DestructibleType == ObjectType.Meteor)
        {
          if(m_SpinExplosionParticles != null)
            Instantiate(m_SpinExplosionParticles, this.transform.position, Quaternion.identity).
              GetComponentInChildren<ParticleSystem>().Play();

          // Followers score a fixed 50 here rather than m_Points.
          GetComponent<PointsManager>().Points(50);
          AudioManager.Instance.PlaySound("SE_MeteorExplodeSuccess", 1);

          GameManager.s_Instance.RingsPickedUp++;
        }
        else
        {
          Instantiate(m_ExplosionParticles, this.transform.position, Quaternion.identity).
            GetComponentInChildren<ParticleSystem>().Play();

          GetComponent<PointsManager>().Points();
          AudioManager.Instance.PlaySoundChannel("OutToLaunch_Commentary_LoseAstronaut", AudioManager.eChannel.VO);
          AudioManager.Instance.PlaySound("SE_LosePushPop", 1);

          // A failed follower hit on a meteor detaches that follower from its spring.
          if (m_DestructibleType == ObjectType.Meteor)
            col.transform.gameObject.GetComponent<FloatingPushPopController>().DetachSpring();
        }
      }
    }
  }
}
