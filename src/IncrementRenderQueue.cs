/*
 * Start and Update are empty, so the component has no effect.
 */
using UnityEngine;

public class IncrementRenderQueue : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {

    }
}
