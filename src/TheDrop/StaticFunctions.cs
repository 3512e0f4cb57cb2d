using UnityEngine;

/**
 * static funcs and vars
 */

namespace TheDrop
{
    /// <summary>
    /// Sound helpers that play a named event with an optional delay.
    /// </summary>
    public class StaticFunctions : MonoBehaviour
    {
        /// <summary>
        /// static function to trigger event sound: always when chance is 0, otherwise with that chance (0..1)
        /// </summary>
        /// <param name="eventString"></param>
        /// <param name="chance"></param>
        /// <param name="delay"></param>
        public static void EventCall(string eventString, float chance = 0f, float delay = 0f)
        {
            if (chance > 0)
            {
                float randomNum = Random.Range(0.0f, 1.0f);
                if (randomNum <= chance)
                {
                    Uno.AudioManager.Instance.PlaySound(eventString, 1.0f, null, delay);
                }
            }
            else
            {
                Uno.AudioManager.Instance.PlaySound(eventString, 1.0f, null, delay);                
            }
        }
        
        /// <summary>
        /// gives 50% chance to choose between two events
        /// </summary>
        /// <param name="eventStringA"></param>
        /// <param name="eventStringB"></param>
        /// <param name="chance"></param>
        /// <param name="delay"></param>
        public static void EventCall(string eventStringA, string eventStringB, float chance = 0f, float delay = 0f)
        {
            // Picks A when the roll is 0.5 or less, otherwise B, then applies the same chance
            // rule.
            if (Random.Range(0.0f, 1.0f) <= 0.5f)
            {
                EventCall(eventStringA, chance, delay);
            }
            else
            {
                EventCall(eventStringB, chance, delay);
            }
        }
    }
    
}
