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

    // Set once this pin has added to the shared count; cleared when the count is reset.
    private bool counted;
    private int countedAt;

    private void Update()
    {
        if (counted && countedAt > 0 && ParentObj.GetComponent<Pong_PushPop_GrandPrize>().PushPopsHit < countedAt)
        {
            counted = false;
            countedAt = 0;
        }
    }

    /// <summary>
    /// Runs as a coroutine, so the half-second wait lets the hit effect play before the pin falls.
    /// </summary>
    private IEnumerator OnCollisionEnter(Collision col)
    {
        if (col.gameObject.GetComponent<Ball>() != null && !counted)
        {
            counted = true;
            TargetHitEffect.Play();
            yield return new WaitForSeconds(0.5f);

            gameObject.GetComponent<Animation>().CrossFade(FallingAnimation);

            Pong_PushPop_GrandPrize GreenScript = ParentObj.GetComponent<Pong_PushPop_GrandPrize>();
            // The count rises only after the 0.5 second wait, and each pin counts once
            // until the shared count is reset.
            GreenScript.PushPopsHit++;
            countedAt = GreenScript.PushPopsHit;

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
