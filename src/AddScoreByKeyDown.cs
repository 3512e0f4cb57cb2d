using UnityEngine;

/// <summary>
/// Test helper: each press of key emits AddToScore with scoreChange, which may be negative.
/// </summary>
public class AddScoreByKeyDown : MonoBehaviour
{
    public KeyCode key;
    public int scoreChange;

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(key))
        {
            Uno.SignalManager.Instance.EmitSignal<int>("AddToScore", scoreChange);
        }
    }
}
