/*
 * Turns this target into a bomb catcher. While a body stays in its trigger, it is pulled toward
 * the target's center. A bomb flagged TriggersTarget that comes within 2 units starts cTriggered,
 * which locks the controller's flip, seats and destroys the bomb, and then fires the nozzles.
 * NozzleFire sphere-casts from each nozzle and passes every hit to its AddTime, Tile, BonusPoints,
 * PushPopController or BombTarget, so nearby targets fire in turn through ChainNozzleFire.
 * Triggered, chained and disarmed targets all finish by clearing their parent tile through the
 * TileController found in Start. A separate loop turns the target 90 degrees every two seconds
 * until a hit stops it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TheDrop;
using CopterCapture;
using Uno;
using DG.Tweening;

namespace CopterCapture
{
    public class BombTarget : MonoBehaviour
    {
        [SerializeField]
        protected GameObject[] m_Nozzles;
        [SerializeField]
        protected float m_ExplosionForce = 10;
        [SerializeField]
        protected float m_ExplosionUpForce = 200;
        [SerializeField]
        protected float m_BombPullForce = 2;
        [SerializeField]
        protected Transform m_AttachPoint;

        protected Coroutine TurnRoutine;
        /// <summary>
        /// Handle of the endless cAutoRotate loop. It is stopped on a hit so the target keeps its
        /// current facing, but a cTurn already running still finishes.
        /// </summary>
        protected Coroutine TurnTimerRoutine;
        /// <summary>
        /// Set when a triggered sequence starts or the target is disarmed, so OnTriggerStay starts
        /// at most one sequence.
        /// </summary>
        protected bool m_Exploded = false;
        protected GameControllerBase m_Controller;
        protected TileController m_TileController;
        /// <summary>
        /// Neighbours read this through IsNozzleFired before chaining into this target.
        /// </summary>
        protected bool m_NozzleFired = false;

        [SerializeField]
        protected AudioClip m_ShellCloseClip;
        [SerializeField]
        protected AudioClip m_ExplosionClip;
        [SerializeField]
        protected AudioClip m_NozzleFireClip;


        public bool IsNozzleFired { get { return m_NozzleFired; } }

        void Start()
        {
            // cTriggered and ClearTile use these later, so Start must have run before the target
            // is hit.
            m_Controller = FindObjectOfType<GameControllerBase>();
            m_TileController = FindObjectOfType<TileController>();
        }

        void OnTriggerEnter(Collider col)
        {
        }

        void OnTriggerStay(Collider col)
        {
            // Pull the bomb into the Target
            Vector3 vel = this.gameObject.transform.position - col.transform.position;

            

            if (col.gameObject.GetComponent<Rigidbody>() != null)
            {
              // ForceMode.Acceleration ignores mass, so heavy and light bodies are pulled equally.
              col.gameObject.GetComponent<Rigidbody>().AddForce(vel.normalized * m_BombPullForce , ForceMode.Acceleration);

            }


            // All four tests must pass. For example, a bomb 2.5 units away is still pulled but
            // does not trigger until it is closer than 2.
            if (col.transform.gameObject.GetComponent<Bomb>() != null && Vector3.Distance(col.transform.position, transform.position) < 2 && !m_Exploded && col.transform.gameObject.GetComponent<Bomb>().TriggersTarget)
            {
                // Set before the coroutine starts so that the next OnTriggerStay, even from a
                // second bomb, fails the !m_Exploded test.
                m_Exploded = true;
                var bomb = col.gameObject.GetComponent<Bomb>();
                StartCoroutine(cTriggered(bomb));

                //freeze auto rotate when hit
                if (TurnTimerRoutine != null)
                {
                    StopCoroutine(TurnTimerRoutine);
                }
            }
        }

        /// <summary>
        /// Runs the same sequence as a hit, but without the distance, TriggersTarget or m_Exploded
        /// checks, so each call starts its own cTriggered run.
        /// </summary>
        public void ExplodeTarget(GameObject i_Bomb)
        {
            m_Exploded = true;
            var bomb = i_Bomb.GetComponent<Bomb>();
            StartCoroutine(cTriggered(bomb));

            //freeze auto rotate when hit
            if (TurnTimerRoutine != null)
            {
                StopCoroutine(TurnTimerRoutine);
            }
        }

        /// <summary>
        /// Each nozzle casts a sphere of radius 1 along its backward axis for up to 20 units. Every
        /// hit is tested against each component in turn, so one object can be handled in several
        /// ways.
        /// </summary>
        void NozzleFire(int i_ExplosionID, TiltFive.PlayerIndex i_Player)
        {
            m_NozzleFired = true;

            foreach (GameObject nozzle in m_Nozzles)
            {

                foreach (RaycastHit i in Physics.SphereCastAll(new Ray(nozzle.transform.position, -nozzle.transform.forward), 1, 20.0f))
                {
                            if (i.transform.gameObject.GetComponent<AddTime>() != null)
                            {
                                i.transform.gameObject.GetComponent<AddTime>().Exploded();
                            }
                            if(i.transform.gameObject.GetComponent<Tile>()!= null)
                            {
                                i.transform.gameObject.GetComponent<Tile>().ShakeTile();
                            }
                            if(i.transform.gameObject.GetComponent<BonusPoints>()!=null)
                            {
                                i.transform.gameObject.GetComponent<BonusPoints>().Exploded(i_Player);
                            }
                    
                    if (i.transform.gameObject.GetComponent<PushPopController>() != null)
                    {
                        // A pop missing its Rigidbody or NavMeshAgent is skipped entirely,
                        // including the chain-reaction test below.
                        Rigidbody rb = i.transform.gameObject.GetComponent<Rigidbody>();
                        if (!rb)
                            continue;
                        UnityEngine.AI.NavMeshAgent agent = i.transform.gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>();
                        if (!agent)
                            continue;
                        // The agent is disabled and kinematics turned off so that physics, not
                        // navigation, moves the pop.
                        agent.enabled = false;
                        rb.isKinematic = false;

                        //random explosion effect
                        Vector3 explosionPos = new Vector3(i.transform.position.x + Random.Range(-1.2f, 1.2f), i.transform.position.y, i.transform.position.z + Random.Range(-1.2f, 1.2f));
                        rb.AddExplosionForce(150.0f, explosionPos, 3.0f, m_ExplosionUpForce);
                        rb.AddForce(new Vector3(0f, 0f, -1f), ForceMode.Impulse);
                        rb.transform.GetComponent<PushPopController>().Explodered(false, i_Player);
                        // Recorded under the drop's ID, so pops knocked out by one drop and its
                        // chain are grouped together.
                        BombExplosionTracker.s_Instance.AddExplosion(i_ExplosionID);
                        rb.transform.GetComponent<AnimController>().SetAnim("Fall");
                    }

                    //chain reaction
                    if (i.transform.gameObject.GetComponent<BombTarget>() != null && !i.transform.gameObject.GetComponent<BombTarget>().IsNozzleFired)
                        i.transform.gameObject.GetComponent<BombTarget>().ChainNozzleFire(i_ExplosionID, i_Player);
                }
            }
        }

        public void ChainNozzleFire(int i_ExplosionID, TiltFive.PlayerIndex i_Player)
        {
            StartCoroutine(cDelayedBomb(i_ExplosionID, i_Player));
        }

        /// <summary>
        /// Plays the fire animation, fires after 0.1 s, then clears the tile 1.5 s later. A chain
        /// therefore spreads one target every 0.1 s.
        /// </summary>
        IEnumerator cDelayedBomb(int i_ExplosionID, TiltFive.PlayerIndex i_Player)
        {
            GetComponent<Animator>().Play("BombTargetFire");

            yield return new WaitForSeconds(0.1f);

            NozzleFire(i_ExplosionID, i_Player);

            yield return new WaitForSeconds(1.5f);

            m_TileController.ClearTile(transform.parent.gameObject);
        }

        /// <summary>
        /// From the hit: the bomb is seated by 0.2 s, the shell closes, the bomb is destroyed at
        /// 0.4 s, the explosion sounds at 0.7 s, the nozzles fire at 1.2 s, and the flip unlocks
        /// and the tile clears at 2.2 s.
        /// </summary>
        IEnumerator cTriggered(Bomb bomb)
        {
            //lockout flip until finished
            m_Controller.m_FlipInProgress = true;
            bomb.m_BombState = Bomb.eState.InTarget;
            // Made kinematic so physics does not fight the DOMove tween toward the attach point.
            bomb.GetComponent<Rigidbody>().isKinematic = true;

            bomb.transform.DOMove(m_AttachPoint.position, 0.2f);
            StaticFunctions.EventCall("G_TargetHit", 1);


            yield return new WaitForSeconds(0.2f);

            //Play shell close animation and sound
            GetComponent<Animator>().Play("BombTargetCloseAndFire");
            Uno.AudioManager.Instance.PlaySound("SE_TargetShellClose");

            //Destroy contained bomb
            yield return new WaitForSeconds(0.2f);
            // Unity's overloaded null test also catches a bomb already destroyed during the waits.
            if (bomb != null)
                Destroy(bomb.gameObject);

            //Play bomb explosion sound
            yield return new WaitForSeconds(0.3f);
            Uno.AudioManager.Instance.PlaySound("SE_TargetExplosion");

            //wait until cooldown is over
            yield return new WaitForSeconds(0.5f);
            // bomb here is the destroyed component, so m_ExplosionID and the dropping player are
            // read from the object after Destroy.
            NozzleFire(bomb.m_ExplosionID, bomb.playerNumber);
            Uno.AudioManager.Instance.PlaySound("SE_TargetNozzleFire");

            //trigger end trigger cooldown
            yield return new WaitForSeconds(1);
            m_Controller.m_FlipInProgress = false;
            //clear the tile for someone else to use
            m_TileController.ClearTile(transform.parent.gameObject);
        }

        /// <summary>
        /// Blocks further triggering and clears the tile at once, without firing any nozzles.
        /// </summary>
        public void DisarmTarget()
        {
            m_Exploded = true;
            m_TileController.ClearTile(transform.parent.gameObject);
        }

        public void BeginAutoRotate()
        {
            TurnTimerRoutine = StartCoroutine(cAutoRotate());
        }

        /// <summary>
        /// Turns last 0.5 s, so successive turns started every 2 s do not overlap.
        /// </summary>
        IEnumerator cAutoRotate()
        {
            while (true)
            {
                yield return new WaitForSeconds(2.0f);

                TurnRoutine = StartCoroutine(cTurn());
            }
        }

        /// <summary>
        /// rtime rises from 0 to 1 over turnTime. Because each frame slerps from the current
        /// rotation, the turn closes in faster toward the end, and the final assignment lands
        /// exactly on the target.
        /// </summary>
        IEnumerator cTurn()
        {
            Quaternion targetRotation = transform.rotation;

            float rtime = 0.0f;
            float time = 0.0f;
            float turnTime = 0.5f;

            // Adds 90 degrees of yaw to the current heading.
            targetRotation = Quaternion.Euler(transform.rotation.x, transform.rotation.eulerAngles.y + 90f, transform.rotation.z);

            bool turning = true;
            while (turning)
            {
                rtime = time / turnTime;
                if (rtime > 1)
                {
                    turning = false;
                    rtime = 1;
                }

                transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, rtime);
                yield return null;
                time += Time.deltaTime;
            }
            transform.rotation = targetRotation;
        }
    }
}
