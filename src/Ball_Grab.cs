/*
 * Handles catching and relaunching a ball with a trigger-held grabber. InputEvent signals record
 * the joystick axis, and trigger presses open a one-second grab window that BallCooldown closes
 * again if nothing is caught. While the window is open, a Ball-tagged object touching this trigger
 * is destroyed and PaddleBall is shown in its place. Update then keeps the player locked and lets
 * the joystick turn RotaterHead. Releasing the trigger spawns a launch ball at PaddleBall's pose,
 * with the prefab chosen from Score_Multiplier.AllLettersHit. Shared state is m_TriggerPressed,
 * BallAlreadyThere and PaddleBall's active flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Uno;


public class Ball_Grab : MonoBehaviour
{
    /// <summary>
    /// True while the grab window is open. OnInputEvent sets it on press and clears it on release,
    /// BallCooldown clears it after one second, and Update forces it true for as long as a ball is
    /// held.
    /// </summary>
    [SerializeField] protected bool m_TriggerPressed;
    [SerializeField] protected Vector2 m_Joystick;
    private Vector3 moveDirection = Vector3.zero;
    [SerializeField] private GameObject PaddleBall;
    [SerializeField] private Material Level2Ball;
    [SerializeField] private Material Level3Ball;
    [SerializeField] private Material Level4Ball;
    [SerializeField] private Material Level5Ball;
    [SerializeField] private GameObject PaddleLaunchBall;
    [SerializeField] private GameObject PaddleLaunchBall2;
    [SerializeField] private GameObject PaddleLaunchBall3;
    [SerializeField] private GameObject PaddleLaunchBall4;
    [SerializeField] private GameObject PaddleLaunchBall5;
    [SerializeField] private GameObject Claw;
    [SerializeField] private AudioSourceManager BallGrab;
    [SerializeField] private AudioSourceManager BallRelease;
    [SerializeField] private AudioSourceManager BallCatch;
    [SerializeField] private AudioSourceManager PaddleCooldown;
    /// <summary>
    /// Guards against catching twice: both trigger callbacks check it before and after their 0.1 s
    /// wait, and Update resets it whenever PaddleBall is hidden.
    /// </summary>
    [SerializeField] private bool BallAlreadyThere;
    [SerializeField] private GameObject Paddle;
    [SerializeField] private Pong_Player_Controls movement_script;
    [SerializeField] private GameObject MainPlayer;
    [SerializeField] private GameObject RotaterHead;
    /// <summary>
    /// Accumulated yaw in degrees, kept within -60 to 60 by Update.
    /// </summary>
    [SerializeField] private float HeadRotationYAxis;
    [SerializeField] private GameObject WandTutorial;
    [SerializeField] private GameObject EnergyBeam;
    [SerializeField] private Animator EnergyBeamAnimation;
    [SerializeField] private ParticleSystem BallGrabEffect;
    /// <summary>
    /// Maximum distance passed to Vector3.MoveTowards when snapping a caught ball.
    /// </summary>
    [SerializeField] private int speed = 5;
    [SerializeField] private AudioManager.ePriority SoundPriority;
    [SerializeField] private string SoundGroup;
    [SerializeField] private float Importance = 100f;
    [SerializeField] private float WaitTimeVO;
    void Awake()
    {
        BallAlreadyThere = false;
        // Must be paired with the unsubscribe in OnDestroy, so the signal never calls back into a
        // destroyed component.
        SignalManager.Instance.SubscribeToSignal<InputEvent>("InputEvent", OnInputEvent);
    }

    void OnDestroy()
    {
        SignalManager.Instance.UnsubscribeToSignal<InputEvent>("InputEvent", OnInputEvent);
    }

    /// <summary>
    /// Unity runs this as a coroutine. A catch needs a Ball tag, an open grab window, PaddleBall
    /// hidden and no ball already held.
    /// </summary>
    IEnumerator OnTriggerEnter(Collider other)
    {
        if (other.tag == "Ball" && m_TriggerPressed == true && PaddleBall.activeSelf == false && BallAlreadyThere == false)
        {
            MainPlayer.GetComponent<BaqBall_Tutorial>().TriggerPressed = true;
            // Removing the Ball component first stops the caught object behaving as a live ball
            // during the 0.1 s wait.
            Destroy(other.gameObject.GetComponent<Ball>());
            // The move starts from this grabber's position, not the ball's. It advances at most
            // speed units toward PaddleBall, so with speed 5 and PaddleBall 2 units away the ball
            // lands on PaddleBall.
            other.gameObject.transform.position = Vector3.MoveTowards(transform.position, PaddleBall.transform.position, speed);
            yield return new WaitForSeconds(.1f);
            // Rechecked after the wait because OnTriggerEnter and OnTriggerStay can both start in
            // the same frame; only the first to resume completes the catch.
            if (BallAlreadyThere == false)
            {
                Destroy(other.gameObject);
                PaddleBall.SetActive(true);
                BallAlreadyThere = true;
                BallCatch.Play();
                AudioManager.Instance.PlaySoundChannel(SoundGroup, AudioManager.eChannel.VO, SoundPriority, Importance, WaitTimeVO);
                MainPlayer.GetComponent<Pong_Player_Controls>().CanMove = false;
                BallGrabEffect.Play();
                EnergyBeamAnimation.Play("Deactivate");
            }
        }


    }

    /// <summary>
    /// Covers a ball that is already inside the trigger when the window opens, which OnTriggerEnter
    /// would not report. The flow matches the entry catch, but this path hides the beam renderer
    /// and plays no catch sounds.
    /// </summary>
    IEnumerator OnTriggerStay(Collider other)
    {
        if (other.tag == "Ball" && m_TriggerPressed == true && PaddleBall.activeSelf == false && BallAlreadyThere == false)
        {
            MainPlayer.GetComponent<BaqBall_Tutorial>().TriggerPressed = true;
            Destroy(other.gameObject.GetComponent<Ball>());
            other.gameObject.transform.position = Vector3.MoveTowards(transform.position, PaddleBall.transform.position, speed);


            yield return new WaitForSeconds(.1f);
            if (BallAlreadyThere == false)
            {
                // The object may already have been destroyed by the OnTriggerEnter coroutine.
                if (other.gameObject.activeSelf == true)
                {
                    Destroy(other.gameObject);
                }

                PaddleBall.SetActive(true);
                BallAlreadyThere = true;
                MainPlayer.GetComponent<Pong_Player_Controls>().CanMove = false;
                EnergyBeam.GetComponent<Renderer>().enabled = false;
                BallGrabEffect.Stop();

            }
        }


    }
    

    // Update is called once per frame
    void Update()
    {
        // Runs every frame while a ball is held. It undoes BallCooldown's unlock and trigger
        // reset, so the player stays locked until the trigger is released.
        if(PaddleBall.activeSelf == true)
        {
            m_TriggerPressed = true;
            gameObject.GetComponent<Collider>().enabled = true;
            MainPlayer.GetComponent<BaqBall_Tutorial>().TriggerPressed = false;
            MainPlayer.GetComponent<Pong_Player_Controls>().CanMove = false;
            BallGrabEffect.Stop();
        }

        if(PaddleBall.activeSelf == true && Mathf.Abs(m_Joystick.x) > 0.01f)
        {
            BallAlreadyThere = true;
            // Full deflection turns 180 degrees per second. For example, x = 0.5 at a 0.02 s frame
            // adds 1.8 degrees before the clamp.
            float movement = m_Joystick.x * Time.deltaTime * 180;
            HeadRotationYAxis += movement;
            HeadRotationYAxis = Mathf.Clamp(HeadRotationYAxis, -60, 60);
            RotaterHead.transform.rotation =  Quaternion.Euler(0, HeadRotationYAxis, 0);
            
        }

        
        else if(PaddleBall.activeSelf == false)
        {
            BallAlreadyThere = false;

        }

        // AllLettersHit values 1, 2, 3 and 4 or more pick the held ball's material; at 0 the
        // current material stays.
        if(Score_Multiplier.AllLettersHit == 1)
        {
            PaddleBall.GetComponent<MeshRenderer>().material = Level2Ball;
        }

        if(Score_Multiplier.AllLettersHit == 2)
        {
            PaddleBall.GetComponent<MeshRenderer>().material = Level3Ball;
        }

        if(Score_Multiplier.AllLettersHit == 3)
        {
            PaddleBall.GetComponent<MeshRenderer>().material = Level4Ball;
        }

        if(Score_Multiplier.AllLettersHit >= 4)
        {
            PaddleBall.GetComponent<MeshRenderer>().material = Level5Ball;
        }

    
    }

    /// <summary>
    /// Receives every InputEvent signal. Joystick events only store the axis for Update, while
    /// trigger events open or close the grab window.
    /// </summary>
    private void OnInputEvent(InputEvent inputEvent)
    {
        if (inputEvent.control.id == InputControl.eID.JOYSTICK)
        {
            var inputControl = InputControl.cast<Joystick>(inputEvent.control);
            m_Joystick = inputControl.axis;

        }

        if (inputEvent.id == InputEvent.eID.BUTTON_TRIGGER)
        {

            if (InputControl.cast<Button>(inputEvent.control).state == Button.eState.PRESSED)
            {
                m_TriggerPressed = true;
                gameObject.GetComponent<Collider>().enabled = true;
                BallGrabEffect.Play();
                EnergyBeamAnimation.Play("Activate");
                Paddle.GetComponent<Animation>().CrossFade("Paddle_Close");
                RotaterHead.GetComponent<Animation>().CrossFade("Release_Rotater");
                BallGrab.Play();
                MainPlayer.GetComponent<Pong_Player_Controls>().CanMove = false;
                // Closes the window one second after this press unless a ball has been caught by
                // then.
                StartCoroutine(BallCooldown());

            }

            if (InputControl.cast<Button>(inputEvent.control).state == Button.eState.RELEASED)
            {

                m_TriggerPressed = false;
                gameObject.GetComponent<Collider>().enabled = false;
                Paddle.GetComponent<Animation>().CrossFade("Paddle_Open");
                RotaterHead.GetComponent<Animation>().CrossFade("Pack_Rotater");
                BallRelease.Play();
                BallGrabEffect.Stop();
                EnergyBeamAnimation.Play("Deactivate");
                
                // A launch happens only if a ball is held when the trigger is released. Releasing
                // with nothing held only closes the grabber.
                if (PaddleBall.activeSelf == true)
                {
                    BallGrabEffect.Stop();
                    MainPlayer.GetComponent<BaqBall_Tutorial>().TriggerPressed = false;
                    PaddleBall.SetActive(false);
                    AudioManager.Instance.PlaySoundChannel("SmorgasBall_Commentary_CaughtBallReleased", AudioManager.eChannel.VO, SoundPriority, Importance, WaitTimeVO);


                    InputManager.Instance.inputDevice.StartRumble(1);
                    // The launch prefab follows AllLettersHit the same way as the held material: 0
                    // selects PaddleLaunchBall, up to 4 or more selecting PaddleLaunchBall5.
                    if (Score_Multiplier.AllLettersHit == 0)
                    {
                        Ball ball2 = Instantiate(PaddleLaunchBall, PaddleBall.transform.position, PaddleBall.transform.rotation).GetComponent<Ball>();
                        // The new ball fires along PaddleBall's forward axis, so RotaterHead's yaw
                        // sets the aim.
                        ball2.initialImpulse = PaddleBall.transform.forward * ball2.thrust;
                    }
                if (Score_Multiplier.AllLettersHit == 1)
                    {
                        Ball ball = Instantiate(PaddleLaunchBall2, PaddleBall.transform.position, PaddleBall.transform.rotation).GetComponent<Ball>();
                        ball.initialImpulse = PaddleBall.transform.forward * ball.thrust;
                    }

                    if(Score_Multiplier.AllLettersHit == 2)
                    {
                        Ball ball = Instantiate(PaddleLaunchBall3, PaddleBall.transform.position, PaddleBall.transform.rotation).GetComponent<Ball>();
                        ball.initialImpulse = PaddleBall.transform.forward * ball.thrust;
                    }
                    
                    if (Score_Multiplier.AllLettersHit == 3)
                    {
                        Ball ball = Instantiate(PaddleLaunchBall4, PaddleBall.transform.position, PaddleBall.transform.rotation).GetComponent<Ball>();
                        ball.initialImpulse = PaddleBall.transform.forward * ball.thrust;
                    }

                    if (Score_Multiplier.AllLettersHit >= 4)
                    {
                        Ball ball = Instantiate(PaddleLaunchBall5, PaddleBall.transform.position, PaddleBall.transform.rotation).GetComponent<Ball>();
                        ball.initialImpulse = PaddleBall.transform.forward * ball.thrust;
                    }
                    MainPlayer.GetComponent<Pong_Player_Controls>().CanMove = true;
                    InputManager.Instance.inputDevice.StopRumble();
                }
               
            }
           
        }
    }

    /// <summary>
    /// Ends the grab window opened by a trigger press.
    /// </summary>
    IEnumerator BallCooldown()
    {
        yield return new WaitForSeconds(1f);
        
        if (PaddleBall.activeSelf == false)
        {
            PaddleCooldown.Play();
            gameObject.GetComponent<Collider>().enabled = false;
            Paddle.GetComponent<Animation>().CrossFade("Paddle_Open");
            RotaterHead.GetComponent<Animation>().CrossFade("Pack_Rotater");
            BallRelease.Play();
            BallGrabEffect.Stop();
            EnergyBeamAnimation.Play("Deactivate");
            BallGrabEffect.Stop();
            MainPlayer.GetComponent<BaqBall_Tutorial>().TriggerPressed = false;
        }
        // Runs whether or not a catch happened. If a ball is held, Update locks the player and
        // sets m_TriggerPressed again on the next frame.
        MainPlayer.GetComponent<Pong_Player_Controls>().CanMove = true;
        InputManager.Instance.inputDevice.StopRumble();
        m_TriggerPressed = false;
    }
}
