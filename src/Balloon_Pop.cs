/*
 * Plays the BalloonPop audio source whenever this object collides with an object tagged "Balloon".
 */
using Uno;
using UnityEngine;

public class Balloon_Pop : MonoBehaviour
{
    [SerializeField]
    private AudioSource BalloonPop;

    private void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.tag == "Balloon")
        {
            BalloonPop.Play();
        }
    }
}
