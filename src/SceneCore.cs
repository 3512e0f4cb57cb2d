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

    public static IEnumerator CheckGlobalStartup()
    {
        yield return null;
    }

    /// <summary>
    /// Runs after the global start-up check and resets the score multiplier to 1 on every scene
    /// load.
    /// </summary>
    public IEnumerator Initialize()
    {
        yield return CheckGlobalStartup();

		m_development = false;
        ScoreTarget.multiplier = 1;
    }

    private void InitializeCore()
    {
        m_development = false;
    }
}
