/*
 * Turns a start-button press into a pause request, but only while a game is running and not
 * paused. Signals toggle one flag: start and unpause set it one frame later, and pause and game
 * over clear it at once. The pause this component emits also reaches its own pause subscription,
 * so the flag is cleared right after the request.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Uno;

public class ExitGamePrematurely : MonoBehaviour
{
	private bool enabledInput;

	void Awake()
    {
		SignalManager.Instance.SubscribeToSignal<Uno.InputEvent>("InputEvent", OnInput);
		SignalManager.Instance.SubscribeToSignal("StartGame", EnableInput);
		SignalManager.Instance.SubscribeToSignal("PauseGame", DisableInput);
		SignalManager.Instance.SubscribeToSignal("UnpauseGame", EnableInput);
		SignalManager.Instance.SubscribeToSignal("GameOver", DisableInput);

		enabledInput = false;
	}

    private void OnDestroy()
    {
		// Each removal names the same signal and handler as the matching subscription in Awake.
		SignalManager.Instance.UnsubscribeToSignal<Uno.InputEvent>("InputEvent", OnInput);
		SignalManager.Instance.UnsubscribeToSignal("StartGame", EnableInput);
		SignalManager.Instance.UnsubscribeToSignal("PauseGame", DisableInput);
		SignalManager.Instance.UnsubscribeToSignal("UnpauseGame", EnableInput);
		SignalManager.Instance.UnsubscribeToSignal("GameOver", DisableInput);
	}

    public void EnableInput()
    {
		// wait a frame to enable input so we don't double-dip subscriptions.
		StartCoroutine(LateEnableInput(()=> { enabledInput = true; }));
    }

	public void DisableInput()
    {
		// This takes effect at once, but an enable that is already pending from an earlier frame
		// will still set the flag when it resumes.
		enabledInput = false;
    }

	IEnumerator LateEnableInput(System.Action call)
    {
		yield return null;
		call?.Invoke();
    }

	void OnInput(Uno.InputEvent inputEvent)
	{
		if (enabledInput)
		{
			if (inputEvent.id == InputEvent.eID.BUTTON_START)
			{
				if (InputControl.cast<Button>(inputEvent.control).state == Button.eState.PRESSED)
                {
					SignalManager.Instance.EmitSignal("PauseGame");
                }
				
			}
		}
	}

    // Update is called once per frame
    void Update()
    {
        
    }
}
