/*
 * Turns the board to face the target player's glasses. Start waits in a coroutine until
 * targetPlayer connects. UpdateRotation then reads the glasses' pose root position and picks the
 * nearest of _positions. It copies that marker's yaw onto every toRotateTransform and the negated
 * yaw onto instructions. The check runs once, after the connection is made.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using TiltFive;

public class BoardRotator : MonoBehaviour
{
    public Transform[] toRotateTransform;
    public Transform instructions;
    public Transform camTransform;
    public bool rotateBoard;
    
    [SerializeField] private Transform[] _positions;
    private int _lastClosestPosition = -1;
    public bool useLocalPosition = true;

    public PlayerIndex targetPlayer = PlayerIndex.One;
    /// <summary>
    /// Rotates pos about the y axis by angle in radians. For angle π/2, (1, 0, 0) becomes (0, 0,
    /// -1).
    /// </summary>
    private Vector3 RotateVector(float angle, Vector3 pos)
    {
        Vector3 v;

        v.x = (pos.x * Mathf.Cos(angle) + pos.z * Mathf.Sin(angle));
        v.y = pos.y;
        v.z = (pos.x * -Mathf.Sin(angle) + pos.z * Mathf.Cos(angle));

        return v;
    }

    private void Start()
    {
        StartCoroutine(WaitForTargetPlayerToConnect());
    }

    private IEnumerator WaitForTargetPlayerToConnect()
    {
        yield return new Player.WaitUntilPlayerConnected(targetPlayer);
        
        UpdateRotation();
    }

    private void UpdateRotation()
    {
        var poseRoot = Glasses.GetPoseRoot(targetPlayer);
        // With no pose root there is nothing to measure from, so every transform keeps its
        // rotation.
        if (poseRoot == null)
        {
            return;
        }

        Vector3 position;
        // useLocalPosition chooses the pose root's position relative to its parent instead of its
        // world position.
        if (useLocalPosition)
        {
            position = poseRoot.transform.localPosition;
        }
        else
        {
            position = poseRoot.transform.position;
        }
        
        if (rotateBoard)
        {
            Transform position_to_set = _positions[0];
            int closerPosition = 0;
            // The search starts at index 0 and switches only on a strictly shorter distance, so a
            // tie keeps the earlier marker. _positions must not be empty.
            for (int i = 0; i < _positions.Length; i++)
            {
                if (position_to_set != _positions[i])
                {
                    if (Vector3.Distance(_positions[i].position, position) < Vector3.Distance(position_to_set.position, position))
                    {
                        position_to_set = _positions[i];
                        closerPosition = i;
                    }
                }
            }

            // _lastClosestPosition starts at -1, so the first check always applies a rotation.
            // After that, the rotation is applied only when the nearest marker changes.
            if (closerPosition == _lastClosestPosition)
            {
                return;
            }
            else
            {
                _lastClosestPosition = closerPosition;
            }
            
            for (int i = 0; i < toRotateTransform.Length; i++)
            {
                Vector3 rotation = toRotateTransform[i].localRotation.eulerAngles;
                // Only the yaw is replaced. Each target keeps its own x and z Euler angles.
                rotation.y = position_to_set.localRotation.eulerAngles.y;
                toRotateTransform[i].localRotation = Quaternion.Euler(rotation);
            }

            if (instructions)
            {
                Vector3 rotationInstructions = instructions.localRotation.eulerAngles;
                // The instructions turn by the same yaw in the opposite direction. A marker yaw of
                // 90 is stored as -90 and reads back as 270.
                rotationInstructions.y = -position_to_set.localRotation.eulerAngles.y;
                instructions.localRotation = Quaternion.Euler(rotationInstructions);
            }
        }
    }
}
