/*
 * Enemy that walks to an objective on the navigation mesh. StartAI points the NavMeshAgent at the
 * objective with the configured speed and connects the Health kill callback. When the enemy
 * touches a despawner close enough to its own objective, the despawner plays its despawn particles
 * and the enemy is destroyed. Pausing sets the agent speed to zero and freezes the animator.
 */
using UnityEngine;
using UnityEngine.AI;

public class CyborgWalker : CyborgEnemy
{
    public Animator animator;
    NavMeshAgent agent;

	public override void SecondStart()
	{
        animator.SetInteger("ActionState", 18);
	}

	public override void StartAI()
	{
        agent = GetComponent<NavMeshAgent>();
        agent.destination = objective;
        agent.speed = speed;

        Health health = GetComponent<Health>();
        if (health != null)
        {
            // Assigning replaces any callback the Health component held before.
            health.iWasKilled = Destroyed;
        }
    }

    public void OnTriggerEnter(Collider other)
    {
        CyborgDespawner cyborgDespawner =
            other.gameObject.GetComponent<CyborgDespawner>();

        if (cyborgDespawner != null)
        {
            // For example, with tolerance 0.5, a despawner at (0,0,3) and an objective at
            // (0,0,3.3), the distance is 0.3, so the enemy despawns. Despawners away from the
            // objective are passed through.
            if (Vector3.Distance(cyborgDespawner.position, objective) < cyborgDespawner.tolerance)
            {
                Despawn(cyborgDespawner);
            }
        }
    }

    private void Despawn(CyborgDespawner cyborgDespawner)
    {
        cyborgDespawner.PlayParticles(CyborgDespawner.ParticleTypes.Despawn);
        Destroy(gameObject);
    }

    public void Destroyed()
	{
        // A killed walker stops where it is.
        agent.isStopped = true;
    }

	public override void SetAIEnabled(bool aiEnabled)
	{
		// This runs every frame from the base Update, so the agent speed returns to the configured
		// value as soon as the game unpauses.
		agent.speed = aiEnabled ? speed : 0;
        animator.speed = aiEnabled ? 1 : 0;
    }
}
