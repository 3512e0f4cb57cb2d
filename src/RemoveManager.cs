/*
 * A component with empty Awake and OnDestroy methods, so it adds no behaviour.
 */
using UnityEngine;

public class RemoveManager : MonoBehaviour
{
    private void Awake()
    {
    }

    private void OnDestroy()
    {
    }
}
