using System;
using System.Collections;
using System.Collections.Generic;
using InControl;
using TiltFive;
using UnityEngine;
using Uno;
using InputDevice = InControl.InputDevice;
using InputManager = InControl.InputManager;

public class MarbleMovement : MonoBehaviour
{
    //input
    public int m_ControllerIndex;
    public bool m_NegateAxisZ;

    //testing: dualshock keyboard not supported.
    public int m_AnalogIndexZ = 1;
    public int m_AnalogIndexX;
    public bool m_NegateAxisX;

    //Cached
    public Vector3 m_ForwardVector = Vector3.forward;
    public Vector3 m_RightVector = Vector3.right;
    public float m_AirControlScalar = 0.5f;
    public Vector3 m_StickVector;
    public Vector3 m_TransformedStickVector;

    //magnitude scalar of force applied to ball
    [Tooltip("The maximum speed attainable by the marble under its own power. The marble can still exceed this speed under the influence of environmental effects (e.g. boosts, downhill track, etc).")]
    [Range(0.0f, float.MaxValue)]
    public float m_TopSpeed;

    public float m_ForceMagnitude;
    [Tooltip("Modifies the force applied depending on the marble's speed.")]
    public AnimationCurve m_ForceCurve;

    //cached results
    public Vector3 m_ForceVector;

    PlayerController m_PlayerController;
    GameObject m_AvatarObject;
    InputDevice m_InputDevice;

    public TiltFive.PlayerIndex playerIndex = TiltFive.PlayerIndex.One;

    Vector3 marbleVelocity = Vector3.zero;
    Vector3 marbleAngularVelocity = Vector3.zero;
    bool marbleKinematicState;

    bool enabledInput;
    bool paused;
    bool allPlayersConnected;

    /// <summary>
    /// m_PlayerController is read in FixedUpdate without a null check, so a PlayerController must
    /// be on this object.
    /// </summary>
    void Awake()
    {
        if(m_PlayerController == null)
        {
            m_PlayerController = GetComponent<PlayerController>();
        }

        // The connection signals are followed while disabled too (the start screen disables this), so a
        // connection made before the screen closes is not missed.
        SignalManager.Instance.SubscribeToSignal("T5AllPlayersConnected", AllPlayersConnected);
        SignalManager.Instance.SubscribeToSignal<T5_DisconnectionEvent>("T5PlayerDisconnected", PlayerDisconnected);
    }

    void OnDestroy()
    {
        SignalManager.Instance.UnsubscribeToSignal("T5AllPlayersConnected", AllPlayersConnected);
        SignalManager.Instance.UnsubscribeToSignal<T5_DisconnectionEvent>("T5PlayerDisconnected", PlayerDisconnected);
    }

    void OnEnable()
    {
        SubscribeToGameFlowSignals();
    }

    void OnDisable()
    {
        UnsubscribeToGameFlowSignals();
    }

    public void SubscribeToGameFlowSignals()
    {
        // We need to enable input slightly late on some signals so that other classes can acquire controls
        // after the signal is fired. This can cause issues if a class has its execution order occur after this
        // function, but most likely the signal will have arrived before this execution anyway. The class will get a chance
        // to capture the input in the next frame.
        SignalManager.Instance.SubscribeToSignal("StartGame", EnableInput);

        SignalManager.Instance.SubscribeToSignal("GameOver", DisableInput);

        SignalManager.Instance.SubscribeToSignal("PauseGame", OnPause);

        SignalManager.Instance.SubscribeToSignal("UnpauseGame", OnResume);

        SignalManager.Instance.SubscribeToSignal<InputEvent>("InputEvent", OnInputEvent);
    }

    private void PlayerDisconnected(T5_DisconnectionEvent disconnection)
    {
        allPlayersConnected = false;
    }

    private void AllPlayersConnected()
    {
        allPlayersConnected = true;
    }

    void UnsubscribeToGameFlowSignals()
    {
        SignalManager.Instance.UnsubscribeToSignal("StartGame", EnableInput);

        SignalManager.Instance.UnsubscribeToSignal("GameOver", DisableInput);

        SignalManager.Instance.UnsubscribeToSignal("PauseGame", OnPause);

        SignalManager.Instance.UnsubscribeToSignal("UnpauseGame", OnResume);

        SignalManager.Instance.UnsubscribeToSignal<InputEvent>("InputEvent", OnInputEvent);
    }

    /// <summary>
    /// The change is deferred one frame so other listeners of the same signal can take the controls
    /// first.
    /// </summary>
    public void EnableInput()
    {
        // The physics state is restored only after StopPhysics has saved it; before that the zero
        // defaults apply.
        StartCoroutine(LateEnableInput(() =>
        {
            enabledInput = true;

            ResumePhysics();
        }));
    }

    public void DisableInput()
    {
        StartCoroutine(LateEnableInput(() =>
        {
            enabledInput = false;

            StopPhysics();
        }));
    }

    void OnPause()
    {
        paused = true;
    }

    void OnResume()
    {
        paused = false;
    }

    IEnumerator LateEnableInput(Action call)
    {
        // Waits one frame before running the call.
        yield return null;

        call?.Invoke();
    }

