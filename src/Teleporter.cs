/*
 * On collision with an object carrying the configured tag, destroys that object and instantiates a
 * fresh TeleportedBall at the destination's position and rotation.
 */
using System;
using UnityEngine;

//Teleport the ball
public class Teleporter : MonoBehaviour
{
    [SerializeField]
    Transform TeleportDestination;

    [SerializeField]
    String CollidedObjTag;

    [SerializeField]
    Rigidbody TeleportedBall;

    private void OnCollisionEnter(Collision col)
    {

        if (col.gameObject.tag == CollidedObjTag)
        {
           
                Destroy(col.gameObject);
                Instantiate(TeleportedBall, TeleportDestination.transform.position, TeleportDestination.transform.rotation);

        }

       
    }
}
