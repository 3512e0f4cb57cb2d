/*
 * Every frame, even in the editor, pushes ambientLightColor into the scene's ambient light.
 */
using UnityEngine;

namespace WellFired
{
    [ExecuteInEditMode]
    public class AmbientLightAdjuster : MonoBehaviour
    {
        public Color ambientLightColor = Color.red;

        void Update()
        {
            RenderSettings.ambientLight = ambientLightColor;
        }
    }
}
