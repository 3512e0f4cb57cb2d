using UnityEngine;

//Sends signal to trapdoor when play reaches one of the points
public class EventSwitch : MonoBehaviour
{
    /// <summary>
    /// Subscribers receive the object that triggered the switch.
    /// </summary>
    public event SwitchEvent On;

    public delegate void SwitchEvent(GameObject initiator);

    void OnTriggerEnter(Collider other)
    {
        if (On != null) On(other.gameObject);
    }

}
