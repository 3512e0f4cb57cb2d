using UnityEngine;

/// <summary>
/// Shows the wand prompts for aiming and releasing once Ball_Grab reports that a ball has been
/// caught.
/// </summary>
public class BaqBall_Tutorial : MonoBehaviour
{
     [SerializeField] GameObject GloveLauncher;
     [SerializeField] public bool PressedDown;
     [SerializeField] public bool PressedLeftAndRight;
     [SerializeField] public bool TriggerPressed;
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
        // TriggerPressedTutorial is never set in the code shown, so the prompts stay active on
        // every frame while TriggerPressed is true.
        if(TriggerPressed == true && !TriggerPressedTutorial)
        {
            TriggerPress();
        }
    }

    private void TriggerPress()
    {
        WandThumbstickLeftandRight2.SetActive(true);
        WandTriggerRelease.SetActive(true);
    }
}
