/*
 * Drives the player character. While the game runs in Fly state, joystick input moves a child
 * (m_PushpopGuy) within a square around the root, while the root follows a DOTween path between
 * planets. MoveAlongPath starts that path and pins the child in place until a delayed launch
 * switches to Fly. EndCurrentPath, called on landing, kills the tween. Input arrives through the
 * "InputEvent" signal into fields that Update reads each frame: holding the trigger spins, and Y
 * toggles inverted vertical controls.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Uno;

namespace SpaceFling
{
  public class PopController : MonoBehaviour
  {
    [SerializeField]
    protected GameObject m_currentPlanet;

    [SerializeField]
    protected ParticleSystem m_SmokeTrail;

    [SerializeField]
    protected ParticleSystem m_LaunchVFX;

    [SerializeField]
    protected ParticleSystem m_SpinAttackVFX;

    [SerializeField]
    protected ParticleSystem m_LandingParticles;
    [SerializeField]
    protected ParticleSystem m_LandingParticlesBetter;

    [SerializeField]
    protected ParticleSystem m_LandingParticlesBest;

    [SerializeField]
    protected GameObject m_ThrusterLeft;
    [SerializeField]
    protected GameObject m_ThrusterRight;

    [SerializeField]
    protected float m_MoveSpeed = 8;

    [SerializeField]
    protected float m_Force = 40;

    [SerializeField]
    protected float m_SmoothTime = 0.05f;

    float m_TimeDecrease = 0f;

    [SerializeField]
    protected float m_MaxVelocity = 20;

    [SerializeField]
    protected float m_SpinCooldown = 0.2f;

    [SerializeField]
    protected float m_LoseControlDuration = 2f;

    [SerializeField]
    protected float m_SpinDuration = 0.8f;

    /// <summary>
    /// Half-width of the square, in the root's local space, that the child may be steered within;
    /// it also scales the landing grades in GetDistanceFromCenter.
    /// </summary>
    [SerializeField]
    protected float m_MaxFlyDistanceFromCenter = 10;

    protected bool m_CanSpin = true;

    protected bool m_CanFly = true;

    protected bool m_IsMoving = false;

    protected bool m_IsSpinning = false;

    /// <summary>
    /// While false, LateUpdate pins the child at m_LandingPosition so the root can travel the path
    /// without it.
    /// </summary>
    protected bool m_MoveChildPop = true;

    protected PopState m_CurrentState = PopState.Idle;

    protected Vector3 m_LandingPosition;

    [SerializeField]
    protected GameObject m_PushpopGuy;

    [SerializeField]
    protected GameObject m_PushpopGuyRotation;

    [SerializeField]
    protected CameraFollow m_Cam;

    DG.Tweening.Tween m_PathTween;
    Vector2 m_Stick;

    protected Vector2 m_Joystick;

    protected Vector2 m_Velocity = Vector2.zero;
    protected bool m_TriggerPressed;

    protected bool m_ButtonYPressed;

    public bool m_InvertedControls;

    protected Vector3 m_PrevPosition;

    protected Vector3 m_FacingDirection;

    private Vector3 PlanetUp;

    protected bool m_MoveHelp = true;
    protected bool m_SpinHelp = true;

    public bool IsSpinning
    {
      get
      {
        return m_IsSpinning;
      }
      set
      {
        m_IsSpinning = value;
      }
    }

    public GameObject CurrentPlanet
    {
      get
      {
        return m_currentPlanet;
      }
      set
      {
        m_currentPlanet = value;
      }
    }

    public PopState CurrentState
    {
      get
      {
        return m_CurrentState;
      }
      set
      {
        m_CurrentState = value;
      }
    }

    /// <summary>
    /// Set true by GravityField when the player enters a planet's field, and false when a new path
    /// begins.
    /// </summary>
    public bool m_LandFollowers { get; set; }

    void Start()
    {
      SetSpaceHelmet();
      StartCoroutine(cMoveHelp());
      StartCoroutine(cSpinHelp());
      SignalManager.Instance.SubscribeToSignal<InputEvent>("InputEvent", OnInputEvent);
      m_PrevPosition = this.transform.position;
      GetComponentInChildren<AnimationController>().PlayAnimation("Idle");
    }

    void OnDestroy()
    {
      SignalManager.Instance.UnsubscribeToSignal<InputEvent>("InputEvent", OnInputEvent);
    }

    private void SetSpaceHelmet()
    {
    }

    /// <summary>
    /// Emits "HelpStart01" after 10 s unless a non-zero joystick input has already cleared
    /// m_MoveHelp; cSpinHelp does the same for the trigger after 15 s.
    /// </summary>
    IEnumerator cMoveHelp()
    {
      yield return new WaitForSeconds(10f);
      if(m_MoveHelp)
        SignalManager.Instance.EmitSignal("HelpStart01");
    }

    IEnumerator cSpinHelp()
    {
      yield return new WaitForSeconds(15f);
      if(m_SpinHelp)
        SignalManager.Instance.EmitSignal("HelpStart02");
    }

    // Update is called once per frame
    void Update()
    {
      if (GameManager.s_Instance._IsGameRunning && m_CurrentState == PopState.Fly)
      {
        Vector3 dir = this.gameObject.transform.position - m_PushpopGuy.transform.position;
        Debug.DrawRay(m_PushpopGuy.transform.position, dir);

        // Example: full right stick (x = 1) at force 40 over a 0.02 s frame adds 0.8 to the x
        // velocity before clamping to ±m_MaxVelocity.
        Vector2 movement = m_Joystick * m_Force;

        m_Velocity += movement * Time.deltaTime;

        m_Velocity.x = Mathf.Clamp(m_Velocity.x, -m_MaxVelocity, m_MaxVelocity);
        m_Velocity.y = Mathf.Clamp(m_Velocity.y, -m_MaxVelocity, m_MaxVelocity);

        Vector3 targetPos;

        Vector2 zeroVel = Vector2.zero;
        // Damping toward zero runs every frame with a fresh zero reference velocity, so the craft
        // slows quickly once the stick is released.
        m_Velocity = Vector2.SmoothDamp(m_Velocity, Vector2.zero, ref zeroVel, m_SmoothTime, 100, Time.deltaTime);

        // This toggles once per Y press; the press is consumed here.
        if (m_ButtonYPressed)
        {
          m_InvertedControls = !m_InvertedControls;
          m_ButtonYPressed = false;
        }

        // Inverted controls flip only vertical movement and the pitch sign of the tilt below.
        if (m_InvertedControls)
          targetPos = m_PushpopGuy.transform.localPosition + new Vector3(m_Velocity.x, -m_Velocity.y, 0) * Time.deltaTime;
        else
          targetPos = m_PushpopGuy.transform.localPosition + new Vector3(m_Velocity.x, m_Velocity.y, 0) * Time.deltaTime;

        // Each axis is clamped separately, so the reachable area is a square, not a circle.
        targetPos.x = Mathf.Clamp(targetPos.x, -m_MaxFlyDistanceFromCenter, m_MaxFlyDistanceFromCenter);
        targetPos.y = Mathf.Clamp(targetPos.y, -m_MaxFlyDistanceFromCenter, m_MaxFlyDistanceFromCenter);

        // While stunned or spinning, the child keeps its position and tilt, though velocity still
        // accumulates above.
        if (m_CanFly && !m_IsSpinning)
        {
          m_PushpopGuy.transform.localPosition = targetPos;
          // Tilt is 20 degrees per full stick deflection.
          if (m_InvertedControls)
            m_PushpopGuy.transform.localRotation = Quaternion.Euler(m_Joystick.y * 20, m_Joystick.x * 20, 0);
          else
            m_PushpopGuy.transform.localRotation = Quaternion.Euler(m_Joystick.y * -20, m_Joystick.x * 20, 0);
        }

        // A spin lasts as long as the trigger is held; m_CanSpin stops the start effects from
        // replaying each frame, and releasing the trigger resets both flags below.
        if (m_TriggerPressed && m_CanSpin && m_CanFly)
        {
          m_IsSpinning = true;
          GetComponentInChildren<AnimationController>().PlayAnimation("FlySpin");
          m_SpinAttackVFX.Play();
          m_CanSpin = false;
        }

        if (!m_TriggerPressed)
        {
          m_IsSpinning = false;
          GetComponentInChildren<AnimationController>().PlayAnimation("Fly");
          m_SpinAttackVFX.Stop();
          m_CanSpin = true;
        }
      }

      // The facing direction keeps the last non-zero movement, so a frame without motion does not
      // zero the root's forward.
      if (m_PrevPosition != this.transform.position)
        m_FacingDirection = this.transform.position - m_PrevPosition;
      m_PrevPosition = this.transform.position;

      if (m_CurrentState == PopState.Fly)
        this.transform.forward = m_FacingDirection;
      else
      {
        // Outside Fly, the child stands upright on CurrentPlanet, with up pointing away from the
        // planet's centre, so CurrentPlanet must be set.
        Vector3 currentPlanetPosition = this.transform.position - CurrentPlanet.transform.position;
        m_PushpopGuy.transform.rotation = Quaternion.LookRotation(Vector3.Cross(currentPlanetPosition, -m_PushpopGuy.transform.right), currentPlanetPosition);
      }

      PopStateController();
    }


    /// <summary>
    /// Runs after Update and tween updates, so the pin overrides the child being carried by the
    /// moving root.
    /// </summary>
    private void LateUpdate()
    {
      if (!m_MoveChildPop)
        m_PushpopGuy.transform.position = m_LandingPosition;
    }

    /// <summary>
    /// Stuns the player for m_LoseControlDuration seconds; Update neither moves the child nor
    /// starts a spin until EnableControl restores m_CanFly.
    /// </summary>
    public void DisableControl()
    {
      m_CanFly = false;
      GetComponentInChildren<AnimationController>().PlayAnimation("FlyHit");
      StartCoroutine(EnableControl());
    }
    IEnumerator EnableControl()
    {
      yield return new WaitForSeconds(m_LoseControlDuration);
      m_CanFly = true;
    }

    /// <summary>
    /// Ends a timed spin after m_SpinDuration and ends the camera boost, then re-enables spinning
    /// after m_SpinCooldown through cCoolDownSpin.
    /// </summary>
    IEnumerator OnSpinComplete()
    {
      yield return new WaitForSeconds(m_SpinDuration);
      GetComponentInChildren<AnimationController>().PlayAnimation("Fly");
      m_Cam.EndSpeedBoost();
      m_IsSpinning = false;
      m_SpinAttackVFX.Stop();
      StartCoroutine(cCoolDownSpin());
    }

    IEnumerator cCoolDownSpin()
    {
      yield return new WaitForSeconds(m_SpinCooldown);
      m_CanSpin = true;
    }

    /// <summary>
    /// Called when the player enters a planet's gravity field; leaving Fly makes Update stop
    /// steering and start standing the child on the planet.
    /// </summary>
    public void SetIdleState()
    {
      GetComponentInChildren<AnimationController>().PlayAnimation("FlyLand");
      if (m_SmokeTrail.isPlaying)
        m_SmokeTrail.Stop();
      m_CurrentState = PopState.Idle;
    }

    /// <summary>
    /// Runs every frame, re-applying the effects for the current state; states other than Fly and
    /// Idle change nothing.
    /// </summary>
    void PopStateController()
    {
      switch (m_CurrentState)
      {
        case PopState.Fly:
          m_ThrusterLeft.GetComponentInChildren<ParticleSystem>().Play();
          m_ThrusterRight.GetComponentInChildren<ParticleSystem>().Play();
          m_ThrusterLeft.GetComponent<TrailRenderer>().enabled = true;
          m_ThrusterRight.GetComponent<TrailRenderer>().enabled = true;
          if (m_SmokeTrail.isStopped)
            m_SmokeTrail.Play();
          if (m_PushpopGuy.GetComponent<Rigidbody>().isKinematic)
            m_PushpopGuy.GetComponent<Rigidbody>().isKinematic = false;
          break;
        case PopState.Idle:
          m_ThrusterLeft.GetComponentInChildren<ParticleSystem>().Stop();
          m_ThrusterRight.GetComponentInChildren<ParticleSystem>().Stop();
          m_ThrusterLeft.GetComponent<TrailRenderer>().enabled = false;
          m_ThrusterRight.GetComponent<TrailRenderer>().enabled = false;
          break;
      }
    }

    public void PlayLaunchVFX()
    {
      m_LaunchVFX.Play();
      GetComponentInChildren<AnimationController>().PlayAnimation("FlyCrouch");

    }

    /// <summary>
    /// With SetSpeedBased, 30 is a speed in units per second rather than a duration, and OnStart
    /// triggers the delayed launch. The child's world position is captured first so that LateUpdate
    /// can hold it still.
    /// </summary>
    public void MoveAlongPath(Vector3[] i_path)
    {
      m_MoveChildPop = false;
      m_LandingPosition = m_PushpopGuy.transform.position;
      m_PathTween = this.transform.DOPath(i_path, 30, PathType.CatmullRom, PathMode.Full3D, 10, Color.red)
        .SetSpeedBased().SetEase(Ease.Linear).OnStart(AlignBodyFly);
      m_LandFollowers = false;
    }

    /// <summary>
    /// Called on landing: stops camera movement and the path tween, and emits "AddCounter" with −1
    /// one second later.
    /// </summary>
    public void EndCurrentPath()
    {
      StartCoroutine(cDelayedEndSignal());
      m_Cam.CameraMove = false;
      m_PathTween.Kill();
    }

    IEnumerator cDelayedEndSignal()
    {
      yield return new WaitForSeconds(1f);
      SignalManager.Instance.EmitSignal<float>("AddCounter", -1);
    }

    /// <summary>
    /// Grades the landing by the child's distance from the root and plays matching commentary and
    /// particles; with m_MaxFlyDistanceFromCenter at 10, a distance of 6 or more is bad, 1 up to 6
    /// is medium, and below 1 is perfect.
    /// </summary>
    public float GetDistanceFromCenter()
    {
      var distance = Vector3.Distance(m_PushpopGuy.transform.localPosition, Vector3.zero);
      if (distance >= m_MaxFlyDistanceFromCenter * 0.6)
      {
        AudioManager.Instance.PlaySoundChannel("OutToLaunch_Commentary_BadLanding", AudioManager.eChannel.VO, AudioManager.ePriority.LOW, 100);
        m_LandingParticles.Play();
      }
      else if (distance >= m_MaxFlyDistanceFromCenter * 0.1)
      {
        AudioManager.Instance.PlaySoundChannel("OutToLaunch_Commentary_MediumLandingBonus", AudioManager.eChannel.VO, AudioManager.ePriority.LOW, 100);
        m_LandingParticlesBetter.Play();
      }
      else
      {
        AudioManager.Instance.PlaySoundChannel("OutToLaunch_Commentary_PerfectLandingBonus", AudioManager.eChannel.VO, AudioManager.ePriority.LOW, 100);
        m_LandingParticlesBest.Play();
      }
      return distance;
    }
    private void AlignBodyFly()
    {
      StartCoroutine(cDelayedLaunch());
    }

    /// <summary>
    /// Launch sounds play at once; after 0.5 s the state becomes Fly, and the child is tweened back
    /// to the root's centre over 0.7 s and unrotated over 0.2 s.
    /// </summary>
    IEnumerator cDelayedLaunch()
    {
      AudioManager.Instance.PlaySoundChannel("OutToLaunch_Commentary_Launch", AudioManager.eChannel.VO);
      AudioManager.Instance.PlaySound("SE_Takeoff", 2);

      yield return new WaitForSeconds(0.5f);
      m_CurrentState = PopState.Fly;
      GetComponentInChildren<AnimationController>().PlayAnimation("Fly");
      m_MoveChildPop = true;
      m_PushpopGuy.transform.DOLocalMove(Vector3.zero, 0.7f).SetEase(Ease.Linear);
      m_PushpopGuy.transform.DOLocalRotate(Vector3.zero, 0.2f);
      yield return new WaitForSeconds(0.7f);
    }

    private void OnInputEvent(InputEvent inputEvent)
    {

      if (inputEvent.id == InputEvent.eID.BUTTON_TRIGGER)
      {
        // Only HELD counts as pressed; any other trigger state clears the flag, which ends a spin
        // in Update.
        m_TriggerPressed = InputControl.cast<TriggerButton>(inputEvent.control).state == Button.eState.HELD;

        if (m_SpinHelp && m_TriggerPressed)
        {
          m_SpinHelp = false;
        }
      }

      if (inputEvent.id == InputEvent.eID.JOYSTICK)
      {
        m_Joystick = InputControl.cast<Joystick>(inputEvent.control).axis;

        // The first non-zero stick input cancels the pending move help.
        if(m_MoveHelp && m_Joystick.magnitude != 0)
        {
          m_MoveHelp = false;
        }
      }

      // Only PRESSED sets the flag; Update consumes it, and only while flying.
      if (inputEvent.id == InputEvent.eID.BUTTON_Y)
        m_ButtonYPressed = InputControl.cast<Button>(inputEvent.control).state == Button.eState.PRESSED;
    }
  }
}
