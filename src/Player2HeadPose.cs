/*
 * Makes this object follow player two's Tilt Five glasses, copying the pose root's world position
 * and rotation every frame.
 */
using UnityEngine;

public class Player2HeadPose : MonoBehaviour
{
    void Start()
    {
       
    }

    void Update()
    {
        GameObject glasses = TiltFive.Glasses.GetPoseRoot(TiltFive.PlayerIndex.Two);

        Transform t = glasses.transform;



        transform.position = t.transform.position;
        transform.rotation = t.transform.rotation;

    }
}
