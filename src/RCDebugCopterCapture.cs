/*
 * Debug keys for the assigned copter-capture game controller. Q, W, E and R call its start-game,
 * end-game, instructions and start-flow entry points on the frame each key is pressed.
 */
using UnityEngine;

public class RCDebugCopterCapture : MonoBehaviour
{
    public CopterCapture.GameControllerBase gameController;

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Q))
        {
            gameController.StartGameSignal();
        }

        if (Input.GetKeyDown(KeyCode.W))
        {
            gameController.EndGameSignal();
        }

        if (Input.GetKeyDown(KeyCode.E))
        {
            gameController.InstructionsSignal();
        }

        if (Input.GetKeyDown(KeyCode.R))
        {
            gameController.StartFlow();
        }
    }
}
