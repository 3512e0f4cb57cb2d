/*
 * Polls the T key once per frame through Update.
 */
using UnityEngine;


namespace TargetShooting
{
    public class Cheats : MonoBehaviour
    {

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.T))
            {
            }
        }
    }
}
