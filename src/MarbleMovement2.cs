using System;
using System.Collections;
using System.Collections.Generic;
using InControl;
using TiltFive;
using UnityEngine;

/// <summary>
/// From the input axes of a player's controller,
/// this generates force on the player's marble.
/// </summary>
public class MarbleMovement2 : MonoBehaviour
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
    public GameObject m_AvatarObject;
    InputDevice m_InputDevice;

    bool enabledInput;

    void Awake()
    {
        
    }

    void OnDestroy()
    {
        
    }

    public void SubscribeToGameFlowSignals()
    {
        // We need to enable input slightly late on some signals so that other classes can acquire controls
        // after the signal is fired. This can cause issues if a class has its execution order occur after this
        // function, but most likely the signal will have arrived before this execution anyway. The class will get a chance
        // to capture the input in the next frame.
        Uno.SignalManager.Instance.SubscribeToSignal("StartGame", EnableInput);
        Uno.SignalManager.Instance.SubscribeToSignal("UnpauseGame", EnableInput);
        Uno.SignalManager.Instance.SubscribeToSignal("PauseGame", DisableInput);
        Uno.SignalManager.Instance.SubscribeToSignal("GameOver", DisableInput);
    }

    void UnsubscribeToGameFlowSignals()
    {
        Uno.SignalManager.Instance.UnsubscribeToSignal("StartGame", EnableInput);
        Uno.SignalManager.Instance.UnsubscribeToSignal("UnpauseGame", EnableInput);
        Uno.SignalManager.Instance.UnsubscribeToSignal("PauseGame", DisableInput);
        Uno.SignalManager.Instance.UnsubscribeToSignal("GameOver", DisableInput);
    }

    public void EnableInput()
    {
        StartCoroutine(LateEnableInput(() =>
        {
            enabledInput = true;
        }));
    }

    public void DisableInput()
    {
        StartCoroutine(LateEnableInput(() =>
        {
            enabledInput = false;
        }));
    }

    IEnumerator LateEnableInput(Action call)
    {
        yield return null;

        call?.Invoke();
    }

    public void SetBasis(Vector3 forward, Vector3 right)
    {
        m_ForwardVector = forward;
        m_RightVector = right;
    }

    void FixedUpdate()
    {
        // I know this looks dirty but it is optimized to skip the vec2 and branches
        float joystickZ = 0.0f;
        float joystickX = 0.0f;

        Vector2 stickTilt;
        // Reads the right-hand wand of player two only.
        if(TiltFive.Input.TryGetStickTilt(out stickTilt, ControllerIndex.Right, PlayerIndex.Two))
        {
            joystickX = stickTilt.x * (m_NegateAxisX ? -1.0f : 1.0f);
            joystickZ = stickTilt.y * (m_NegateAxisZ ? -1.0f : 1.0f);
        }

        // If our magnitude is less than the deadzone, check the other thing.
        if (m_InputDevice != null && Mathf.Abs(Magnitude(joystickX, joystickZ)) < 0.1f)
        {
            // This overwrites the wand input. It only runs if m_InputDevice is set, and nothing in
            // this class calls CacheInputDevice.
            joystickZ = m_InputDevice.Analogs[m_AnalogIndexZ].Value * (m_NegateAxisZ ? -1.0f : 1.0f);
            joystickX = m_InputDevice.Analogs[m_AnalogIndexX].Value * (m_NegateAxisX ? -1.0f : 1.0f);
        }

        // Check to see if we can get keyboard values
        if(Mathf.Abs(Magnitude(joystickX, joystickZ)) < 0.1f)
        {
            if(UnityEngine.Input.GetKey(KeyCode.W))
            {
                joystickZ += 1.0f * (m_NegateAxisZ ? -1.0f : 1.0f);
            }
            if(UnityEngine.Input.GetKey(KeyCode.S))
            {
                joystickZ += -1.0f * (m_NegateAxisZ ? -1.0f : 1.0f);
            }
            if(UnityEngine.Input.GetKey(KeyCode.A))
            {
                joystickX += -1.0f * (m_NegateAxisX ? -1.0f : 1.0f);
            }
            if(UnityEngine.Input.GetKey(KeyCode.D))
            {
                joystickX += 1.0f * (m_NegateAxisX ? -1.0f : 1.0f);
            }
        }

        m_StickVector = Vector3.zero;
        m_StickVector.z = joystickZ;
        m_StickVector.x = joystickX;

        m_TransformedStickVector = (m_StickVector.z * m_ForwardVector) + (m_StickVector.x * m_RightVector);

        //calc force strength
        float topSpeedSquared = (m_TopSpeed * m_TopSpeed);
        // m_AvatarObject must be assigned in the inspector, since CacheAvatarObject is never
        // called.
        float clampedVelocity = Mathf.Clamp(m_AvatarObject.GetComponent<Rigidbody>().velocity.sqrMagnitude, 0.0f, topSpeedSquared);

        float normalized = clampedVelocity / topSpeedSquared;

        float speedForceCurveScalar = m_ForceCurve.Evaluate(normalized);

        float magnitude = m_ForceMagnitude * speedForceCurveScalar;

        //if off the ground. reduce magnitude to apply force.
        GroundTracking groundTracker = null;
        if (m_AvatarObject.TryGetComponent(out groundTracker) && !groundTracker.IsOnGround())
        {
            magnitude *= m_AirControlScalar * speedForceCurveScalar;
        }

        m_ForceVector = m_TransformedStickVector * magnitude;
        m_AvatarObject.GetComponent<Rigidbody>().AddForce(m_ForceVector, ForceMode.Force);


        // A marble that falls below y = -90 is placed 20 units above the object named
        // Player_1_Avatar and its speed is cleared.
        if(transform.position.y <= -90.0f)
        {
            GameObject otherPlayerMarble = GameObject.Find("Player_1_Avatar");
            transform.position = otherPlayerMarble.transform.position + new Vector3(0, 20, 0);
            gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
        }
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
