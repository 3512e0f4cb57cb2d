/*
 * Drives one wandering character. It picks navigation points from the scene's NavController and
 * walks to them on a NavMeshAgent, with footstep audio and walk and idle animations. It can be
 * held, released, sent to a point to eat, or blown up. Start finds the NavController, the spawner
 * and the optional bomb-mode controller, and the later calls rely on them, so they need Start to
 * have run. The GameOver and TargetMissed signals both switch it to the celebrate animation.
 */
using System.Collections;
using DG.Tweening;
using TheDrop;
using UnityEngine;
using UnityEngine.AI;
using TiltFive;
using Uno;

namespace CopterCapture
{
public class PushPopController : MonoBehaviour
{
    #region Variables   
    [SerializeField] protected NavMeshAgent   m_Nav;
    /// <summary>
    /// Points put on the popup when this character explodes; 100 unless set in the inspector.
    /// </summary>
    [SerializeField] protected int m_Points = 100;

    [SerializeField] protected PointsText m_PointsText = null;
    [SerializeField] protected AudioSource m_AudioMain  = null;
    [SerializeField] protected AudioSource m_AudioSecondary  = null;
    [SerializeField] protected AudioClip m_FootstepsClip = null;
    [SerializeField] protected AudioClip m_ScreamClip = null;
    
    /// <summary>
    /// Seconds counted toward m_DelayTime. It is reset after each wander, and also by MoveToPoint,
    /// so a commanded move gets a full wait before the next wander.
    /// </summary>
    protected float   m_Timer        = 0f;
    protected float   m_DelayTime    = 0f;
    protected Vector3 m_Destination;
    protected Transform m_CurrentPoint; 
    protected bool m_Captured = false;
    protected bool m_Walking = false;
    /// <summary>
    /// Gates the wander timer; Update recomputes it every frame from the distance to m_Destination.
    /// </summary>
    protected bool m_MoveReady = true;
    protected bool m_Exploded = false;
    #endregion
    
    #region Methods    
    
    protected NavController m_NavController;
    protected PushPopSpawner m_Spawner;
    protected GameControllerVariantA m_VariantA;
    // Start is called before the first frame update
    void Start()
    {
        m_NavController = FindObjectOfType<NavController>();   
        m_Spawner = FindObjectOfType<PushPopSpawner>();
        m_VariantA = FindObjectOfType<GameControllerVariantA>();
        
        m_DelayTime = Random.Range(4f, 9f);
        // Heads out to a first point at once, which also sets m_CurrentPoint; MoveToPoint later
        // reads that point's height.
        Move();
            
        SignalManager.Instance.SubscribeToSignal("GameOver", EndGame);
        SignalManager.Instance.SubscribeToSignal("TargetMissed", Celebrate);
        // Particles stay off until Explodered plays them.
        GetComponentInChildren<ParticleSystem>().Stop();
    }

    private void OnDestroy()
    {
        // Without these, signals emitted after Destroy would still call into this object.
        SignalManager.Instance.UnsubscribeToSignal("GameOver", EndGame);
        SignalManager.Instance.UnsubscribeToSignal("TargetMissed", Celebrate);
    }

