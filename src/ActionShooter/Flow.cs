/*
 * Runs one round through named signals. Start spawns the SpawnControl, subscribes to signals and
 * emits FadeIn a moment later. FadeInComplete shows the instructions and the weapon, and StartGame
 * starts the level, timer and spawns. Update waits until spawning is done and no ScoreTarget
 * remains, then emits DoneTimer after a delay. GameOver plays a closing line and emits ExitGame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Uno;
using MixCast;

namespace ActionShooter
{
	public class Flow : MonoBehaviour
	{
		public enum eState {
			Inactive,
			Active,
			Results
		}

		[SerializeField] private SpawnControl m_spawnControlPrefab;
		[SerializeField] private string m_assetBundle;

		[SerializeField] private PointsText m_bonusTextPrefab;
		[SerializeField] private Transform m_weapon;

		[SerializeField] private float m_resultsDelay;
		[SerializeField] private float m_bonusDelay;

		[Tooltip("Bonus points received per point under par")]
		[SerializeField] protected int m_accuracyBonusScale;
		[SerializeField] protected int m_livesBonusScale;

        public GameObject instructions;

        private eState m_state;

		private SpawnControl m_spawnControl;
		
		/// <summary>
		/// Sent with AddTime on every penalty; the default of -5 takes five seconds off the timer.
		/// </summary>
		public float timeRemovedWhenHit = -5f;

		public CustomLorvavioScript.CyborgLevelReader cyborgLevelReader;

		void Awake()
		{
			// The weapon stays hidden until the instructions appear.
			if( m_weapon != null )
				m_weapon.gameObject.SetActive( false );
		}

		// Use this for initialization
		IEnumerator Start()
		{
			m_spawnControl = Instantiate( m_spawnControlPrefab );

			SignalManager.Instance.SubscribeToSignal( "FadeInComplete", InstructionsSignal );
			SignalManager.Instance.SubscribeToSignal( "StartGame", OnStartGame );
			SignalManager.Instance.SubscribeToSignal( "GameOver", OnGameOver );
			SignalManager.Instance.SubscribeToSignal( "Penalty", OnPenalty );
			yield return new WaitForSeconds(0.1f);
			SignalManager.Instance.EmitSignal("FadeIn");
		}

		void OnDestroy()
        {
			// The same delegates are removed, so the signal singleton keeps no handlers pointing
			// at this destroyed object.
			SignalManager.Instance.UnsubscribeToSignal( "FadeInComplete", InstructionsSignal );
			SignalManager.Instance.UnsubscribeToSignal( "StartGame", OnStartGame );
			SignalManager.Instance.UnsubscribeToSignal( "GameOver", OnGameOver );
			SignalManager.Instance.UnsubscribeToSignal( "Penalty", OnPenalty );
		}

		//Show instructions when the scene has faded in
		public void InstructionsSignal()
        {
			SignalManager.Instance.EmitSignal("InstructionsUp");
			instructions.SetActive(true);
			if( m_weapon != null )
				m_weapon.gameObject.SetActive( true );
			AudioManager.Instance.PlaySoundChannel( "Instructions", AudioManager.eChannel.VO, AudioManager.ePriority.FORCE, 100.0f );
		}

		//Start the game
		[ContextMenu("OnStartGame")]
		private void OnStartGame()
        {
			SignalManager.Instance.EmitSignal("StartTimer");
			// Clearing the static flag lets the dodge hint show again this round.
			DodgeText.hasDodged = false;
			m_state = eState.Active;
			cyborgLevelReader.StartLevel();
			m_spawnControl.Begin();
			StartCoroutine(PlaySound());
		}

		private IEnumerator PlaySound()
		{
			yield return new WaitForSeconds(15f);	
			AudioManager.Instance.PlaySound("ZyBorgIntruders_Commentary_General");
		}

		private void OnPenalty()
        {
			AudioManager.Instance.PlaySoundChannel( "ZyBorgIntruders_Commentary_Penalty", AudioManager.eChannel.VO, AudioManager.ePriority.HIGH, 100.0f );
			AudioManager.Instance.PlaySoundChannel( "AU_Sigh", AudioManager.eChannel.AUDIENCE, AudioManager.ePriority.HIGH, 100.0f );
			SignalManager.Instance.EmitSignal<float>("AddTime", timeRemovedWhenHit);
        }
	
		private void Update()
		{
			// cShowResults sets the Results state before its first yield, and StartCoroutine runs
			// that part at once, so the check fails on the next frame and the coroutine starts
			// only once.
			if( m_state == eState.Active && m_spawnControl.spawnsFinished && ScoreTarget.targetCount == 0 )
				StartCoroutine( cShowResults() );
		}

		private IEnumerator cShowResults()
		{
			m_state = eState.Results;
			yield return new WaitForSeconds( m_resultsDelay );
			// Every wave is done and cleared: the timer runs out now (TimerUp, GameOver).
			SignalManager.Instance.EmitSignal( "DoneTimer" );
		}

		private IEnumerator cExitGame()
		{
			yield return new WaitForSeconds( 0.5f );
			AudioManager.Instance.PlaySoundChannel( "PostGame", AudioManager.eChannel.VO, AudioManager.ePriority.HIGH, 100.0f );
			yield return new WaitForSeconds( 1.0f );
			SignalManager.Instance.EmitSignal( "ExitGame" );
		}

		/// <summary>
		/// The exit runs about 1.5 seconds after GameOver: 0.5 s, then the post-game line, then 1 s
		/// more.
		/// </summary>
		private void OnGameOver()
        {
			StartCoroutine( cExitGame() );
		}
	}
}
