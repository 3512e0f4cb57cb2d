/*
 * Opens the debug menu when buttons A and B are held together for more than three seconds. Input
 * events update two held flags. Update adds frame time to a timer while both are held and resets
 * it when either is released or the menu opens, so a continued hold reopens the menu every further
 * three seconds.
 */
using UnityEngine;
using Uno;

public class DebugMenuOpener : MonoBehaviour
{
    bool m_aHeld = false;
    bool m_bHeld = false;
    float m_openDebugTimer = -1f;

	// Use this for initialization
	void Awake ()
    {
        SignalManager.Instance.SubscribeToSignal<InputEvent>("InputEvent", OnButtonPress);
	}

    void OnDestroy()
    {
        SignalManager.Instance.UnsubscribeToSignal<InputEvent>("InputEvent", OnButtonPress);
    }

    // Update is called once per frame
    void Update ()
    {
        if (m_aHeld && m_bHeld)
        {
            m_openDebugTimer += Time.deltaTime;

            if (m_openDebugTimer > 3f)
            {
                m_openDebugTimer = 0;
                GoToDebug();
            }
        }
        else
        {
            m_openDebugTimer = 0;
        }
    }

    void OnButtonPress(InputEvent inputEvent)
    {
        if (inputEvent.id == InputEvent.eID.BUTTON_A)
        {
            // Button states other than pressed or released leave the flag unchanged.
            var state = inputEvent.control.cast<Button>().state;
            if (state == Button.eState.PRESSED)
                m_aHeld = true;
            else if (state == Button.eState.RELEASED)
                m_aHeld = false;
        }
        if (inputEvent.id == InputEvent.eID.BUTTON_B)
        {
            var state = inputEvent.control.cast<Button>().state;
            if (state == Button.eState.PRESSED)
                m_bHeld = true;
            else if (state == Button.eState.RELEASED)
                m_bHeld = false;
        }
    }

    void GoToDebug()
    {
        ControllerShim.UIManager.Show("DebugMenuUI", GameDirector.Instance.player);
    }
}