    private void Update()
    {
        if (m_MoveReady)
        {
            m_Timer += Time.deltaTime;
            // Wanders only once the wait has elapsed and the character is free: not held, not
            // exploded, and with its agent enabled.
            if (m_Timer >= m_DelayTime && !m_Captured && !m_Exploded && m_Nav.enabled)
            {
                Move();
                AudioManager.Instance.PlaySound3DOneShot("Derp", gameObject.transform);
                m_Timer = 0f;
            }
        }
        
        // Within 0.7 units of the destination the flag flips every frame, because true makes this
        // test fail and false makes it pass, so the timer advances on alternate frames. Farther
        // away the flag stays false and the timer holds.
        if (DistToDest(m_Destination) <= 0.7f && !m_MoveReady)
        {
            m_MoveReady = true;
        }
        else
        {
            m_MoveReady = false;
        }

        // 0.05 is the speed threshold for both the start and the stop check. m_Walking makes each
        // branch fire once per transition rather than every frame.
        if (m_Nav.velocity.magnitude > 0.05f && m_Walking == false && m_Exploded == false)
        {
            m_Walking = true;
            GetComponent<AnimController>().SetAnim("Walk");
            AudioManager.Instance.PlaySound("SE_ZombieFootsteps");
            m_AudioSecondary.clip = m_FootstepsClip;
            m_AudioSecondary.pitch = Random.Range(0.9f, 1.1f);
            m_AudioSecondary.Play();
        }

        //The exploded check keeps the footsteps from being heard after they blew up.
        if (m_Nav.velocity.magnitude <= 0.05f && m_Walking == true && m_Exploded == false)
        {
            m_Walking = false;
            AudioManager.Instance.PlaySound3DOneShot("Derp", gameObject.transform);
            GetComponent<AnimController>().SetAnim("Idle");
            m_AudioSecondary.pitch = 1;
            m_AudioSecondary.Stop();

            // If the agent stalls within 2 units of the goal, the destination is reset to the
            // current position so it holds there.
            if (Vector3.Distance(m_Destination, transform.position) < 2f)
            {
                m_Nav.SetDestination(gameObject.transform.position);
            }
        }
    }
    private void Move()
    {
        Transform point = m_NavController.GetNavPoint();
        m_NavController.RemoveOccupiedPoint(m_CurrentPoint);
        m_CurrentPoint = point;
        AudioManager.Instance.PlaySoundOneShot("PushPopVO_Zombie", 2f);
        // Scatters the goal within a 1.5 unit sphere around the point, flattened to the point's
        // height. For example, point (4,0,2) with offset (1,0.8,-0.5) gives (5,0,1.5).
        Vector3 dest = point.position + Random.insideUnitSphere * 1.5f;
        m_Destination = new Vector3(dest.x, point.position.y, dest.z);
        m_Nav.SetDestination(m_Destination);
        m_Nav.autoRepath = true;
        m_Nav.stoppingDistance = 0.5f;
        // Reseeds Unity's shared generator with a value drawn from it, so every later Random call
        // in the game follows from that seed.
        Random.InitState(Random.Range(200, 4000));
        // The next wander comes 8 to 20 seconds after this one.
        m_DelayTime = Random.Range(8f, 20f);
    }

    /// <summary>
    /// Releases the occupied point but keeps m_CurrentPoint, whose height is reused for the
    /// destination, so Start's first Move must have set it.
    /// </summary>
    public void MoveToPoint(Vector3 i_point)
    {
        m_NavController.RemoveOccupiedPoint(m_CurrentPoint);

        AudioManager.Instance.PlaySoundOneShot("PushPopVO_Zombie", 2f);
        // Uses a tighter 0.5 unit scatter than wandering does.
        Vector3 dest = i_point + Random.insideUnitSphere * 0.5f;
        m_Destination = new Vector3(dest.x, m_CurrentPoint.position.y, dest.z);
        m_Nav.SetDestination(m_Destination);
        m_Nav.autoRepath = true;
        m_Nav.stoppingDistance = 0.5f;
        Random.InitState(Random.Range(200, 4000));
        // Eating starts one second in, whether or not the character has arrived, and returns to
        // idle two seconds later.
        StartCoroutine(cEatBrains());
        m_Timer = 0f;
    }

    private IEnumerator cEatBrains()
    {
        yield return new WaitForSeconds(1f);
        GetComponent<AnimController>().SetAnim("Eating");
        yield return new WaitForSeconds(2f);
        GetComponent<AnimController>().SetAnim("Idle");
    }
    
    public float DistToDest(Vector3 point)
    {
        float dist = Vector3.Distance(transform.position, point);
        return dist;
    }
    
    /// <summary>
    /// Disabling the agent stops movement and blocks Update's wander check until cReleased
    /// re-enables it.
    /// </summary>
    public void Captured()
    {
        m_Nav.enabled = false;
        m_Captured = true;
    }
    
