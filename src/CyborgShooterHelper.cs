/*
 * Turns an object toward a target and fires projectiles along its forward axis. The Aiming
 * coroutine runs until aimingToPLayer is cleared. When the facing is off, it slerps one step
 * toward the target each frame. Once the facing is close enough, it fires and then waits
 * timeWaitingToShoot before checking again.
 */
using System.Collections;
using UnityEngine;

public class CyborgShooterHelper : MonoBehaviour
{
    [HideInInspector]
    public float speed;
    public Transform targetDirection;
    public float timeWaitingToShoot;
    public float dotProduct;
    public GameObject laser;
    public GameObject ammo;
    private Vector3 tempVector;
    private Quaternion tempQuaternion;
    public bool aimingToPLayer = true;
    public bool paused;

    public float spawnDistance;
    public float fireSpeed;

    protected Uno.Munition projectilePrefab;

    public void StartAiming()
    {
        StartCoroutine(Aiming());
    }

    IEnumerator Aiming()
    {
        // Computed once from the first frame's delta time, so the turn fraction per frame stays
        // fixed for the whole loop.
        float singleStep = speed * Time.deltaTime;
        while (aimingToPLayer)
        {
            // The dot product of forward with the direction to the target is the cosine of the
            // angle between them. For example, a threshold of 0.95 fires only within about 18
            // degrees.
            if (Vector3.Dot(transform.forward, (targetDirection.position - transform.position).normalized) < dotProduct)
            {
                tempVector =
                    (targetDirection.position - transform.position)
                    .normalized;
                tempQuaternion = Quaternion.LookRotation(tempVector);
                transform.rotation =
                    Quaternion.Slerp(
                        transform.rotation,
                        tempQuaternion,
                        singleStep);
                // Waits one frame between rotation steps.
                yield return null;
            }
            else
            {
                Shoot();
                yield return new WaitForSeconds(timeWaitingToShoot);
            }
        }
    }

    void Shoot()
    {
        // While paused no projectile is created, but the coroutine still waits the full firing
        // interval.
        if (paused) { return; }
        Vector3 spawnPosition = transform.position + transform.forward * spawnDistance;
        GameObject laserInstance = Instantiate(ammo, spawnPosition, transform.rotation);
        // Expects a Munition component on the ammo prefab, and records this shooter as its
        // attacker.
        laserInstance.GetComponent<Uno.Munition>().attacker = gameObject;
        Rigidbody rb = laserInstance.GetComponent<Rigidbody>();
        // Velocity is set only when the projectile has a Rigidbody.
        if (rb != null)
        {
            rb.velocity = transform.forward * fireSpeed;
        }
    }
}
