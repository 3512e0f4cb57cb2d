using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Uno;
    //Handles each individual pin and its cubes
public class Pong_PushPop_GrandPrize_Collide : MonoBehaviour
{

        [SerializeField] Pong_PushPop_GrandPrize ParentScript;
        [SerializeField] GameObject ParentObj;
        [SerializeField] string FallingAnimation;
        [SerializeField] ParticleSystem TargetHitEffect;
        [SerializeField] Animator PinAnimation;

    /// <summary>
    /// Runs as a coroutine, so the half-second wait lets the hit effect play before the pin falls.
    /// </summary>
    private IEnumerator OnCollisionEnter(Collision col)
    {
        if (col.gameObject.GetComponent<Ball>() != null)
        {
            TargetHitEffect.Play();
            yield return new WaitForSeconds(0.5f);

            gameObject.GetComponent<Animation>().CrossFade(FallingAnimation);

            Pong_PushPop_GrandPrize GreenScript = ParentObj.GetComponent<Pong_PushPop_GrandPrize>();
            // The count rises only after the 0.5 second wait, and every ball collision counts,
            // even repeat hits on a pin that is already down.
            GreenScript.PushPopsHit++;

            // The pin that scores the third hit raises itself at once instead of waiting for the
            // parent's Update.
            if (GreenScript.PushPopsHit >= 3)
            {

                Debug.Log("Pins Coming back up.");
                gameObject.GetComponent<Animation>().Play("PinReturn");
            }

        }

    }

}
