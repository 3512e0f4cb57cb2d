/*
 * Gives a pickup a random hat colour. On Start it picks one of three materials for m_HatRenderer
 * and stores the chosen index in the public m_Color, where 0 is blue, 1 green and 2 yellow.
 */
namespace CopterCapture
{
    using System;
    using DG.Tweening;
    using Uno;
    using UnityEngine;
    public class HatController : MonoBehaviour
    {
        //Materials for the hats
        [SerializeField] protected Material m_MatBlue;
        [SerializeField] protected Material m_MatGreen;
        [SerializeField] protected Material m_MatYellow;
        
        [SerializeField] protected Renderer m_HatRenderer;
        
        protected PushPopController m_Pop;

        public int m_Color;

        void Start()
        {
            m_Pop = GetComponent<PushPopController>();
            PickColor();
        }

        void Update()
        {

        }

        public void PickColor()
        {
            // The integer Range excludes 3, so rdm is 0, 1 or 2 with equal odds, and every case
            // below is reachable.
            int rdm = UnityEngine.Random.Range(0, 3);

            m_Color = rdm;

            switch (rdm)
            {
                case 0://Blue
                    m_HatRenderer.material = m_MatBlue;
                    break;
                case 1://Green
                    m_HatRenderer.material = m_MatGreen;
                    break;
                case 2://Yellow
                    m_HatRenderer.material = m_MatYellow;
                    break;
            }
        }

    }
}
