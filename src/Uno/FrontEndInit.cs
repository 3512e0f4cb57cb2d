/*
 * Runs the shared global startup check as this scene's start coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Uno
{
    public class FrontEndInit : MonoBehaviour
    {
        private IEnumerator Start()
        {
            yield return SceneCore.CheckGlobalStartup();
        }
    }
}
