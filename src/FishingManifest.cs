/*
 * Asset holding one fishing round's settings. SetupFishing loads the starting timer into Counter
 * and passes the tuber cap and the time value per tuber to TubeManager, so both singletons must
 * exist when it runs.
 */
using UnityEngine;
using Uno;

[CreateAssetMenu(fileName = "Fishing Manifest", menuName = "Fishing Game Manifest", order = 1)]
public class FishingManifest : ScriptableObject
{
    public string ManfestCodeName;
    public float InitialTimer = 30;
    public int MaxTubers = 1;
    public float TuberTimeValue = 15;

    public void SetupFishing()
    {
        Counter.Instance.counter = InitialTimer;
        TubeManager.Instance.PrepareToSpawn(MaxTubers, TuberTimeValue);
    }
}