    public void Released()
    {
        StartCoroutine(cReleased());
    }

    private void Celebrate()
    {
        AudioManager.Instance.PlaySoundOneShot("PushPopVO_Zombie", 2f);
        GetComponent<AnimController>().SetAnim("Celebrate");
    }
    
    /// <summary>
    /// Waits 2.5 s, turns to 180 degrees local over 0.3 s, then after 1.2 s more re-enables the
    /// agent and wanders. m_Captured is cleared only after Move has set a destination.
    /// </summary>
    private IEnumerator cReleased()
    {
        yield return new WaitForSeconds(2.5f);
        transform.DOLocalRotate(new Vector3(0, 180, 0), 0.3f);
        GetComponent<AnimController>().SetAnim("Idle");
        yield return new WaitForSeconds(1.2f);
        m_Nav.enabled = true;
        Move();
        m_Captured = false;
    }

    /// <summary>
    /// Guarded by m_Exploded so repeated hits score once.
    /// </summary>
    public void Explodered(bool i_KilledByLaser, PlayerIndex playerNumber = PlayerIndex.One)
    {
        if (!m_Exploded)
        {
            m_Exploded = true;
            AudioManager.Instance.PlaySound3DOneShot("StrangeScream", gameObject.transform);
            AudioManager.Instance.PlaySoundOneShot("PushPopVO_Zombie", 2f);
            AudioManager.Instance.PlaySoundChannel("AU_Cheer", AudioManager.eChannel.AUDIENCE, AudioManager.ePriority.MEDIUM, minWaitTime: 20f);
            AudioManager.Instance.PlaySoundChannel("AU_Clap", AudioManager.eChannel.AUDIENCE, AudioManager.ePriority.MEDIUM, minWaitTime: 20f);

            // Laser kills and other kills pick different death animations.
            if ( i_KilledByLaser )
                GetComponent<AnimController>().SetAnim("LaserHit");
            else
                GetComponent<AnimController>().SetAnim("Fall");
            GetComponentInChildren<ParticleSystem>().Play();
            // Destruction waits three seconds so the death animation and particles can play, while
            // the collider goes off at once so nothing hits it meanwhile.
            Destroy(gameObject, 3f);
            gameObject.GetComponent<Collider>().enabled = false;
            m_NavController.RemoveOccupiedPoint(m_CurrentPoint);
            // The spawner starts its timed refill from here when the count drops to its minimum.
            m_Spawner.Remove(gameObject);
            // In the bomb mode the pop also leaves the end bonus.
            if (m_VariantA != null)
                m_VariantA.RemovePop(transform);

            // The popup is credited to the player who caused the explosion, player one by default.
            PointsText(m_Points, playerNumber);
        }
    }

    void EndGame()
    {
        m_MoveReady = false;
        GetComponent<AnimController>().SetAnim("Celebrate");
    }

    /// <summary>
    /// Spawns the popup unrotated at the character's position, at 0.3 font scale and tagged with
    /// the scoring player, then makes a 0.5 roll that may emit PointsGained.
    /// </summary>
    void PointsText(int points, PlayerIndex playerNumber = PlayerIndex.One)
    {
        PointsText point = Instantiate(m_PointsText, transform.position, Quaternion.Euler(0, 0, 0));
        point.FontSizeScale = .3f;
        point.Points = points;
        point.playerIndex = playerNumber;
        PointsEvent(0.5f);
    }
    /// <summary>
    /// triggers the points event when a random roll reaches the given chance
    /// </summary>
    void PointsEvent(float chance)
    {
        // With chance 0.5, a roll of 0.62 emits the signal and 0.31 does not, so a higher chance
        // makes the signal rarer.
        float check = Random.Range(0f, 1f);
        if (check >= chance)
        { 
            SignalManager.Instance.EmitSignal("PointsGained");
        }
    }
    #endregion
}
}
