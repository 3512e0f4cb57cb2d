/*
 * Runs a session of the target-shooting game through signals. Spawners and launchers are hidden on
 * Awake. Start loads the spawn pool from the manifest, subscribes the handlers and requests a
 * fade-in, whose completion shows the instructions. StartGame reveals the gameplay objects, starts
 * the timer, hands the manifest's waves and pool to each TargetGroupSpawner, and schedules every
 * floating target on a random spline. Penalty and timer warnings play commentary; GameOver
 * destroys the launchers and spawned objects, finishes the spawners and exits after the post-game
 * audio.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SplineKitPro;
using Uno;

namespace TargetShooting
{
	public class Flow : MonoBehaviour
	{
		[SerializeField] private Transform m_Spawners;

		[SerializeField] protected Transform m_LauncherPly1;
		[SerializeField] protected Transform m_LauncherPly2;

        [SerializeField] private Transform m_Splines;

        [SerializeField] private Transform m_Help;

        [SerializeField] private TTManifest m_Manifest;
		[SerializeField] private string m_AssetBundle;
        /// <summary>
        /// Parent for the floating targets, so GameOver removes them all by destroying this one
        /// object.
        /// </summary>
        private Transform m_SpawnedObjects;

        private Transform m_SpawnPool;

		private SpawnWave[] m_Waves;
		
        public GameObject instructions;

        private bool m_GameActive = true;
            
        private void Awake()
        {
            m_Spawners.gameObject.SetActive(false);
            m_LauncherPly1.gameObject.SetActive(false);
            m_LauncherPly2.gameObject.SetActive(false);
        }

		private void Start()
		{
			// Instantiated once and kept inactive; here it is only handed to spawners.
			m_SpawnPool = Instantiate(m_Manifest.spawnPool).transform;
			m_SpawnPool.gameObject.SetActive(false);
            SignalManager.Instance.SubscribeToSignal("StartGame", OnStartGame);
            SignalManager.Instance.SubscribeToSignal("Penalty", OnPenalty);
            SignalManager.Instance.SubscribeToSignal("FadeInComplete", InstructionsSignal);
            SignalManager.Instance.SubscribeToSignal("CounterWarning", OnTimerWarning);
            SignalManager.Instance.SubscribeToSignal("GameOver", OnGameOver);
            SignalManager.Instance.SubscribeToSignal("TimerUp", TimerIsUp);

            StartCoroutine(DelayedFade());
            // Created before the coroutine's 0.1 s wait ends; SpawnFloatingTarget parents new
            // targets under it.
            m_SpawnedObjects = new GameObject("Spawned Objects").transform;
        }

        private void OnDestroy()
        {
            SignalManager.Instance.UnsubscribeToSignal("StartGame", OnStartGame);
            SignalManager.Instance.UnsubscribeToSignal("Penalty", OnPenalty);
            SignalManager.Instance.UnsubscribeToSignal("FadeInComplete", InstructionsSignal);
            SignalManager.Instance.UnsubscribeToSignal("CounterWarning", OnTimerWarning);
            SignalManager.Instance.UnsubscribeToSignal("GameOver", OnGameOver);
            SignalManager.Instance.UnsubscribeToSignal("TimerUp", TimerIsUp);
        }

		/// <summary>
		/// ContextMenu lets the inspector run this without the StartGame signal.
		/// </summary>
		[ContextMenu("Start")]
		private void OnStartGame()
		{
            m_Spawners.gameObject.SetActive(true);
            m_LauncherPly1.gameObject.SetActive(true);
            m_LauncherPly2.gameObject.SetActive(true);
            m_Help.gameObject.SetActive(true);
            m_Splines.gameObject.SetActive(true);

            SignalManager.Instance.EmitSignal("StartTimer");

			foreach (TargetGroupSpawner spawner in m_Spawners.GetComponentsInChildren<TargetGroupSpawner>())
			{
				// Every spawner receives the same wave array and pool.
				spawner.waves = m_Manifest.waves;
				spawner.spawnPool = m_SpawnPool;
			}

			foreach (FloatingTarget floater in m_Manifest.floatingTargets)
			{
				foreach (float time in floater.SpawnTimes)
				{
					// One coroutine per spawn time, all started now, so each time counts from game
					// start: times 5 and 12 give targets at 5 s and 12 s.
					StartCoroutine(SpawnFloatingTarget(floater.Prefab, time));
				}
			}
		}

        [ContextMenu("InstructionsSignal")]
        public void InstructionsSignal()
        {
            // Show the instructions on the tower
            SignalManager.Instance.EmitSignal("InstructionsUp");
            // Play the TV commentary audio
            AudioManager.Instance.PlaySoundChannel("TumblyTowers_Instructions", AudioManager.eChannel.VO, AudioManager.ePriority.FORCE, 100);
            // Show the in-game instructions

            instructions.SetActive(true);
        }

        public void TimerIsUp()
        {
        }

        private IEnumerator DelayedFade()
        {
            yield return new WaitForSeconds(0.1f);
            SignalManager.Instance.EmitSignal("FadeIn");
        }

        private void DoneInstructions()
        {
            SignalManager.Instance.EmitSignal("kTimerAnim");
        }

        private void OnPenalty()
        {
            AudioManager.Instance.PlaySoundChannel("TumblyTowers_Commentary_RedBlocksShot", AudioManager.eChannel.VO, AudioManager.ePriority.HIGH, 0.5f);
            AudioManager.Instance.PlaySoundChannel("AU_Sigh", AudioManager.eChannel.AUDIENCE, AudioManager.ePriority.HIGH, 100);
        }

        private void OnStarEarned()
        {
            AudioManager.Instance.PlaySoundChannel("TumblyTowers_Commentary_TowersShot", AudioManager.eChannel.VO, AudioManager.ePriority.LOW, 100);
        }

        private void OnTimerWarning()
        {
            AudioManager.Instance.PlaySoundChannel("TumblyTowers_Commentary_GameCloseToEnding", AudioManager.eChannel.VO, AudioManager.ePriority.HIGH, 100);
        }

        private void OnGameOver()
        {
            // Cleared first so that scheduled floating targets can check whether the game is still
            // running.
            m_GameActive = false;
            Destroy(m_LauncherPly1.gameObject);
            Destroy(m_LauncherPly2.gameObject);
            Destroy(m_SpawnedObjects.gameObject);

            // Disable/clear all game logic scripts
            StopAllCoroutines();

            // Stop all target control scripts
            foreach (TargetGroupSpawner spawner in m_Spawners.GetComponentsInChildren<TargetGroupSpawner>())
            {
                spawner.Finish();
            }

            // Started after StopAllCoroutines, so the call above does not cancel it.
            StartCoroutine(cEndGame());
        }

        private IEnumerator cEndGame()
        {
            yield return new WaitForSeconds(2.5f);

            // Waits until the post-game audio finishes before the final pause and exit.
            yield return AudioManager.Instance.PlaySoundWaitCoroutine("PostGame");
            yield return new WaitForSeconds(1.0f);

            SignalManager.Instance.EmitSignal("ExitGame");
        }

		private IEnumerator SpawnFloatingTarget(SKSplineAnimator prefab, float delay)
		{
			yield return new WaitForSeconds(delay);

			if (!m_GameActive)
			{
				yield return null;
			}

			// A random child index from 0 to childCount-1; each child is expected to carry an
			// SKSpline.
			int splineIndex = Random.Range(0, m_Splines.childCount);
			SKSpline spline = m_Splines.GetChild(splineIndex).GetComponent<SKSpline>();
			SKSplineAnimator newBlock = Instantiate(prefab, m_SpawnedObjects);
			
			newBlock.SetSpline(spline);
			// Half of the targets start at the last control point and run backward.
			if (Random.Range(0, 2) == 0)
			{
				newBlock.transform.position = spline.GetControlPoint(spline.Count() - 1).transform.position;
				// Stopped for a frame, then restarted in reverse from the spline end.
				newBlock.Run = false;
				yield return null; // Frame delay to ensure proper movement
				newBlock.InReverse = true;
				// tVal 1 is the spline end, which matches the position set above.
				newBlock.tVal = 1.0f;
				newBlock.Run = true;
			}
			else
			{
				// Forward targets start at the first control point in the animator's default
				// direction.
				newBlock.transform.position = spline.GetControlPoint(0).transform.position;
			}
		}
	}
}
