/*
 * Value payload holding only the PlayerIndex of a disconnection.
 */
using TiltFive;

public struct T5_DisconnectionEvent
{
    public PlayerIndex playerIndex;


    public T5_DisconnectionEvent(PlayerIndex playerIndex)
    {
        this.playerIndex = playerIndex;
    }
}
