using HutongGames.PlayMaker;
using UnityEngine;

//
// Simple script that sends a global event when something happens.
// To be used in conjunction with Usequencer.
//
//*Note that this is not part of a provided FSM because of the script's simplicity.
//
public class SendGlobalEvent : MonoBehaviour
{
    public string eventName;

    //
    // Call this from Usequencer to send the event.
    //

    public void SendEvent(string _eventName) {
        // Reaches every PlayMaker FSM that listens for this global event name.
        PlayMakerFSM.BroadcastEvent (_eventName);
    }
}
