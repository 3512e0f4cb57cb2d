/*
 * Counts ball hits on a spinning target and lights one indicator per hit. On the third hit, while
 * BallsSpawned is below 4, it starts CallBlackHole. That coroutine resets the hit count, raises
 * BallsSpawned, plays a pick-up animation and commentary, and five seconds later activates the
 * black hole and hides the sphere.
 */
using System.Collections;
using System.Collections.Generic;
using Uno;
using UnityEngine;

public class Shield_Script : MonoBehaviour
{
    #region SERIALZIED FIELDS - Properties visible from the Unity Editor
    [SerializeField]
    GameObject Three;

    [SerializeField]
    GameObject Two;

    [SerializeField]
    GameObject One;

    [SerializeField]
    GameObject ThreeLit;

    [SerializeField]
    GameObject TwoLit;

    [SerializeField]
    GameObject OneLit;

    int HitsTaken;

    [SerializeField]
    GameObject CopterSphere;

    [SerializeField]
    GameObject GPSphere;

    [SerializeField]
    GameObject BlackHole;

    [SerializeField]
    public int BallsSpawned = 1;

    [SerializeField]
    GameObject SpinnerFlashObj;

    [SerializeField]
    Animator SpinnerAnimation;

    [SerializeField]
    float Importance = 100f;

    [SerializeField]
    AudioManager.ePriority SoundPriority;

    [SerializeField]
    string SoundGroup;

    [SerializeField]
    float WaitTimeVO;
    #endregion
    private void Start()
    {
        gameObject.GetComponent<Animator>().Play("SpinnerSpin");
    }

    void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.GetComponent<Ball>() != null)
        {
            Debug.Log("Flash Spinner");
            SpinnerAnimation.Play("SpinnerFlash");
            // Only objects with a Ball component count, and each counted hit also replays the
            // flash animation.
            HitsTaken = HitsTaken + 1;
        }
    }

    void Update()
    {
        // CallBlackHole clears HitsTaken before its first yield, and StartCoroutine runs that far
        // at once, so this branch starts one coroutine per third hit rather than one per frame.
        if (HitsTaken == 3)
        {
            Three.SetActive(false);
            ThreeLit.SetActive(true);
      

            // Starting from 1, BallsSpawned reaches 4 after three black-hole calls; after that a
            // third hit only lights the indicator.
            if(BallsSpawned < 4)
            {
                StartCoroutine(CallBlackHole());
            }

        }

        if (HitsTaken == 2)
        {
            Two.SetActive(false);
           TwoLit.SetActive(true);

        }

        if (HitsTaken == 1)
        {
            One.SetActive(false);
            OneLit.SetActive(true);
            
        }

        if (BallsSpawned < 0)
        {
            BallsSpawned = 0;
        }


  

    }

    IEnumerator CallBlackHole()
    {
        HitsTaken = 0;
        BallsSpawned = BallsSpawned + 1;
        yield return new WaitForSeconds(1f);
        CopterSphere.GetComponent<Animation>().CrossFade("Pick Up Center Sphere");
        AudioManager.Instance.PlaySoundChannel("SmorgasBall_Commentary_ExtraBoardElementDropped", Uno.AudioManager.eChannel.VO, SoundPriority, Importance, WaitTimeVO, null);
        yield return new WaitForSeconds(5f);
        BlackHole.SetActive(true);
        GPSphere.SetActive(false);
    }
}
