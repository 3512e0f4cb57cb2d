using System.Collections;
using System.Collections.Generic;
using TiltFive;
using UnityEngine;

/// <summary>
/// Reparents this object under the player's glasses pose root once that player connects. It returns
/// to its original parent when the pose root is destroyed.
/// </summary>
public class T5HeadFollower : MonoBehaviour
{
    public PlayerIndex targetPlayer = PlayerIndex.One;

    public Vector3 localPositionOffset = Vector3.zero;

    public Quaternion localRotationOffset = Quaternion.identity;

    // MonoBehaviours that will be re-enabled after this object returns to its
    // original parent.
    private List<MonoBehaviour> enabledMonoBehaviours = new List<MonoBehaviour>();

    [SerializeField] private bool waitForGameStart;

    private Transform originalParent;

    private Coroutine initializationCoroutine;

    private bool parentDestroyed;


    void OnEnable()
    {
        if (waitForGameStart)
        {
            // With waitForGameStart, every enable restarts initialization, and OnDisable stops it.
            initializationCoroutine = StartCoroutine(Start());
        }
    }
    void OnDisable()
    {
        if(waitForGameStart)
        {
            if(initializationCoroutine != null)
            {
                StopCoroutine(initializationCoroutine);
            }
        }
    }

    IEnumerator Start()
    {
        if (waitForGameStart)
        {
            // Delays one frame before waiting for the player.
            yield return null;
        }
        yield return new Player.WaitUntilPlayerConnected(targetPlayer);
        // The parent is captured after the wait, so any reparenting done during the wait is kept.
        originalParent = transform.parent;

        // Cache the MonoBehaviours that are enabled so that they can be
        // re-enabled after this object returns to its original parent.
        MonoBehaviour[] monoBehaviours = GetComponents<MonoBehaviour>();
        for (int i = 0; i < monoBehaviours.Length; ++i)
        {
            // The Contains check stops duplicates when Start runs again after a return.
            if (monoBehaviours[i].enabled &&
                !enabledMonoBehaviours.Contains(monoBehaviours[i]))
            {
                enabledMonoBehaviours.Add(monoBehaviours[i]);
            }
        }

        GameObject poseRoot = Glasses.GetPoseRoot(targetPlayer);
        transform.parent = poseRoot.transform;
        transform.localPosition = localPositionOffset;
        transform.localRotation = localRotationOffset;
        // Only one helper is added per pose root. Its OnDestroy sends every follower under it
        // back.
        if (!poseRoot.TryGetComponent<T5HeadFollowerHelper>(out T5HeadFollowerHelper helperMonoBehaviour))
        {
            poseRoot.AddComponent<T5HeadFollowerHelper>();
        }
    }
    private void Update()
    {
        // The re-run is started here, after ReturnToOriginalParent has set the flag. Clearing
        // waitForGameStart skips the extra frame, but also stops OnDisable from cancelling the
        // re-run.
        if(parentDestroyed)
        {
            waitForGameStart = false;
            parentDestroyed = false;
            initializationCoroutine = StartCoroutine(Start());
        }
    }
    private void Initialize()
    {
            initializationCoroutine = StartCoroutine(Start());
    }

    /// <summary>
    /// Called by a T5HeadFollowerHelper MonoBehaviour attached to the Glasses
    /// pose root object to tell this object to return to its original parent.
    /// This should only be done when the head pose root object is being
    /// destroyed.
    /// </summary>
    public void ReturnToOriginalParent()
    {
        parentDestroyed = true;
        transform.parent = originalParent;
        // The same offsets are applied relative to the original parent.
        transform.localPosition = localPositionOffset;
        transform.localRotation = localRotationOffset;
        // Re-enabling is needed so Update runs and acts on parentDestroyed.
        enabled = true;
        // Re-enable the cached MonoBehaviours.
        for (int i = 0; i < enabledMonoBehaviours.Count; ++i)
        {
            enabledMonoBehaviours[i].enabled = true;
        }
    }
}
