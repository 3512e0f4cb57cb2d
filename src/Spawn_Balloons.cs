/*
 * Launches animated balloons beside the player. Start runs one timed sequence of four launches
 * spaced by random whole-second delays. A "Player"-tagged collider entering the trigger launches
 * one more balloon a second later. Each launch instantiates a balloon prefab at the left or right
 * spawn point and plays that side's movement animation on the clone's Animation component.
 */
using System.Collections;
using UnityEngine;

//Fly in balloons on either side of player
public class Spawn_Balloons : MonoBehaviour
{
    [SerializeField]
    private GameObject Balloon1;

    [SerializeField]
    private GameObject Balloon2;

    [SerializeField]
    private GameObject Balloon3;

    [SerializeField]
    private Transform BalloonSpawnLocationLeft;

    [SerializeField]
    private Transform BalloonSpawnLocationRight;

    enum Balloons
    {
        Balloon1Left,
        Balloon2Left,
        Balloon3Left,
        Balloon1Right,
        Balloon2Right,
        Balloon3Right
    }

    /// <summary>
    /// Runs once per object, not in a loop: the coroutine ends after the fourth launch, so Start
    /// launches four balloons, spread over roughly 55 to 81 seconds.
    /// </summary>
    private IEnumerator Start()
    {
      
            //range of 10 - 20 seconds apart
            yield return new WaitForSeconds(UnityEngine.Random.Range(10, 20));

            // Random.Range with int arguments excludes the maximum, so i is 0, 1 or 2, and the
            // matching case launches the first, second or third balloon prefab from the left spawn
            // point.
            int i = UnityEngine.Random.Range(0, 3);

            switch (i)
            {
                case 0:
                    LaunchBalloon1Left();
                    break;

                case 1:
                    LaunchBalloon2Left();
                    break;

                case 2:
                    LaunchBalloon3Left();
                    break;

                case 3:
                    LaunchBalloon1Right();
                    break;

                case 4:
                    LaunchBalloon2Right();
                    break;

                case 5:
                    LaunchBalloon3Right();
                    break;

            }

            // Under the same integer rule, this wait is 10 to 19 whole seconds before the second
            // launch.
            yield return new WaitForSeconds(UnityEngine.Random.Range(10, 20));

            // b, and a and c below, are chosen the same way as i.
            int b = UnityEngine.Random.Range(0, 3);

            switch (b)
            {
                case 0:
                    LaunchBalloon1Left();
                    break;

                case 1:
                    LaunchBalloon2Left();
                    break;

                case 2:
                    LaunchBalloon3Left();
                    break;

                case 3:
                    LaunchBalloon1Right();
                    break;

                case 4:
                    LaunchBalloon2Right();
                    break;

                case 5:
                    LaunchBalloon3Right();
                    break;

            }

            // The third wait is 15 to 19 whole seconds.
            yield return new WaitForSeconds(UnityEngine.Random.Range(15, 20));

            int a = UnityEngine.Random.Range(0, 3);

            switch (a)
            {
                case 0:
                    LaunchBalloon1Left();
                    break;

                case 1:
                    LaunchBalloon2Left();
                    break;

                case 2:
                    LaunchBalloon3Left();
                    break;

                case 3:
                    LaunchBalloon1Right();
                    break;

                case 4:
                    LaunchBalloon2Right();
                    break;

                case 5:
                    LaunchBalloon3Right();
                    break;

            }

            // The last wait is 20 to 24 seconds, and the launch after it ends the sequence.
            yield return new WaitForSeconds(UnityEngine.Random.Range(20, 25));

            int c = UnityEngine.Random.Range(0, 3);

            switch (c)
            {
                case 0:
                    LaunchBalloon1Left();
                    break;

                case 1:
                    LaunchBalloon2Left();
                    break;

                case 2:
                    LaunchBalloon3Left();
                    break;

                case 3:
                    LaunchBalloon1Right();
                    break;

                case 4:
                    LaunchBalloon2Right();
                    break;

                case 5:
                    LaunchBalloon3Right();
                    break;
            }
        
    }

    /// <summary>
    /// Unity runs an OnTriggerEnter that returns IEnumerator as a coroutine, so the one-second wait
    /// does not block, and each separate player entry schedules its own launch.
    /// </summary>
    private IEnumerator OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        { 

            //on collider, spawn 1 balloon!

            yield return new WaitForSeconds(1f);

            // Chosen the same way as in Start, so one of the three balloon prefabs leaves from the
            // left.
            int i = UnityEngine.Random.Range(0, 3);

            switch (i)
            {
                case 0:
                    LaunchBalloon1Left();
                    break;

                case 1:
                    LaunchBalloon2Left();
                    break;

                case 2:
                    LaunchBalloon3Left();
                    break;

                case 3:
                    LaunchBalloon1Right();
                    break;

                case 4:
                    LaunchBalloon2Right();
                    break;

                case 5:
                    LaunchBalloon3Right();
                    break;


            }

          
        }

    }

    /// <summary>
    /// Each launcher clones its prefab at the spawn point's position and rotation. The prefab must
    /// carry an Animation component with the named clip, because the clone's component is fetched
    /// and played without a check.
    /// </summary>
    private void LaunchBalloon1Left()
    {
        GameObject BalloonClone = Instantiate(Balloon1, BalloonSpawnLocationLeft.transform.position, BalloonSpawnLocationLeft.transform.rotation);

        BalloonClone.GetComponent<Animation>().Play("Moving_Balloon_Left");

    }

    private void LaunchBalloon2Left()
    {
        GameObject BalloonClone = Instantiate(Balloon2, BalloonSpawnLocationLeft.transform.position, BalloonSpawnLocationLeft.transform.rotation);

        BalloonClone.GetComponent<Animation>().Play("Moving_Balloon_Left");
    }

    private void LaunchBalloon3Left()
    {
        GameObject BalloonClone = Instantiate(Balloon3, BalloonSpawnLocationLeft.transform.position, BalloonSpawnLocationLeft.transform.rotation);

        BalloonClone.GetComponent<Animation>().Play("Moving_Balloon_Left");
    }


    /// <summary>
    /// The right-side launchers mirror the left ones, using the right spawn point and the
    /// "Moving_Balloon_Right" clip.
    /// </summary>
    private void LaunchBalloon1Right()
    {
        GameObject BalloonClone = Instantiate(Balloon1, BalloonSpawnLocationRight.transform.position, BalloonSpawnLocationRight.transform.rotation);

        BalloonClone.GetComponent<Animation>().Play("Moving_Balloon_Right");
    }

    private void LaunchBalloon2Right()
    {
        GameObject BalloonClone = Instantiate(Balloon2, BalloonSpawnLocationRight.transform.position, BalloonSpawnLocationRight.transform.rotation);

        BalloonClone.GetComponent<Animation>().Play("Moving_Balloon_Right");
    }

    private void LaunchBalloon3Right()
    {
        GameObject BalloonClone = Instantiate(Balloon3, BalloonSpawnLocationRight.transform.position, BalloonSpawnLocationRight.transform.rotation);

        BalloonClone.GetComponent<Animation>().Play("Moving_Balloon_Right");
    }
}
