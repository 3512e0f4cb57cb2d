/*
 * Shows the final time: it listens for the "FinalTime" string signal for as long as it exists,
 * writes the received text and then activates the clock object.
 */
using UnityEngine;

using TMPro;

using Uno;

public class ScoreCardClock : MonoBehaviour
{
    public TMP_Text clockText;
    public GameObject clockObject;
	
    void Awake()
    {
        SignalManager.Instance.SubscribeToSignal<string>("FinalTime", UpdateClockText);
    }

    void OnDestroy()
    {
        // Unsubscribing stops the signal from reaching this component after it is destroyed.
        SignalManager.Instance.UnsubscribeToSignal<string>("FinalTime", UpdateClockText);
    }

    void UpdateClockText(string txt)
    {

        clockText.text = txt;
        clockObject.SetActive(true);
    }
}
