using Uno;
using UnityEngine;

public class Arkanoid_Paddle : MonoBehaviour
{
    [SerializeField] AudioClip[] HitSounds;
    [SerializeField] ParticleSystem HitEffect;
    [SerializeField] GameObject PaddleParent;
    [SerializeField] AudioManager.ePriority SoundPriority;
    [SerializeField] string SoundGroup;
    [SerializeField] float Importance = 100.0f;
    [SerializeField] float WaitTimeVO;

    public float thrust = 10.0f;

    [SerializeField] float bounceAngle = 90.0f;

    void OnCollisionEnter(Collision col)
    {
        // Only collisions with a Ball trigger effects. Everything else is ignored.
        if(col.gameObject.GetComponent<Ball>() != null)
        {
            HitEffect.Play();
            // Voice playback goes through the shared manager, with priority, importance and wait
            // time.
            AudioManager.Instance.PlaySoundChannel(SoundGroup, AudioManager.eChannel.VO, SoundPriority, Importance, WaitTimeVO);
            // Range's upper bound is exclusive for ints, so any clip can play. The array needs at
            // least one.
            base.gameObject.GetComponent<AudioSource>().PlayOneShot(HitSounds[Random.Range(0,HitSounds.Length)]);
            
            // Apply a force to the object colliding with it
            Rigidbody rb = col.gameObject.GetComponent<Rigidbody>();

            // Cache the velocity
            Vector3 velocityCache = rb.velocity;

            // Get the direction to send the ball, in the opposite direction it is going, onto the ball when contact is made
            Vector3 ballDirection = col.impulse.normalized;

            // Direction between the paddle and the ball, for knowing which direction it was traveling
            Vector3 ballToPaddle = col.gameObject.transform.position - PaddleParent.transform.position;

            // Now the direction the ball will travel is basically like a bounce effect, so take the ball direction and mirror it off this
            // directional vector.
            Debug.DrawLine(PaddleParent.transform.position, PaddleParent.transform.position + (ballToPaddle * 10), Color.white, 10.0f);
            
            // Stop vertical movement on the ball
            if(velocityCache.y != 0.0f)
            {
                // The ball is kept on the horizontal plane by zeroing vertical velocity, written
                // only when nonzero.
                velocityCache.y = 0.0f;
                rb.velocity = velocityCache;
            }

            // Convert from euler to Quaternion
            Quaternion quatBallDirection = Quaternion.Euler( col.impulse.normalized );

            // From Euler to Quaternion
            Quaternion ballDirection2 = Quaternion.LookRotation(ballToPaddle.normalized);

            // Now create the new directional change
            Vector3 ballDirection3 = ballDirection2 * (new Vector3(0.0f, 0.0f, velocityCache.magnitude ));
            rb.velocity = ballDirection3;
        }
    }
}
