/*
 * Drives the player's paddle and the ball launcher from joystick readings that arrive as
 * "InputEvent" signals and are cached in m_Joystick. Each frame, Update moves the paddle along x
 * from the stick's x axis. The stick's y axis works a pull-and-release launcher: pulling down
 * starts the compress animation, and releasing starts one of three launch coroutines. Which one
 * runs depends on which launcher clip is playing and on the shared BallPalooza flag. The launch
 * coroutines send a clone through a pipe and swap it for a playable ball after a delay.
 * LauncherCompress and LauncherReset move the launcher between its clips on timers, and a new pull
 * only works once the launcher is back in Launcher_Launch or Launcher_Static.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using TiltFive.Logging;
using TiltFive;
using Uno;
using UnityEngine.SocialPlatforms;
using CharacterController = UnityEngine.CharacterController;

public class Pong_Player_Controls : MonoBehaviour
{
    /// <summary>
    /// Paddle speed in units per second at full stick deflection; a reading of 0.5 gives 0.5 * 20 =
    /// 10 units per second.
    /// </summary>
    int playerSpeed = 20;
    /// <summary>
    /// Multiplying the stick reading by this zero gives a zero x velocity whenever the paddle is
    /// meant to stand still.
    /// </summary>
    int idleSpeed = 0;

    /// <summary>
    /// Only the x component is ever written, so the paddle moves on x alone while y and z stay
    /// zero.
    /// </summary>
    Vector3 moveDirection = Vector3.zero;

    protected bool m_TriggerPressed = false;
    /// <summary>
    /// Latest stick axis; it changes only when an event arrives, so Update keeps acting on the last
    /// reading until a new one replaces it.
    /// </summary>
    protected Vector2 m_Joystick = new Vector2(0.0f, 0.0f);
    CharacterController controller;
    /// <summary>
    /// Static and read by Reset_Pong_Ball and Reset_Ball_Event. While true, a release fires the
    /// four-ball event launch, and losing every ball emits AddCounter -3 instead of -1 with no
    /// respawn.
    /// </summary>
    public static bool BallPalooza;


    /// <summary>
    /// Passed, with SoundPriority and WaitTimeVO, to each VO request this component makes.
    /// </summary>
    [SerializeField] float Importance = 100f; //Assigning own priority (for VO)
    [SerializeField] GameObject BallLaunchPlatform,
        LaunchBall;
    [SerializeField] Reset_Pong_Ball ResetBallScript;
    [SerializeField] GameObject PipeBall,
        PipeBall2,
        PipeBall3,
        PipeBall4,
        PipeBall5,
        GPBall,
        GPBall2,
        GPBall3,
        GPBall4,
        GPBall5,
        IntroLaunchBall;

    [SerializeField] ParticleSystem LaunchBallEffect;
    [SerializeField] AudioSource LaunchBallGloveSound, GloveCompressSound;

    /// <summary>
    /// Set by LaunchBallEvent and never cleared in this class, so the event launch runs at most
    /// once for the life of this component.
    /// </summary>
    private bool BallsHaveLaunchedEvent;
    [SerializeField] GameObject WandTutorial, LaunchPipe;
    [SerializeField] Material PipeMaterial;
    /// <summary>
    /// When false, Update zeroes the paddle's x velocity whatever the stick reads; the launcher
    /// still responds.
    /// </summary>
    public bool CanMove = true;

    [SerializeField] AudioManager.ePriority SoundPriority; // return if lower
    [SerializeField] string SoundGroup;
    [SerializeField] float WaitTimeVO;
    [SerializeField] AudioSource PaddleSound;


    void Awake()
    {
        // Paired with the unsubscribe in OnDestroy, which uses the same signal name and handler.
        SignalManager.Instance.SubscribeToSignal<InputEvent>( "InputEvent", OnInputEvent );
    }

    void OnDestroy()
    {
        SignalManager.Instance.UnsubscribeToSignal<InputEvent>("InputEvent", OnInputEvent);
    }

    void OnInputEvent(InputEvent i_InputEvent)
    {
        // Events from other controls are ignored, so m_Joystick only ever holds stick readings.
        if (i_InputEvent.control.id == InputControl.eID.JOYSTICK)
        {
            m_Joystick = InputControl.cast<Joystick>(i_InputEvent.control).axis;
        }
    }

    void Start()
    {
    }
       
  

    // Update is called once per frame
    void Update()
    {
        // The Move call below needs a CharacterController on this same object.
        CharacterController controller = GetComponent<CharacterController>();

        // if Joystick's pushed : Move. Else : Idle.
        if (m_Joystick.x < -0.01f && CanMove == true )
        {
            // The left and right branches compute the same product, and the sign gives the
            // direction: -0.4 * 20 = -8 units per second to the left.
            moveDirection.x = m_Joystick.x * playerSpeed;

            Debug.Log("goingleft");
        }
          
        if (m_Joystick.x > 0.01f && CanMove == true)
        {
            moveDirection.x = m_Joystick.x * playerSpeed;

            Debug.Log("goingright");
        }

        // A reading inside the 0.01 dead zone, or movement disabled (the claw open), stops the
        // paddle, so it does not keep sliding at its previous speed.
        if (Mathf.Abs(m_Joystick.x) <= 0.01f || CanMove == false)
        {
            Debug.Log("Player is still.");
            // idleSpeed is zero, so the x velocity becomes zero whatever the reading.
            moveDirection.x = m_Joystick.x * idleSpeed;

                PaddleSound.Stop();

       }

        // Time.deltaTime turns the per-second velocity into this frame's step: 10 units per second
        // at 60 frames per second is about 0.17 units.
        controller.Move(moveDirection * Time.deltaTime);

        //BALL ANIMATION
        if (m_Joystick.y < -0.01f)
        {
            // A pull below -0.01 only starts a compress while the launcher rests in
            // Launcher_Launch or Launcher_Static. Play with its default mode stops the other clips
            // on the same layer, so holding the stick down does not restart the compress every
            // frame.
            if ((BallLaunchPlatform.GetComponent<Animation>().IsPlaying("Launcher_Launch") == true) || (BallLaunchPlatform.GetComponent<Animation>().IsPlaying("Launcher_Static") == true))
            {
                // The ball on the launcher must be showing; Reset_Pong_Ball.NewBall shows it again
                // after a ball is lost.
                if(LaunchBall.activeSelf == true) 
                {

                    // Both VO requests use the same channel, priority, importance and wait. The
                    // first plays the configured SoundGroup and the second a fixed commentary
                    // group.
                    AudioManager.Instance.PlaySoundChannel( SoundGroup,
            AudioManager.eChannel.VO,
            SoundPriority, Importance, WaitTimeVO, null );

                    AudioManager.Instance.PlaySoundChannel("SmorgasBall_Commentary_BallReadyToLaunch" ,
                    AudioManager.eChannel.VO,
                    SoundPriority, Importance, WaitTimeVO, null);

                    BallLaunchPlatform.GetComponent<Animation>().Play("Launcher_Compress");

                    BallLaunchPlatform.GetComponent<Animation>()["Launcher_Compress"].speed = 2;
                    // Requires a BaqBall_Tutorial component on the same object.
                    gameObject.GetComponent<BaqBall_Tutorial>().PressedDown = true;
                    // After 2 seconds this moves a still-running compress into the looping held
                    // state, which selects the other launch on release.
                    StartCoroutine(LauncherCompress());
                }
            }
        }
        
        // Launch happens when the stick returns inside the dead zone, not when it is pushed.
        if (Mathf.Abs(m_Joystick.y) <= 0.01f)
        {
            // A release while Launcher_Compress still plays (within about 2 seconds of the pull)
            // sends the ball through the right pipe.
            if ((BallLaunchPlatform.GetComponent<Animation>().IsPlaying("Launcher_Compress") == true) && BallPalooza == false)
            {
                Debug.Log("LAUUUUUUNCHHHH");

                // Starting Launcher_Launch ends the compress clip, so the CompressedLoop branch
                // below does not also fire on this frame.
                BallLaunchPlatform.GetComponent<Animation>().Play("Launcher_Launch");
                // Returns the launcher to Launcher_Static after 1 second, which the next pull
                // needs.
                StartCoroutine(LauncherReset());
                if (LaunchBall.activeSelf == true) 
                {
                    StartCoroutine(LaunchBallOne());
                }
                
            }
            //Second, QUick Launch Animation: Only when already in the Compressed Loop
            if ((BallLaunchPlatform.GetComponent<Animation>().IsPlaying("Launcher_CompressedLoop") == true) && BallPalooza == false)
            {
                // Reached by holding past the 2 second LauncherCompress wait; this branch sends
                // the ball through the left pipe instead.
                Debug.Log("LAUUUUUUNCHHHH");
                BallLaunchPlatform.GetComponent<Animation>().Play("Launcher_Launch");
                StartCoroutine(LauncherReset());
                if (LaunchBall.activeSelf == true) 
                {
                    StartCoroutine(LaunchBallTwo());
                }
                
            }

            //Third: For when there's too many balls, the launcher becomes useless, tell them they can send a lot of balls
            if (((BallLaunchPlatform.GetComponent<Animation>().IsPlaying("Launcher_CompressedLoop") == true) || (BallLaunchPlatform.GetComponent<Animation>().IsPlaying("Launcher_Compress") == true)) && BallPalooza == true && !(BallsHaveLaunchedEvent))
            {
                // Only this branch can run while BallPalooza is true, because the first two
                // branches require it false. It accepts either held clip.
                Debug.Log("LAUUUUUUNCHHHH");
                BallLaunchPlatform.GetComponent<Animation>().Play("Launcher_Launch");
                StartCoroutine(LauncherReset());
                if (LaunchBall.activeSelf == true)
                {
                    StartCoroutine(LaunchBallEvent());
                }
            }

        }

    }

    /// <summary>
    /// Right-pipe launch. The AllLettersHit value picks the prefab pair: 0 to 3 map to the first
    /// four pairs and 4 or more to the fifth. Only the branch picked at the launch runs, even if the
    /// count changes during the wait.
    /// </summary>
    IEnumerator LaunchBallOne()
    {

        Debug.Log("Launching 1");
        // The pipe takes PipeMaterial as the ball enters it.
        LaunchPipe.GetComponent<Renderer>().material = PipeMaterial;

        LaunchBallEffect.Stop();

        GloveCompressSound.Stop();

        IntroLaunchBall.SetActive(false);

        // Reset_Pong_Ball clears this flag on its next Update, so it stays true for about one
        // frame.
        ResetBallScript.GetComponent<Reset_Pong_Ball>().SpawningBall = true;

        // Ends the rumble that LauncherCompress starts when the launcher reaches its held state.
        InputManager.Instance.inputDevice.StopRumble();


        // A negative count matches no branch, so no ball is made and LaunchBall stays visible.
        if (Score_Multiplier.AllLettersHit == 0)
        {
            // The clone starts at the launch ball's position and rotation and is then carried by
            // its pipe animation.
            GameObject PipeBallRightClone = Instantiate(PipeBall, LaunchBall.transform.position, LaunchBall.transform.rotation);
            PipeBallRightClone.GetComponent<Animation>().Play("Ball Right Pipe");
            // Hiding the launch ball at once means a later pull cannot compress the launcher until
            // Reset_Pong_Ball shows it again.
            LaunchBall.SetActive(false);
            yield return new WaitForSeconds(1.3f);
            // After 1.3 seconds the playable ball appears wherever the pipe animation has carried
            // the clone, and the clone is removed.
            Instantiate(GPBall, PipeBallRightClone.transform.position, PipeBallRightClone.transform.rotation);
            Destroy(PipeBallRightClone.gameObject);

        }
        else if (Score_Multiplier.AllLettersHit == 1)
        {
            GameObject PipeBallRightClone = Instantiate(PipeBall2, LaunchBall.transform.position, LaunchBall.transform.rotation);

            PipeBallRightClone.GetComponent<Animation>().Play("Ball Right Pipe");
            LaunchBall.SetActive(false);
            yield return new WaitForSeconds(1.3f);

            Instantiate(GPBall2, PipeBallRightClone.transform.position, PipeBallRightClone.transform.rotation);

            Destroy(PipeBallRightClone.gameObject);
        }
        else if (Score_Multiplier.AllLettersHit == 2)
        {
            GameObject PipeBallRightClone = Instantiate(PipeBall3, LaunchBall.transform.position, LaunchBall.transform.rotation);

            PipeBallRightClone.GetComponent<Animation>().Play("Ball Right Pipe");
            LaunchBall.SetActive(false);
            yield return new WaitForSeconds(1.3f);

            Instantiate(GPBall3, PipeBallRightClone.transform.position, PipeBallRightClone.transform.rotation);

            Destroy(PipeBallRightClone.gameObject);
        }
        else if (Score_Multiplier.AllLettersHit == 3)
        {
            GameObject PipeBallRightClone = Instantiate(PipeBall4, LaunchBall.transform.position, LaunchBall.transform.rotation);

            PipeBallRightClone.GetComponent<Animation>().Play("Ball Right Pipe");
            LaunchBall.SetActive(false);
            yield return new WaitForSeconds(1.3f);

            Instantiate(GPBall4, PipeBallRightClone.transform.position, PipeBallRightClone.transform.rotation);

            Destroy(PipeBallRightClone.gameObject);
        }
        else if (Score_Multiplier.AllLettersHit >= 4)
        {
            GameObject PipeBallRightClone = Instantiate(PipeBall5, LaunchBall.transform.position, LaunchBall.transform.rotation);
            PipeBallRightClone.GetComponent<Animation>().Play("Ball Right Pipe");
            LaunchBall.SetActive(false);
            yield return new WaitForSeconds(1.3f);

            Instantiate(GPBall5, PipeBallRightClone.transform.position, PipeBallRightClone.transform.rotation);

            Destroy(PipeBallRightClone.gameObject);
        }

    }

    /// <summary>
    /// Left-pipe launch. It matches LaunchBallOne, including the AllLettersHit prefab choice,
    /// except that it plays "Ball Left Pipe" and waits 1.5 seconds before the swap.
    /// </summary>
    IEnumerator LaunchBallTwo()
    {

        Debug.Log("Launching 2");
        LaunchPipe.GetComponent<Renderer>().material = PipeMaterial;

        GloveCompressSound.Stop();
        LaunchBallEffect.Stop();

        IntroLaunchBall.SetActive(false);

        ResetBallScript.GetComponent<Reset_Pong_Ball>().SpawningBall = true;

        InputManager.Instance.inputDevice.StopRumble();


        if (Score_Multiplier.AllLettersHit == 0)
        {
            GameObject PipeBallLeftClone = Instantiate(PipeBall, LaunchBall.transform.position, LaunchBall.transform.rotation);
            PipeBallLeftClone.GetComponent<Animation>().Play("Ball Left Pipe");
            LaunchBall.SetActive(false);
            yield return new WaitForSeconds(1.5f);
            Instantiate(GPBall, PipeBallLeftClone.transform.position, PipeBallLeftClone.transform.rotation);
            Destroy(PipeBallLeftClone.gameObject);

        }
        else if (Score_Multiplier.AllLettersHit == 1)
        {
            GameObject PipeBallLeftClone = Instantiate(PipeBall2, LaunchBall.transform.position, LaunchBall.transform.rotation);

            PipeBallLeftClone.GetComponent<Animation>().Play("Ball Left Pipe");
            LaunchBall.SetActive(false);
            yield return new WaitForSeconds(1.5f);

            Instantiate(GPBall2, PipeBallLeftClone.transform.position, PipeBallLeftClone.transform.rotation);

            Destroy(PipeBallLeftClone.gameObject);
        }
        else if (Score_Multiplier.AllLettersHit == 2)
        {
            GameObject PipeBallLeftClone = Instantiate(PipeBall3, LaunchBall.transform.position, LaunchBall.transform.rotation);

            PipeBallLeftClone.GetComponent<Animation>().Play("Ball Left Pipe");
            LaunchBall.SetActive(false);
            yield return new WaitForSeconds(1.5f);

            Instantiate(GPBall3, PipeBallLeftClone.transform.position, PipeBallLeftClone.transform.rotation);

            Destroy(PipeBallLeftClone.gameObject);
        }
        else if (Score_Multiplier.AllLettersHit == 3)
        {
            GameObject PipeBallLeftClone = Instantiate(PipeBall4, LaunchBall.transform.position, LaunchBall.transform.rotation);

            PipeBallLeftClone.GetComponent<Animation>().Play("Ball Left Pipe");
            LaunchBall.SetActive(false);
            yield return new WaitForSeconds(1.5f);

            Instantiate(GPBall4, PipeBallLeftClone.transform.position, PipeBallLeftClone.transform.rotation);

            Destroy(PipeBallLeftClone.gameObject);
        }
        else if (Score_Multiplier.AllLettersHit >= 4)
        {
            GameObject PipeBallLeftClone = Instantiate(PipeBall5, LaunchBall.transform.position, LaunchBall.transform.rotation);
            PipeBallLeftClone.GetComponent<Animation>().Play("Ball Left Pipe");
            LaunchBall.SetActive(false);
            yield return new WaitForSeconds(1.5f);

            Instantiate(GPBall5, PipeBallLeftClone.transform.position, PipeBallLeftClone.transform.rotation);

            Destroy(PipeBallLeftClone.gameObject);
        }

    }

    /// <summary>
    /// Event launch for BallPalooza. It makes four clones from the first PipeBall prefab whatever
    /// AllLettersHit is, two left and two right. The flag is set first so that Update, which checks
    /// it each frame, cannot start a second run while this one waits.
    /// </summary>
    IEnumerator LaunchBallEvent()
    {

        Debug.Log("Launching Event");
        BallsHaveLaunchedEvent = true;
        LaunchPipe.GetComponent<Renderer>().material = PipeMaterial;

        GloveCompressSound.Stop();
        LaunchBallEffect.Stop();

        IntroLaunchBall.SetActive(false);

        ResetBallScript.GetComponent<Reset_Pong_Ball>().SpawningBall = true;

        InputManager.Instance.inputDevice.StopRumble();


            // Clones start at 0, 0.2, 0.4 and 0.6 seconds.
            GameObject PipeBallLeftClone = Instantiate(PipeBall, LaunchBall.transform.position, LaunchBall.transform.rotation);
            PipeBallLeftClone.GetComponent<Animation>().Play("Ball Left Pipe");
            yield return new WaitForSeconds(0.2f);

            GameObject PipeBallLeftClone2 = Instantiate(PipeBall, LaunchBall.transform.position, LaunchBall.transform.rotation);
            PipeBallLeftClone2.GetComponent<Animation>().Play("Ball Left Pipe");
            yield return new WaitForSeconds(0.2f);

            GameObject PipeBallRightClone = Instantiate(PipeBall, LaunchBall.transform.position, LaunchBall.transform.rotation);
            PipeBallRightClone.GetComponent<Animation>().Play("Ball Right Pipe");
            yield return new WaitForSeconds(0.2f);

            GameObject PipeBallRightClone2 = Instantiate(PipeBall, LaunchBall.transform.position, LaunchBall.transform.rotation);
            PipeBallRightClone2.GetComponent<Animation>().Play("Ball Right Pipe");
        
            // LaunchBall stays visible until all four clones exist.
            LaunchBall.SetActive(false);
            yield return new WaitForSeconds(0.9f);

            // The swaps fall at 0.6 + 0.9 = 1.5, then 1.7, 1.9 and 2.1 seconds, so each clone
            // travels for 1.5 seconds, the same as LaunchBallTwo's left pipe.
            Instantiate(GPBall, PipeBallLeftClone.transform.position, PipeBallLeftClone.transform.rotation);
            Destroy(PipeBallLeftClone.gameObject);
            yield return new WaitForSeconds(0.2f);

            Instantiate(GPBall, PipeBallLeftClone2.transform.position, PipeBallLeftClone2.transform.rotation);
            Destroy(PipeBallLeftClone2.gameObject);
            yield return new WaitForSeconds(0.2f);

            Instantiate(GPBall, PipeBallRightClone.transform.position, PipeBallRightClone.transform.rotation);
            Destroy(PipeBallRightClone.gameObject);
            yield return new WaitForSeconds(0.2f);

            Instantiate(GPBall, PipeBallRightClone2.transform.position, PipeBallRightClone2.transform.rotation);
            Destroy(PipeBallRightClone2.gameObject);

    }



    /// <summary>
    /// Runs 2 seconds after a compress starts. Only if the compress is still playing, with no
    /// release in between, does the launcher enter its loop with the glove sound and full-strength
    /// rumble.
    /// </summary>
    IEnumerator LauncherCompress()
    {
        yield return new WaitForSeconds(2);
        if (BallLaunchPlatform.GetComponent<Animation>().IsPlaying("Launcher_Compress") == true)
        {
            GloveCompressSound.Play();
            BallLaunchPlatform.GetComponent<Animation>().Play("Launcher_CompressedLoop");
            InputManager.Instance.inputDevice.StartRumble(1.0f);
        }

    }

    /// <summary>
    /// Runs 1 second after a launch. Only if Launcher_Launch is still playing does it switch to
    /// Launcher_Static and stop the rumble, leaving the launcher ready for a new pull.
    /// </summary>
    IEnumerator LauncherReset()
    {
        yield return new WaitForSeconds(1);
        if (BallLaunchPlatform.GetComponent<Animation>().IsPlaying("Launcher_Launch") == true)
        {
            BallLaunchPlatform.GetComponent<Animation>().Play("Launcher_Static");
            InputManager.Instance.inputDevice.StopRumble();
        }

    }

}
