using UnityEngine;

/// <summary>
/// Knocks coins out of the holder's pouch on hard collisions; the holder is found from this object
/// and the other party from what it hit.
/// </summary>
public class CoinPouch : MonoBehaviour
{
	public float m_EjectVelocityMin = 10.0f;
	public float m_EjectVelocityMax = 100.0f;
	public float m_EjectPercentage = 10.0f;

	public float m_ConeWidth = 45.0f;
	public float m_OffsetLength = 10.0f;
	public float m_MinForce = 50.0f;
	public float m_MaxForce = 75.0f;

	public GameObject m_CoinPrefab;

	public bool m_CoinPenalty = false;
	public AudioClip m_CoinPenaltySound;

	void OnCollisionEnter( Collision c )
	{
		PlayerController pcHit = PlayerController.Fetch( c.gameObject );
		// Without a pending penalty, only collisions with another player count.
		if ( m_CoinPenalty == false && pcHit == null ) return;

		PlayerController pcHolder = PlayerController.Fetch( gameObject );
		if ( pcHolder == null ) return;
		
		float relativeSpeed = c.relativeVelocity.magnitude;
		// Example: with min 10 and max 100, a hit at 55 gives lerp 0.5, so 10% ejection becomes 5%
		// of the coins.
		if ( relativeSpeed < m_EjectVelocityMin ) return;

		//If the holder vs hitting is slower
		bool isSlower = false;
		Rigidbody holderRigidBody;
		Rigidbody hitRigidBody;

		if ( pcHit != null && pcHit.m_SpawnedAvatarObject.TryGetComponent<Rigidbody>( out hitRigidBody ) &&
			 pcHolder.m_SpawnedAvatarObject.TryGetComponent<Rigidbody>( out holderRigidBody ) )
		{
			isSlower = hitRigidBody.velocity.sqrMagnitude < holderRigidBody.velocity.sqrMagnitude;
		}

		//Get lerp value based on velocitys
		float lerp = Mathf.InverseLerp( m_EjectVelocityMin, m_EjectVelocityMax, relativeSpeed );

		// Get the count
		float percentage = 0.01f * m_EjectPercentage * lerp;

		int count = 0;
		if ( m_CoinPenalty == true )
		{
			// A pending penalty takes a flat tenth of the coins, so 25 coins gives 2 after
			// truncation.
			count = (int)(pcHolder.m_Coins * 0.10f);
		}
		else
		{
			count = (int)Mathf.Floor( percentage * pcHolder.m_Coins ); 
		}
		
		//Make sure they've got money else disable
		if ( pcHolder.m_Coins > 0 )
		{
			// When the holder has coins, it loses at least one if the other player was slower; otherwise
			// a pending penalty keeps its count, and there is none without one.
			count = isSlower ? Mathf.Max( 1, count ) : m_CoinPenalty ? count : 0;
		}

		//Eject Coins
		for ( int i = 0; i < count; i++ )
		{
			// One coin is taken from the holder for each coin spawned, so the total stays the
			// same.
			pcHolder.m_Coins--;

			GameObject go = Object.Instantiate( m_CoinPrefab );

			float ch = 0.0f;
			float cw = UnityEngine.Random.Range( 0.0f, 360.0f );
			float force = UnityEngine.Random.Range( m_MinForce, m_MaxForce );

			// The pitch is zero, so coins spread only around the horizontal circle.
			Vector3 forward = Quaternion.Euler( new Vector3( ch, cw, 0.0f ) ) * Vector3.forward;

			Vector3 offset = forward * m_OffsetLength;

			Vector3 velocity = forward * force;
			

			go.transform.position = transform.position + forward * 5.0f;
			go.GetComponent<Rigidbody>().useGravity = true;
			go.GetComponent<Rigidbody>().AddForce( velocity, ForceMode.Impulse );
			go.GetComponent<Oscillate>().enabled = false;
			go.GetComponent<Rotator>().enabled = false;
			
		}

		GetComponent<AudioSource>().PlayOneShot( m_CoinPenaltySound );

		// A penalty is used up by the first collision that gets this far.
		m_CoinPenalty = false;
	}
}
