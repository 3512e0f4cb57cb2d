/*
 * Runs the twirl sequence when a "Ball"-tagged object enters the sensor trigger. The ball is
 * swapped for a twirling copy and a gate holds it. Confetti plays while three score objects spawn
 * 0.3 seconds apart. After 4.2 seconds the gate opens, a new PongBall is spawned and the copy is
 * removed.
 */
using UnityEngine;
using System.Collections;
using Uno;

//This script spawns balls from the ball twirly
public class TwirlyWirly : MonoBehaviour
{
    [SerializeField]
    GameObject TwirlyBall;

    [SerializeField]
    Rigidbody PongBall;

    [SerializeField]
    Transform BallTwirlySpawnTransform;

    [SerializeField]
    ParticleSystem Confetti;

    [SerializeField]
    GameObject TwirlyGateCollider;

    [SerializeField]
    GameObject ScoreSpawn;

    bool twirling = false;

    IEnumerator OnTriggerEnter(Collider otherObj)
    {
        //Once the ball hits the sensor plate, it is sent to twirl
        if (twirling == false && otherObj.tag == "Ball")
        {
          

            Debug.Log("Start the twirl");
            // The flag turns away further balls until the sequence ends.
            twirling = true;

            GameObject TwirlyBallClone;

            TwirlyBallClone = Instantiate(TwirlyBall, otherObj.gameObject.transform.position, otherObj.gameObject.transform.rotation);

            Destroy(otherObj.gameObject);

            //Turn on Gate Collider to stop ball from falling

            gameObject.GetComponent<Collider>().enabled = false;

            // The sensor stays disabled for the whole sequence and is restored as a trigger only
            // at the end.
            gameObject.GetComponent<Collider>().isTrigger = false;

            TwirlyGateCollider.SetActive(true);

            yield return new WaitForSeconds(2f);
            Confetti.Play();
            Instantiate(ScoreSpawn, TwirlyBallClone.gameObject.transform.position, TwirlyBallClone.gameObject.transform.rotation);
            yield return new WaitForSeconds(.3f);
            Instantiate(ScoreSpawn, TwirlyBallClone.gameObject.transform.position, TwirlyBallClone.gameObject.transform.rotation);
            yield return new WaitForSeconds(.3f);
            Instantiate(ScoreSpawn, TwirlyBallClone.gameObject.transform.position, TwirlyBallClone.gameObject.transform.rotation);

            yield return new WaitForSeconds(.3f);
            Confetti.Stop();
            yield return new WaitForSeconds(1.3f);


            // Time since entry: 2 + 0.3 + 0.3 + 0.3 + 1.3 = 4.2 seconds.
            twirling = false;
            TwirlyGateCollider.SetActive(false);

            Debug.Log("New Ball Spawned");

            Instantiate(PongBall, BallTwirlySpawnTransform.transform.position, BallTwirlySpawnTransform.transform.rotation);

          
            Destroy(TwirlyBallClone);

            yield return new WaitForSeconds(.5f);

            // The sensor comes back 0.5 seconds after the new ball spawns, 4.7 seconds after
            // entry.
            gameObject.GetComponent<Collider>().enabled = true;

            gameObject.GetComponent<Collider>().isTrigger = true;
        }


    }
}
