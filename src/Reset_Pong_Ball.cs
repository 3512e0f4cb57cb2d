/*
 * Handles lost balls outside BallPalooza and acts as the drain trigger that destroys balls
 * entering it. Update searches each frame for "Ball"-tagged objects. When none remain, it emits
 * AddCounter -1, shows the copter ball, plays this object's AudioSourceManager and starts NewBall.
 * NewBall reloads the pusher and shows LaunchBall again after 1.2 seconds so the player can
 * launch.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Uno;

public class Reset_Pong_Ball : MonoBehaviour
{

    [SerializeField] Rigidbody PongBall;
    [SerializeField] GameObject PipeBall;
    [SerializeField] Transform PongBallSpawnTransform, PipeBallSpawnTransform;
    [SerializeField] Rigidbody PongBallSE, PongBallSW;
    [SerializeField] GameObject GPSphere;

    private bool AllBallsOut;
    private enum PongBallDirections { SW, SE };
    /// <summary>
    /// Set by the launch coroutines in Pong_Player_Controls and cleared by the next Update here.
    /// </summary>
    public bool SpawningBall = false;
    [SerializeField] GameObject LaunchBall, CopterLaunchBall;
    [SerializeField] ParticleSystem LaunchBallEffect;
    [SerializeField] GameObject Pusher;

    [SerializeField] float Importance = 100f; //Assigning own priority (for VO)
    [SerializeField] AudioManager.ePriority SoundPriority; // return if lower
    [SerializeField] string SoundGroup;
    [SerializeField] float WaitTimeVO;
    [SerializeField] AudioClip[] MaleBooSounds;
    [SerializeField] AudioClip[] FemaleBooSounds;

    [SerializeField] AudioSourceManager BallsOut;


    void Start()
    {
        SpawningBall = false;
      
    }

    // Update is called once per frame
    void Update()
    {
        // Latched by AllBallsOut, so a life is taken once each time the last ball is gone; the
        // latch clears when a "Ball"-tagged object exists again.
        bool noBalls = GameObject.FindGameObjectsWithTag("Ball").Length == 0;
        if (!noBalls)
        {
            AllBallsOut = false;
        }
        if (noBalls && Pong_Player_Controls.BallPalooza == false && !AllBallsOut)
        {
            AllBallsOut = true;
            Debug.Log("Lost a life");
            SignalManager.Instance.EmitSignal<float>("AddCounter", -1.0f);
            //Spawn Stuffs

            CopterLaunchBall.SetActive(true);
            GetComponent<AudioSourceManager>().Play();

            StartCoroutine(NewBall());
         
        }

        if(SpawningBall == true)
        {
            SpawningBall = false;
        }

    }
    void OnTriggerEnter (Collider otherObj)
    {
        if (otherObj.tag == "Ball")
        {
            AudioManager.Instance.PlaySoundChannel( SoundGroup,
            AudioManager.eChannel.VO,
            SoundPriority, Importance, WaitTimeVO, null );
        
            GameObject[] balls = GameObject.FindGameObjectsWithTag("Ball");
            // Destroy takes effect at the end of the frame, so the empty-ball check in Update sees
            // the loss on a later frame.
            Destroy(otherObj.gameObject);
            // Keeps the Shield_Script count of spawned balls in step with the balls removed here.
            GPSphere.GetComponent<Shield_Script>().BallsSpawned -= 1;

        }
    }
    IEnumerator NewBall()
    {
        Debug.Log("New Ball Coming in");
        Pusher.GetComponent<Animation>().Play("PusherReload");
        yield return new WaitForSeconds(1.2f);
        // Showing LaunchBall again is what lets Pong_Player_Controls start a new pull.
        LaunchBall.SetActive(true);
        LaunchBallEffect.Play();


    }

}
