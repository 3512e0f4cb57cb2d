/*
 * Each entry by a "Player"-tagged collider adds one to the shared Trophy_Tracker.TrophyCount and
 * to this object's own BullseyeCount.
 */
using Uno.TheDrop;
using UnityEngine;

//Tracks amount of ball enter bullseye
public class TheDrop_Trophies : MonoBehaviour
{
    [SerializeField]
    int BullseyeCount;

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            Trophy_Tracker.TrophyCount = Trophy_Tracker.TrophyCount + 1;
            BullseyeCount++;
        }
    }
}
