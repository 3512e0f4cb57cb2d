/*
 * Shows the thumbstick and trigger-release prompts while Ball_Grab catches a ball, using
 * TriggerPressed, which Ball_Grab sets on a catch and clears while holding or after release.
 */
using UnityEngine;

public class BaqBall_Tutorial : MonoBehaviour
{
     [SerializeField] GameObject GloveLauncher;
     [SerializeField] public bool PressedDown;
     [SerializeField] public bool PressedLeftAndRight;
     /// <summary>
     /// Written by Ball_Grab. It is set true when a catch starts and set false each frame a ball is
     /// held and on release.
     /// </summary>
     [SerializeField] public bool TriggerPressed;
     /// <summary>
     /// Remembers that the prompts are showing, so TriggerPress runs once per catch.
     /// </summary>
     [SerializeField] private bool TriggerPressedTutorial;
     [SerializeField] private bool PressedDownTutorial;
     [SerializeField] private GameObject WandThumbstickDown;
     [SerializeField] private GameObject WandThumbstickLeftandRight;
     [SerializeField] private GameObject WandThumbstickLeftandRight2;
     [SerializeField] private GameObject WandTriggerPress;
     [SerializeField] private GameObject WandTriggerRelease;
    // Update is called once per frame
    void Update()
    {
        // The prompts show once per catch and hide when the held ball is released and the paddle
        // can move again.
        if(TriggerPressed == true && !TriggerPressedTutorial)
        {
            TriggerPress();
        }
        else if(TriggerPressedTutorial && GetComponent<Pong_Player_Controls>().CanMove)
        {
            TriggerPressedTutorial = false;
            WandThumbstickLeftandRight2.SetActive(false);
            WandTriggerRelease.SetActive(false);
        }
    }

    private void TriggerPress()
    {
        TriggerPressedTutorial = true;
        WandThumbstickLeftandRight2.SetActive(true);
        WandTriggerRelease.SetActive(true);
    }
}
