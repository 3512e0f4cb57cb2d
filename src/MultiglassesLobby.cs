/*
 * Lobby UI that lets the players choose how many Tilt Five players to wait for, then waits until
 * each player's glasses and right wand report connected. OnEnable resets the flags and the shared
 * static player count, enables or hides the multi-player buttons, and shows the selection dialog.
 * The button handlers set the count and start WaitForPlayers, which switches to the waiting dialog
 * and sets readyToPlay once every chosen player is connected. OnBack stops that wait and returns
 * to the selection dialog. The cyborg shooter and the connection monitor also read the static
 * count.
 */
using System.Collections;
using TiltFive;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MultiglassesLobby : MonoBehaviour
{
    public GameObject SelectionDialog;
    public GameObject WaitingDialog;
    public Button SingleplayerButton;
    public Button TwoPlayerButton;
    public Button ThreePlayerButton;
    public Button FourPlayerButton;
    public Button CancelButton;
    public Button BackButton;
    /// <summary>
    /// A value above 2 shows the three-player button, and above 3 the four-player button. The
    /// two-player button depends only on multiplayerEnabled.
    /// </summary>
    public uint maxPlayerCount = 2;

    /// <summary>
    /// Set true by WaitForPlayers once every chosen player is connected, and cleared on each
    /// enable.
    /// </summary>
    public bool readyToPlay;
    /// <summary>
    /// Set only by OnCancel, and cleared on each enable. Setting it does not stop a running wait.
    /// </summary>
    public bool canceled;

    /// <summary>
    /// Static, so every instance shares it and the value outlasts this object. It is reset to 1 on
    /// each enable.
    /// </summary>
    public static uint desiredPlayerCount = 1;

    public bool multiplayerEnabled;

    public TextMeshProUGUI WaitMessageText;

    /// <summary>
    /// Handle to the running wait, so OnBack can stop it.
    /// </summary>
    private Coroutine WaitForPlayersCoroutine;
    /// <summary>
    /// When false, the selection and back handlers return without doing anything.
    /// </summary>
    private bool configured;
    /// <summary>
    /// The last direction MoveMenu acted on. None allows the next push through.
    /// </summary>
    private MoveDirection lastMoveDir = MoveDirection.None;

    void OnEnable()
    {
        readyToPlay = false;
        canceled = false;
        desiredPlayerCount = 1;

        // The two-player button stays visible and is only disabled, while the three-player and
        // four-player buttons are also hidden.
        TwoPlayerButton.interactable = multiplayerEnabled;
        ThreePlayerButton.interactable = multiplayerEnabled && maxPlayerCount > 2;
        ThreePlayerButton.gameObject.SetActive(multiplayerEnabled && maxPlayerCount > 2);
        FourPlayerButton.interactable = multiplayerEnabled && maxPlayerCount > 3;
        FourPlayerButton.gameObject.SetActive(multiplayerEnabled && maxPlayerCount > 3);

        // The lobby needs both dialogs and the wait text. If any is missing, it logs a warning and
        // stays inert.
        configured = (SelectionDialog != null && WaitingDialog != null && WaitMessageText != null);

        if (!configured)
        {
            Debug.LogWarning("Warning: MultiglassesLobby attached to GameObject \"" + gameObject.name + "\" has null field(s)!");
            return;
        }

        SelectionDialog.SetActive(true);

        if (EventSystem.current != null)
        {
            // Focus is moved only when an EventSystem exists.
            StartCoroutine(SelectSinglePlayerOnEnable());
        }

        WaitingDialog.SetActive(false);
    }

    private IEnumerator SelectSinglePlayerOnEnable()
    {
        // Selection is cleared first and set one frame later, after the dialog has been activated.
        EventSystem.current.SetSelectedGameObject(null);
        yield return null;
        EventSystem.current.SetSelectedGameObject(SingleplayerButton.gameObject);
    }


    public void OnSelectSingleplayer()
    {
        Debug.Log("Singpleplayer Selected");
        if (!configured) return;

        // Single player always waits for exactly one player, whatever was chosen before.
        desiredPlayerCount = 1;
        WaitForPlayersCoroutine = StartCoroutine(WaitForPlayers());
    }

    public void OnSelectMultiplayer(int playerCount)
    {
        if (!configured) return;

        desiredPlayerCount = (uint)playerCount;
        WaitForPlayersCoroutine = StartCoroutine(WaitForPlayers());
    }

    public void OnCancel()
    {
        canceled = true;
    }

    public void OnBack()
    {
        if (!configured) return;

        // Stops the wait for the current selection. desiredPlayerCount keeps the chosen value.
        StopCoroutine(WaitForPlayersCoroutine);
        WaitingDialog.SetActive(false);
        SelectionDialog.SetActive(true);
        if (EventSystem.current != null)
        {
            EventSystem.current.SetSelectedGameObject(null);
            // Clearing the selection first means the single-player button receives a fresh
            // selection.
            SingleplayerButton.Select();
        }
    }

    /// <summary>
    /// Forwards a stick or arrow direction to the selected UI element as a move event, once per
    /// push (the stick is read every frame). Does nothing without an EventSystem.
    /// </summary>
    public void MoveMenu(Vector2 direction)
    {
        if (EventSystem.current == null) return;

        AxisEventData eventData = new AxisEventData(EventSystem.current);
        eventData.moveVector = direction;
        // The stick's main axis past half a tilt gives the direction the selection moves in.
        eventData.moveDir = direction.magnitude < 0.5f ? MoveDirection.None
            : Mathf.Abs(direction.x) > Mathf.Abs(direction.y) ? (direction.x > 0 ? MoveDirection.Right : MoveDirection.Left)
            : (direction.y > 0 ? MoveDirection.Up : MoveDirection.Down);
        // A repeat of the same direction is ignored, so holding the stick moves only once. For
        // example, the frames Right, Right, None, Right produce two moves.
        if (eventData.moveDir == lastMoveDir) return;
        lastMoveDir = eventData.moveDir;
        // None is recorded so the next push counts, but it is not forwarded.
        if (lastMoveDir == MoveDirection.None) return;
        // The move is sent to whatever element currently has focus.
        eventData.selectedObject = EventSystem.current.currentSelectedGameObject;
        ExecuteEvents.Execute(eventData.selectedObject, eventData, ExecuteEvents.moveHandler);
    }

    private IEnumerator WaitForPlayers()
    {
        SelectionDialog.SetActive(false);
        WaitingDialog.SetActive(true);

        if (EventSystem.current != null)
        {
            EventSystem.current.SetSelectedGameObject(null);
            BackButton.Select();
        }

        // Players are checked in order, from One up to the chosen count. For example, a count of 2
        // covers players One and Two. A player is waited on only after every earlier one has
        // connected, and earlier players are not checked again.
        for (PlayerIndex player = PlayerIndex.One; player < (PlayerIndex)(desiredPlayerCount + 1); player++)
        {
            // The {0} placeholder prints the enum name, for example One.
            WaitMessageText.text = string.Format("Waiting for Player {0}'s glasses and wand...", player);
            bool wandConnected;
            // All three checks must pass: the glasses are connected, the wand query succeeds, and
            // the wand reports connected. Short-circuiting means wandConnected is read only after
            // the query has succeeded.
            while (!Player.IsConnected(player) || !Wand.TryCheckConnected(out wandConnected, player, ControllerIndex.Right) || !wandConnected)
            {
                yield return null;
            }

        }
        readyToPlay = true;

    }
}
