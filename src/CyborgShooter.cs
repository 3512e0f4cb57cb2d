/*
 * Enemy that aims and fires through a separate helper component. StartAI copies speed, wait time,
 * aim threshold and laser into the helper, picks a player's head pose as the target and starts the
 * helper's aiming loop. GameOver clears the helper's loop flag so the loop ends. Pause state
 * reaches the helper through SetAIEnabled.
 */
using UnityEngine;
using Uno;
using TiltFive;

public class CyborgShooter : CyborgEnemy
{
    public Transform targetDirection;
    public CyborgShooterHelper aimingPart;
    public float timeWaitingToShoot;
    [Range(0,1)]
    public float dotProduct;
    private bool aimingToPLayer = true;
    public GameObject laser;

    public override void SecondStart()
	{
		Uno.SignalManager.Instance.SubscribeToSignal("GameOver", this.StopShooting);
	}

    /// <summary>
    /// This method replaces the base OnDestroy, so it must call the base version to drop the pause
    /// subscriptions as well as its own.
    /// </summary>
    private void OnDestroy()
    {
        base.OnDestroy();
        Uno.SignalManager.Instance.UnsubscribeToSignal("GameOver", StopShooting);
    }

    /// <summary>
    /// The context menu entry lets StartAI be run by hand from the inspector.
    /// </summary>
    [ContextMenu("StartAiming")]
    public override void StartAI()
    {
        aimingPart.speed = speed;
        aimingPart.targetDirection = GetRandomPlayerTransform();
        aimingPart.timeWaitingToShoot = timeWaitingToShoot;
        aimingPart.dotProduct = dotProduct;
        aimingPart.laser = laser;
        aimingPart.StartAiming();
    }

    private void StopShooting()
	{
		aimingPart.aimingToPLayer = false;
	}

    private Transform GetRandomPlayerTransform()
    {
        // Random.Range with ints excludes the upper bound, so with more than one player this picks
        // index 1 or 2, and with one player it always picks PlayerIndex.One.
        return TiltFive.Glasses.GetPoseRoot(MultiglassesLobby.desiredPlayerCount > 1 ? (PlayerIndex)Random.Range(1, 3) : PlayerIndex.One)
            .transform;
    }

	public override void SetAIEnabled(bool aiEnabled)
	{
		aimingPart.paused = !aiEnabled;
	}
}
