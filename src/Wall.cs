/*
 * On collision with an object carrying a Ball component, spawns a hit effect and strips the ball's
 * vertical velocity. It then pushes the ball with a force of magnitude thrust along the collision
 * impulse direction, plays a random clip from HitSounds, and hides the effect one second later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Uno;
using UnityEngine;


//bounce the ball
public class Wall : MonoBehaviour
{
    public float thrust = 10.0f;

    [SerializeField]
    float bounceAngle = 90.0f;

    [SerializeField]
    AudioClip[] HitSounds;

    [SerializeField]
    GameObject BallHitEffect;

    IEnumerator OnCollisionEnter(Collision col)
    {
        //check for ball and bounce
        if (col.gameObject.GetComponent<Ball>() != null)
        {
            GameObject BallHitClone;
            BallHitClone = Instantiate(BallHitEffect, col.gameObject.transform.position, col.gameObject.transform.rotation);

            Rigidbody rb = col.gameObject.GetComponent<Rigidbody>();

            //force a bounce
            Vector3 inVelocity = rb.velocity;

            Vector3 inDirection = col.impulse.normalized;

            // Zeroing y keeps the ball moving in the horizontal plane after the hit.
            if (inVelocity.y != 0.0f)
            {
                inVelocity.y = 0.0f;
                rb.velocity = inVelocity;
            }
            float fangle = (Vector3.Dot(inVelocity.normalized, inDirection) > 0.9f) ? bounceAngle : 0.0f;

            //Override
            fangle = 0f;

            Quaternion qTowards = Quaternion.LookRotation(inDirection);


            Quaternion qJitter = Quaternion.Euler(0.0f, UnityEngine.Random.Range(-fangle, fangle), 0.0f);

            
            // The rotation turns the forward vector (0, 0, thrust) onto the impulse direction, so
            // with thrust 10 the force has length 10 along that direction.
            Vector3 velocity = qTowards * qJitter * new Vector3(0f, 0f, thrust);

            col.gameObject.GetComponent<Rigidbody>().AddForce(velocity, ForceMode.Force);

            gameObject.GetComponent<AudioSource>().PlayOneShot(HitSounds[UnityEngine.Random.Range(0, HitSounds.Length)]);

            yield return new WaitForSeconds(1f);
            // The clone is deactivated, not destroyed, so each hit leaves one inactive effect
            // object in the scene.
            BallHitClone.gameObject.SetActive(false);
        }




    }
}
