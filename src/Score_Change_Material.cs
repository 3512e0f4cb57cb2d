/*
 * Flashes this object green when a ball hits it. On a collision with an object that has a Ball
 * component, it can also play confetti, which stops 1 second after the material step. For example,
 * with WaitTime 0.3 the object turns red at 0.3 s and the confetti stops at 1.3 s. Trigger entries
 * by a "Ball"-tagged object flash and revert without confetti.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Uno;

public class Score_Change_Material : MonoBehaviour
{
    [SerializeField] Material Red, Green;
    [SerializeField] bool WantConfetti = true;
    [SerializeField] bool ChangeMaterialBack = true;
    [SerializeField] float WaitTime = 0.3f;

    [SerializeField] ParticleSystem Confetti;
    private IEnumerator OnCollisionEnter(Collision col)
    {   
        if(col.gameObject.GetComponent<Ball>() != null)
        {
            gameObject.GetComponent<Renderer>().material = Green;
            if (WantConfetti)
            {
                Confetti.Play();
            }
            // With ChangeMaterialBack false the object stays green, and the confetti stops at 1
            // second.
            if (ChangeMaterialBack)
            {
                yield return new WaitForSeconds(WaitTime);
                gameObject.GetComponent<Renderer>().material = Red;
            }
            yield return new WaitForSeconds(1);

            if (WantConfetti)
            {
                Confetti.Stop();
            }
        }
        
    }

    private IEnumerator OnTriggerEnter(Collider col)
    {
        if (col.tag == "Ball")
        {
            gameObject.GetComponent<Renderer>().material = Green;
            yield return new WaitForSeconds(WaitTime);
            gameObject.GetComponent<Renderer>().material = Red;

        }
    }

}
