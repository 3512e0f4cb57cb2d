using UnityEngine;

/// <summary>
/// Ends the game as soon as it starts by emitting GameOver from SecondStart.
/// </summary>
public class CyborgGameEnder : CyborgEnemy
{
    public override void SecondStart()
	{
		Uno.SignalManager.Instance.EmitSignal("GameOver");
	}

	public override void SetAIEnabled(bool aiEnabled)
	{
	}

	public override void StartAI()
	{
	}

	
}
