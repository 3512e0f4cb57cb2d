/*
 * Turns lit letter targets into a growing score multiplier. When all three letter lights are on,
 * Update switches them off and starts EarnMultiplier, which half a second later plays a sound and
 * raises the shared AllLettersHit count. Each count from 1 to 4 lights the next multiplier
 * indicator, and counts 1 and 2 also open trapdoors and enable ground bumpers. The highest lit
 * indicator sets the global ScoreTarget.multiplier, and reaching the x5 indicator spawns three
 * extra balls once.
 */
using System.Collections;
using System.Collections.Generic;
using Uno;
using UnityEngine;

public class Score_Multiplier : MonoBehaviour
{
    //score light 

    #region SERIALZIED FIELDS - Properties visible from the Unity Editor
    [SerializeField]
    GameObject VLit;

    [SerializeField]
    GameObject GLit;

    [SerializeField]
    GameObject SLit;

    [SerializeField]
    GameObject X2lit;

    [SerializeField]
    GameObject X3lit;

    [SerializeField]
    GameObject X4lit;

    [SerializeField]
    GameObject X5lit;

    /// <summary>
    /// Static, so the count is shared by every instance; it is cleared when an instance wakes. The
    /// SerializeField attribute has no effect on a static field.
    /// </summary>
    [SerializeField]
    public static int AllLettersHit;

    [SerializeField]
    GameObject TopLeftGroundBumpers;

    [SerializeField]
    GameObject BottomLeftGroundBumpers;

    [SerializeField]
    GameObject BumperTrapDoor1;

    [SerializeField]
    GameObject BumperTrapDoor2;

    [SerializeField]
    GameObject BumperTrapDoor3;

    [SerializeField]
    GameObject BumperTrapDoor4;

    [SerializeField]
    GameObject BumperTrapDoor5;

    bool BallsSpawned = false;

    [SerializeField]
    GameObject BallS;

    [SerializeField]
    Transform RightSpinner;

    [SerializeField]
    Transform MiddleSpinner;

    [SerializeField]
    Transform LeftSpinner;

    [SerializeField]
    AudioSource MultiplierEarned;

    [SerializeField]
    private Shield_Script Spinner;

    #endregion

    /// <summary>
    /// After half a second, plays the sound and bumps the count; the lights were already switched
    /// off in Update.
    /// </summary>
    IEnumerator EarnMultiplier()
    {
        yield return new WaitForSeconds(.5f);
        MultiplierEarned.Play();
        AllLettersHit = AllLettersHit + 1;


    }


    private void Awake()
    {
        AllLettersHit = 0;
    }

    void Update()
    {
        // Switching the letters off in the same frame keeps this branch from starting a second
        // coroutine on the next frame, so one full set of letters earns one increment.
        if (VLit.activeSelf && GLit.activeSelf && SLit.activeSelf)
        {
            VLit.SetActive(false);
            GLit.SetActive(false);
            SLit.SetActive(false);

            StartCoroutine(EarnMultiplier());


        }

        // These checks run on every frame while the count holds its value, not only on the frame
        // it changes.
        if (AllLettersHit == 1)
        {
            X2lit.SetActive(true);
            BumperTrapDoor1.GetComponent<Animation>().Play("BumperTrapDoorOpen");
            BumperTrapDoor2.GetComponent<Animation>().Play("BumperTrapDoorOpen");
            BottomLeftGroundBumpers.SetActive(true);
        }

        if (AllLettersHit == 2)
        {
            X3lit.SetActive(true);
            BumperTrapDoor3.GetComponent<Animation>().Play("BumperTrapDoorOpen");
            BumperTrapDoor4.GetComponent<Animation>().Play("BumperTrapDoorOpen");
            BumperTrapDoor5.GetComponent<Animation>().Play("BumperTrapDoorOpen");
            TopLeftGroundBumpers.SetActive(true);
        }

        if (AllLettersHit == 3)
        {
            X4lit.SetActive(true);
        }

        if (AllLettersHit == 4)
        {
            X5lit.SetActive(true);
        }

        #region Score Multiplier

        // The checks run in ascending order, so the last active indicator wins: with X2 and X3
        // both lit, the multiplier ends at 3.
        if (X2lit.activeSelf)
        {
            ScoreTarget.multiplier = 2;


        }

        if (X3lit.activeSelf)
        {
            ScoreTarget.multiplier = 3;
        }

        if (X4lit.activeSelf)
        {
            ScoreTarget.multiplier = 4;
        }

        if (X5lit.activeSelf)
        {
            ScoreTarget.multiplier = 5;

            // The flag keeps the spawn coroutine from restarting on every frame that X5 stays lit;
            // it is never reset here, so the balls spawn once per instance.
            if (!BallsSpawned)
            {
                BallsSpawned = true;
                StartCoroutine(SpawnBalls());
            }
        }
        #endregion


    }

    /// <summary>
    /// Drops one ball at each spinner, left, middle then right, at 3, 4 and 5 seconds after the
    /// coroutine starts.
    /// </summary>
    IEnumerator SpawnBalls()
    {

        yield return new WaitForSeconds(3f);
        Instantiate(BallS, LeftSpinner.transform.position, LeftSpinner.transform.rotation);

        yield return new WaitForSeconds(1f);
        Instantiate(BallS, MiddleSpinner.transform.position, MiddleSpinner.transform.rotation);

        yield return new WaitForSeconds(1f);
        Instantiate(BallS, RightSpinner.transform.position, RightSpinner.transform.rotation);

    }
}
