/*
 * Component whose only member is an empty Start, so it adds no behaviour.
 */
using UnityEngine;
using Uno;

namespace TheDrop
{
    public class LaunchedPop : MonoBehaviour
    {
        private void Start()
        {
        }
    }
}
