using UnityEngine;
using Uno;
using System.Collections;
using TiltFive;

public class SceneCore : MonoBehaviour
{
    [SerializeField] private string m_gameName;

    private bool m_development;
    // Use this for initialization
    private void Awake ()
    {
        StartCoroutine(Initialize());
        SignalManager.Instance.SubscribeToSignal("InitializeCore", InitializeCore);
    }

    private void OnDestroy()
    {
        SignalManager.Instance.UnsubscribeToSignal("InitializeCore", InitializeCore);
    }

    /// <summary>
    /// The first scene to start sets up the globals: the Globals prefab (the ServiceLocator and the
    /// managers) is instantiated and kept across scenes, each manager that has not announced itself
    /// is initialized and announced, and GlobalsInitialized is sent.
    /// </summary>
    public static IEnumerator CheckGlobalStartup()
    {
        if (ServiceLocator.Inst == null)
        {
            GameObject globals = Instantiate(Resources.Load<GameObject>("Globals"));
            // One frame lets the managers start; some announce themselves there.
            yield return null;
            foreach (ManagerBase manager in globals.GetComponentsInChildren<ManagerBase>())
            {
                if (ServiceLocator.Inst.GetManager(manager.GetType()) == null)
                {
                    yield return manager.StartCoroutine(manager.Initialize());
                    SignalManager.Instance.EmitSignal<ManagerBase>("ManagerInitialized", manager);
                }
            }
            SignalManager.Instance.EmitSignal("GlobalsInitialized");
        }
        yield return null;
    }

    /// <summary>
    /// Runs after the global start-up check, resets the score multiplier to 1 on every scene
    /// load and tells the game to initialize.
    /// </summary>
    public IEnumerator Initialize()
    {
        yield return CheckGlobalStartup();

		m_development = false;
        ScoreTarget.multiplier = 1;
        SignalManager.Instance.EmitSignal("InitializeGame");
    }

    private void InitializeCore()
    {
        m_development = false;
    }
}
