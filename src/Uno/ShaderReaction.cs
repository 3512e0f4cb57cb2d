/*
 * Flashes a material colour and/or float property to set values for m_flashTime seconds on damage,
 * then restores the values read in Awake. Awake turns the property names into IDs and switches
 * each reaction on only if its name is non-empty. React starts one coroutine for each reaction
 * that is on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace Uno
{
    public class ShaderReaction : DamageReaction
    {
        [SerializeField] private string m_colorProperty;
        [SerializeField] private Color m_reactColor;

        [SerializeField] private string m_floatProperty;
        [SerializeField] private float m_reactFloat;

        [SerializeField] private float m_flashTime;
        private Color m_baseColor;
        private float m_baseFloat;

        private Renderer m_renderer;
        private int m_colorPropertyID;
        private int m_floatPropertyID;

        private bool m_doColorReaction;
        private bool m_doFloatReaction;


        private void Awake()
        {
            m_renderer = GetComponent<Renderer>();
            m_colorPropertyID = Shader.PropertyToID(m_colorProperty);
            m_floatPropertyID = Shader.PropertyToID(m_floatProperty);

            // An empty property name switches that reaction off, so its base value is never read
            // from the material.
            m_doColorReaction = m_colorProperty != "";
            m_doFloatReaction = m_floatProperty != "";

            if (m_doColorReaction)
            {
                // Renderer.material gives this renderer its own material instance, so the flash
                // touches only this object. The base values are captured once here and written
                // back after every flash.
                m_baseColor = m_renderer.material.GetColor(m_colorPropertyID);
            }
            if (m_doFloatReaction)
            {
                m_baseFloat = m_renderer.material.GetFloat(m_floatPropertyID);
            }
        }


        public override void React(GameObject caller)
        {
            if (m_doColorReaction)
            {
                // Repeated hits start overlapping coroutines. The first to finish restores the
                // base value, so a second hit 0.1 s into a 0.3 s flash sees its flash end 0.2 s
                // after it arrives.
                StartCoroutine(cColorFlashSequence());
            }
            if (m_doFloatReaction)
            {
                StartCoroutine(cFloatFlashSequence());
            }
        }


        private IEnumerator cColorFlashSequence()
        {
            m_renderer.material.SetColor(m_colorPropertyID, m_reactColor);
            yield return new WaitForSeconds(m_flashTime);

            m_renderer.material.SetColor(m_colorPropertyID, m_baseColor);
        }

        private IEnumerator cFloatFlashSequence()
        {
            m_renderer.material.SetFloat(m_floatPropertyID, m_reactFloat);
            yield return new WaitForSeconds(m_flashTime);

            m_renderer.material.SetFloat(m_floatPropertyID, m_baseFloat);
        }
    }
}
