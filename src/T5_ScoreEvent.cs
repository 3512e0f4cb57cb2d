/*
 * Value payload pairing a points change with its player and controller indices; the constructor
 * takes the change last.
 */
using TiltFive;

public struct T5_ScoreEvent
{
    public int points;
    public PlayerIndex playerIndex;
    public ControllerIndex controllerIndex;


    public T5_ScoreEvent(PlayerIndex inPlayerIndex, ControllerIndex inControllerIndex, int changeInPoints)
    {
        points = changeInPoints;
        playerIndex = inPlayerIndex;
        controllerIndex = inControllerIndex;
    }
}
