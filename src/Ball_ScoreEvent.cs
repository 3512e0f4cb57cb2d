/*
 * Takes a ball into a pipe and brings out a replacement. On entry the pipe lights up, the ball is
 * hidden, and a level-specific pipe-ball prefab plays AnimationName here for WaitTime seconds.
 * That prefab is then destroyed and a new level-specific ball is created at EndSpawnLocation. The
 * level is Score_Multiplier.AllLettersHit: 0 to 3 pick the Level1 to Level4 prefabs and 4 or more
 * picks Level5.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Ball_ScoreEvent : MonoBehaviour
{
    //The ball will then be instantiated at this spot
    [SerializeField] private Transform EndSpawnLocation;
    /// <summary>
    /// Seconds the pipe animation runs before the playable ball appears.
    /// </summary>
    [SerializeField] private float WaitTime = 3f;
    [SerializeField] private GameObject Level1PipeBallPrefab;
    [SerializeField] private GameObject Level2PipeBallPrefab;
    [SerializeField] private GameObject Level3PipeBallPrefab;
    [SerializeField] private GameObject Level4PipeBallPrefab;
    [SerializeField] private GameObject Level5PipeBallPrefab;

    [SerializeField] private GameObject PipeBall;
    [SerializeField] private GameObject Level1BallPrefab;
    [SerializeField] private GameObject Level2BallPrefab;
    [SerializeField] private GameObject Level3BallPrefab;
    [SerializeField] private GameObject Level4BallPrefab;
    [SerializeField] private GameObject Level5BallPrefab;

    [SerializeField] private string AnimationName;
    [SerializeField] private Material PipeLight;
    [SerializeField] private GameObject Pipe;
    /// <summary>
    /// Set false inside whichever branch runs. If AllLettersHit changes during the wait, for
    /// example from 1 to 2, the later branch for 2 is skipped, so one entry spawns one ball.
    /// </summary>
    private bool SpawnNewBall = true;

    IEnumerator OnTriggerEnter(Collider other)
    {
        if (other.tag == "Ball")
        {
            
                Pipe.GetComponent<Renderer>().material = PipeLight;
                // Making the collider solid stops further trigger entries during the sequence, so
                // other balls bounce off until isTrigger is set true again.
                gameObject.GetComponent<Collider>().isTrigger = false;
                // The entering ball is only deactivated, not destroyed.
                other.gameObject.SetActive(false);
                other.gameObject.GetComponent<TrailRenderer>().enabled = false;
            
            if (Score_Multiplier.AllLettersHit == 0 && SpawnNewBall == true)
            {
                SpawnNewBall = false;
                GameObject PipeBallPrefabClone;
                PipeBallPrefabClone = Instantiate(Level1PipeBallPrefab, gameObject.transform.position, gameObject.transform.rotation);
                PipeBallPrefabClone.GetComponent<Animation>().Play(AnimationName);
                // The coroutine pauses here; the prefab is destroyed and the ball spawned only
                // after WaitTime.
                yield return new WaitForSeconds(WaitTime);

                Destroy(PipeBallPrefabClone.gameObject);
                Instantiate(Level1BallPrefab, EndSpawnLocation.transform.position, EndSpawnLocation.transform.rotation);
                gameObject.GetComponent<Collider>().isTrigger = true;
            }

            if (Score_Multiplier.AllLettersHit == 1 && SpawnNewBall == true)
            {
                SpawnNewBall = false;
                GameObject PipeBallPrefabClone;
                PipeBallPrefabClone = Instantiate(Level2PipeBallPrefab, gameObject.transform.position, gameObject.transform.rotation);
                PipeBallPrefabClone.GetComponent<Animation>().Play(AnimationName);
                yield return new WaitForSeconds(WaitTime);

                Destroy(PipeBallPrefabClone.gameObject);
                Instantiate(Level2BallPrefab, EndSpawnLocation.transform.position, EndSpawnLocation.transform.rotation);
                gameObject.GetComponent<Collider>().isTrigger = true;
            }

            if (Score_Multiplier.AllLettersHit == 2 && SpawnNewBall == true)
            {
                SpawnNewBall = false;
                GameObject PipeBallPrefabClone;
                PipeBallPrefabClone = Instantiate(Level3PipeBallPrefab, gameObject.transform.position, gameObject.transform.rotation);
                PipeBallPrefabClone.GetComponent<Animation>().Play(AnimationName);
                yield return new WaitForSeconds(WaitTime);

                Destroy(PipeBallPrefabClone.gameObject);
                Instantiate(Level3BallPrefab, EndSpawnLocation.transform.position, EndSpawnLocation.transform.rotation);
                gameObject.GetComponent<Collider>().isTrigger = true;
            }

            if (Score_Multiplier.AllLettersHit == 3 && SpawnNewBall == true)
            {
                SpawnNewBall = false;
                GameObject PipeBallPrefabClone;
                PipeBallPrefabClone = Instantiate(Level4PipeBallPrefab, gameObject.transform.position, gameObject.transform.rotation);
                PipeBallPrefabClone.GetComponent<Animation>().Play(AnimationName);
                yield return new WaitForSeconds(WaitTime);

                Destroy(PipeBallPrefabClone.gameObject);
                Instantiate(Level4BallPrefab, EndSpawnLocation.transform.position, EndSpawnLocation.transform.rotation);
                gameObject.GetComponent<Collider>().isTrigger = true;
            }

            if (Score_Multiplier.AllLettersHit >= 4 && SpawnNewBall == true)
            {
                SpawnNewBall = false;
                GameObject PipeBallPrefabClone;
                PipeBallPrefabClone = Instantiate(Level5PipeBallPrefab, gameObject.transform.position, gameObject.transform.rotation);
                PipeBallPrefabClone.GetComponent<Animation>().Play(AnimationName);
                yield return new WaitForSeconds(WaitTime);

                Destroy(PipeBallPrefabClone.gameObject);
                Instantiate(Level5BallPrefab, EndSpawnLocation.transform.position, EndSpawnLocation.transform.rotation);

               gameObject.GetComponent<Collider>().isTrigger = true;
            }

           // Re-armed after any branch finishes, ready for the next ball.
           SpawnNewBall = true;
        }

    }

}
