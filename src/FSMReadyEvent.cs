/*
 * Sends "Ready" to this object's PlayMaker FSM on every frame, not just once.
 */
using UnityEngine;

public class FSMReadyEvent : MonoBehaviour
{
    void Update()
    {
        gameObject.GetComponent<PlayMakerFSM>().SendEvent("Ready");
    }
}
