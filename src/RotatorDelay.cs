/*
 * After the configured delay in seconds, rotates the object to 45 degrees about X with a
 * near-instant DOTween rotation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class RotatorDelay : MonoBehaviour
{
    public float delay;

    void Start()
    {
        StartCoroutine(Delay());
    }

    IEnumerator Delay()
    {
        yield return new WaitForSeconds(delay);
        transform.DORotate(new Vector3(45, 0, 0), 0.01f);
    }
}
