using DG.Tweening;
using UnityEngine;

namespace Uno
{
    public class GolfDotController : MonoBehaviour
    {
        /// <summary>
        /// Caching the material so we don't have to keep grabbing it throughout the game
        /// </summary>
        private Material m_material;
        /// <summary>
        /// The last color set, used by GoAwayWithStyle to fade out
        /// </summary>
        private Color m_lastColor;

        private void Awake()
        {
            Renderer dotRenderer = GetComponent<Renderer>();
            // Renderer.material makes a per-object copy, so colour and fade changes here affect
            // only this dot.
            m_material = dotRenderer.material;
        }
        /// <summary>
        /// Sets up and activates the visualizer
        /// </summary>
        /// <param name="_percent">Point values</param>
        /// <param name="_worldPos">World position of the point</param>
        /// <param name="_scale">The scale to be set to</param>
        /// <param name="_color">The color of the dot</param>
        public void Setup(float _percent, Vector3 _worldPos, float _scale, Color _color)
        {
            gameObject.SetActive(true);
            m_lastColor = _color;
            m_material.SetColor("_Color", _color);
            transform.position = _worldPos;
            transform.localScale = new Vector3(_scale, _scale, _scale);
        }

        /// <summary>
        /// Fades the dot out with a scale punch, then deactivates it
        /// </summary>
        /// <param name="_duration"></param>
        public void GoAwayWithStyle(float _duration)
        {
            // Inactive dots are skipped so they are not reactivated visually or punched while
            // hidden.
            if (gameObject.activeInHierarchy)
            {
                // Fades from the colour given to Setup, keeping its RGB and only dropping alpha to
                // zero.
                Color newColor = m_lastColor;
                newColor.a = 0.0f;
                m_material.DOColor(newColor, _duration).OnComplete(() =>
                {
                    gameObject.SetActive(false);
                });

                // Punch runs for the same duration as the fade so both end together.
                transform.DOPunchScale(Vector3.one, _duration, 1, 1.0f);
            }
        }
    }
}
