using UnityEngine;

/// <summary>
/// Ends the game as soon as it starts by emitting DoneTimer from SecondStart, which runs the clock out.
/// </summary>
public class CyborgGameEnder : CyborgEnemy
{
    public override void SecondStart()
	{
		Uno.SignalManager.Instance.EmitSignal("DoneTimer");
	}

	public override void SetAIEnabled(bool aiEnabled)
	{
	}

	public override void StartAI()
	{
	}

	
}