    void StopPhysics()
    {
        // This does nothing until the avatar has been cached in FixedUpdate.
        if(m_AvatarObject == null || !m_AvatarObject.TryGetComponent<Rigidbody>(out Rigidbody rigidbody))
        {
            return;
        }

        // Remember velocity and stuff
        marbleVelocity = rigidbody.velocity;
        marbleAngularVelocity = rigidbody.angularVelocity;
        // The kinematic flag is saved here so ResumePhysics can put back the value it had before
        // the stop.
        marbleKinematicState = rigidbody.isKinematic;
        
        // Reset velocity changes
        rigidbody.velocity = Vector3.zero;
        rigidbody.angularVelocity = Vector3.zero;

        // Disable physics
        rigidbody.Sleep();
        rigidbody.isKinematic = true;
    }

    void ResumePhysics()
    {
        if(m_AvatarObject == null || !m_AvatarObject.TryGetComponent<Rigidbody>(out Rigidbody rigidbody))
        {
            return;
        }

        // Re-enable physics
        rigidbody.isKinematic = marbleKinematicState;

        rigidbody.WakeUp();

        // Restore velocity changes
        rigidbody.velocity = marbleVelocity;
        rigidbody.angularVelocity = marbleAngularVelocity;
    }

    public void SetBasis(Vector3 forward, Vector3 right)
    {
        m_ForwardVector = forward;
        m_RightVector = right;
    }

    /// <summary>
    /// While blocked, the stick is zeroed so the last direction is not applied again on resume.
    /// </summary>
    private void OnInputEvent(InputEvent inputEvent)
    {
        if(!enabledInput || !allPlayersConnected || paused)
        {
            m_StickVector = Vector3.zero;
            return;
        }

        // Check to see if this is valid for dis player
        if(inputEvent.playerIndex != playerIndex)
        {
            return;
        }

        // Check controls for what we want
        if(inputEvent.control.type == Uno.InputControl.eType.JOYSTICK && inputEvent.control.id == Uno.InputControl.eID.JOYSTICK)
        {
            Vector2 joyStickValue = Uno.InputControl.cast<Uno.Joystick>(inputEvent.control).axis;
            joyStickValue = new Vector2(joyStickValue.x * (m_NegateAxisX ? -1.0f : 1.0f), joyStickValue.y * (m_NegateAxisZ ? -1.0f : 1.0f));
            m_StickVector = new Vector3(joyStickValue.x, 0.0f, joyStickValue.y);
        }
    }

    void FixedUpdate()
    {
        if(!CacheAvatarObject())
        {
            return;
        }

        if(!m_AvatarObject.TryGetComponent<Rigidbody>(out Rigidbody avatarRigidbody))
        {
            return;
        }

        if(avatarRigidbody.IsSleeping() && m_StickVector == Vector3.zero)
        {
            return;
        }

        // Putting the body to sleep makes the IsSleeping check above return early on the next
        // steps while the stick is at rest, until something wakes it.
        if(!enabledInput || !allPlayersConnected || paused)
        {
            avatarRigidbody.Sleep();
            return;
        }

        m_ControllerIndex = m_PlayerController.m_PlayerIndex.m_Index;

        CacheInputDevice();

        // The stick is mapped onto the basis from SetBasis, with z going to forward and x going to
        // right.
        m_TransformedStickVector = (m_StickVector.z * m_ForwardVector) + (m_StickVector.x * m_RightVector);

        //calc force strength
        float topSpeedSquared = (m_TopSpeed * m_TopSpeed);
        // Squared speeds are compared, so the curve input is (v/top)^2. At half of top speed the
        // curve is read at 0.25. A top speed of zero divides by zero.
        float clampedVelocity = Mathf.Clamp(avatarRigidbody.velocity.sqrMagnitude, 0.0f, topSpeedSquared);
        float normalized = clampedVelocity / topSpeedSquared;
        float speedForceCurveScalar = m_ForceCurve.Evaluate(normalized);
        float magnitude = m_ForceMagnitude * speedForceCurveScalar;

        //if off the ground. reduce magnitude to apply force.
        GroundTracking groundTracker;
        if (m_AvatarObject.TryGetComponent(out groundTracker) && !groundTracker.IsOnGround())
        {
            // In the air the curve scalar is applied a second time, so the force is force *
            // curve^2 * air scalar.
            magnitude *= m_AirControlScalar * speedForceCurveScalar;
        }

        m_ForceVector = m_TransformedStickVector * magnitude;
        avatarRigidbody.AddForce(m_ForceVector, ForceMode.Force);
    }

    float Magnitude(float x, float z)
    {
        return (x*x) + (z*z);
    }

    bool CacheInputDevice()
    {
        if(m_InputDevice != null)
        {
            return true;
        }
        
        if(m_ControllerIndex < 0 || m_ControllerIndex >= InputManager.Devices.Count)
        {
            return false;
        }
        
        m_InputDevice = InputManager.Devices[m_ControllerIndex];
        return (m_InputDevice != null);
    }

    bool CacheAvatarObject()
    {
        if(m_AvatarObject != null)
        {
            return true;
        }

        m_AvatarObject = m_PlayerController.m_SpawnedAvatarObject;
        
        return (m_AvatarObject != null);
    }
}
