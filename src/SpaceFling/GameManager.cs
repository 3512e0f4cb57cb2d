/*
 * Tracks whether a round is running and ends it. Once signals are hooked up, "StartGame" marks the
 * game running and launches from the starting slingshot. "GameOver" clears the flag and, five
 * seconds later, passes the ring count to the trophy tracker and emits "ExitGame". Other scripts
 * reach it through the static s_Instance, for example to read _IsGameRunning or to increment
 * RingsPickedUp.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TiltFive;
using Uno;

namespace SpaceFling
{
  public class GameManager : MonoBehaviour
  {
    /// <summary>
    /// Set by the first GameManager to wake; a later one destroys its own GameObject.
    /// </summary>
    public static GameManager s_Instance;
    /// <summary>
    /// The count is kept in m_RingsPicked and handed to the trophy tracker at once, so the trophy
    /// judged on GameOver sees it.
    /// </summary>
    public int RingsPickedUp { 
      get 
      {
        return m_RingsPicked;
      }

      set
      {
        m_RingsPicked = value;
        m_TrophyTracker.RingTracker = value;
      }
    }

    protected int m_RingsPicked = 0;
    // Is the game currently running?    
    [HideInInspector]
    public bool _IsGameRunning = false;

    [SerializeField]
    private PopController m_PopController;

    [SerializeField]
    private Slingshot m_StartSling;

    private PutARingOnItTrophy m_TrophyTracker;

    private void Awake()
    {
      if (s_Instance == null)
        s_Instance = this;
      else if (s_Instance != this)
        Destroy(gameObject);

      // Signal subscription is deferred by one frame through cSafeStart instead of happening here.
      StartCoroutine(cSafeStart());
    }

    void Start()
    {
      // RingsPickedUp writes through this tracker, so this lookup must have run before the count
      // is set.
      m_TrophyTracker = FindObjectOfType<PutARingOnItTrophy>();
    }

    void Update()
    {

    }

    IEnumerator cSafeStart()
    {
      yield return null;
      Startup();
    }

    void Startup()
    {
      SignalManager.Instance.SubscribeToSignal("StartGame", StartFlow);
      SignalManager.Instance.SubscribeToSignal("InstructionsUp", InstructionsUp);
      SignalManager.Instance.SubscribeToSignal("StarEarned", StarEarned);
      SignalManager.Instance.SubscribeToSignal("GameOver", EndGame);
    }

    void OnDestroy()
    {
      SignalManager.Instance.UnsubscribeToSignal("StartGame", StartFlow);
      SignalManager.Instance.UnsubscribeToSignal("GameOver", EndGame);
      SignalManager.Instance.UnsubscribeToSignal("InstructionsUp", InstructionsUp);
      SignalManager.Instance.UnsubscribeToSignal("StarEarned", StarEarned);
    }

    void StartFlow()
    {
      _IsGameRunning = true;
      m_StartSling.LaunchObject(0.5f);
    }

    void InstructionsUp()
    {

    }

    void StarEarned()
    {

    }

    void EndGame()
    {
      StartCoroutine(cEndGame());
      // The running flag drops at once, while the exit waits inside the coroutine.
      _IsGameRunning = false;
    }

    IEnumerator cEndGame()
    {
      // The two waits add up to five seconds before the count is passed on and "ExitGame" is sent.
      yield return new WaitForSeconds(2);
      yield return new WaitForSeconds(3);
      m_TrophyTracker.RingTracker = m_RingsPicked;
      SignalManager.Instance.EmitSignal("ExitGame");
    }
  }
}
