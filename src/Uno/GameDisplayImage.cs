/*
 * A GameDisplay that, each time it is shown, puts the texture chosen by eImage on the material of
 * its first child MeshRenderer.
 */
using System;
using UnityEngine;

namespace Uno
{
	/// <summary>
	/// @class GameDisplayImage
	/// </summary>
	public class GameDisplayImage : GameDisplay
	{
        [Serializable]
        public enum eImage
        {
            TRIGGER,
            BUTTON_A,
            BUTTON_B,
            BUTTON_X,
            BUTTON_Y,
            BUTTON_1,
            BUTTON_2
        }

        [SerializeField]
        private Texture[] m_textures;

        [SerializeField]
        private eImage m_image;

        public eImage image { get { return m_image; } set { m_image = value; } }

        private MeshRenderer m_meshRenderer;

        public override void OnShow(object parameter = null)
        {
            base.OnShow(parameter);
            Initialize();
        }

        protected override void Awake()
        {
            base.Awake();
        }

        public override void Initialize()
        {
            base.Initialize();

            m_meshRenderer = GetComponentInChildren<MeshRenderer>();

            if (m_meshRenderer)
            {
                // Textures are indexed in enum order, TRIGGER at 0 through BUTTON_2 at 6. Because
                // Play calls OnShow, a new image value takes effect the next time the display
                // plays.
                m_meshRenderer.material.mainTexture = m_textures[(int)image];
            }
        }

        protected override void Update()
        {
            base.Update();
        }
	}
}
