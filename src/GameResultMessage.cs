/*
 * Shows the end-of-game result in a text field. On the "ExitGame" signal it names the winner by
 * comparing the two players' scores, and on "FadeOut" it clears the text. The handlers subscribed
 * in Awake are removed in OnDestroy.
 */
using TMPro;
using Uno;
using UnityEngine;

public class GameResultMessage : MonoBehaviour
{
    public TextMeshProUGUI messageText;

    private void Awake()
    {
        if (messageText == null)
        {
            Debug.LogWarning("No text assigned to game result message!");
        }
        SignalManager.Instance.SubscribeToSignal("ExitGame", SetResult);
        SignalManager.Instance.SubscribeToSignal("FadeOut", FadeOutStarted);
    }

    private void OnDestroy()
    {
        SignalManager.Instance.UnsubscribeToSignal("ExitGame", SetResult);
        SignalManager.Instance.UnsubscribeToSignal("FadeOut", FadeOutStarted);
    }

    private void SetResult()
    {
        // With fewer than two players there is nobody to compare, so the message is left empty.
        if (MultiglassesLobby.desiredPlayerCount < 2)
        {
            messageText.text = string.Empty;
            return;
        }

        // Equal scores, including zero to zero, fall through to the draw message.
        if (ScoreMeter.Instance.playerOneScore > ScoreMeter.Instance.playerTwoScore)
        {
            messageText.text = $"Player 1 Wins!";
        }
        else if (ScoreMeter.Instance.playerOneScore < ScoreMeter.Instance.playerTwoScore)
        {
            messageText.text = $"Player 2 Wins!";
        }
        else
        {
            messageText.text = "It's a Draw!";
        }
    }

    private void FadeOutStarted()
    {
        messageText.text = "";
    }
}
