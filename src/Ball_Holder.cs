/*
 * When a Ball-tagged object enters, plays the holder sound and wall animation, waits WaitTime
 * seconds, plays both again and then the explosion effect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Ball_Holder : MonoBehaviour
{
    [SerializeField] private float WaitTime = 3f;
    [SerializeField] private AudioSource HolderAudio;
    [SerializeField] private GameObject MountainWalls;
    [SerializeField] private ParticleSystem Explosion;

    /// <summary>
    /// Coroutine entry: each ball that enters starts its own independent sequence.
    /// </summary>
    IEnumerator OnTriggerEnter(Collider other)
    {
        if (other.tag == "Ball")
        {
             HolderAudio.Play();
             MountainWalls.GetComponent<Animation>().Play("MountainBumbersAnimate");
           yield return new WaitForSeconds(WaitTime);
           HolderAudio.Play();
           MountainWalls.GetComponent<Animation>().Play("MountainBumbersAnimate");
            Explosion.Play();
        }
       
    }

}
