/*
 * Serializable helper owned by the avatar controller. It holds renderer lists set in the
 * inspector, and CacheShaders gathers their materials into per-part lists through
 * CustomizeUtils.CacheList. Each setter then writes one shader property to one or more of those
 * lists. The eyes and mouth are single renderers written directly through .material.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Uno
{
	[System.Serializable]
	public class AvatarShaderController
	{
		[SerializeField]
		private List<Renderer> m_skinRenderers = new List<Renderer>();
		[SerializeField]
		private List<Renderer> m_shirtRenderers = new List<Renderer>();
		[SerializeField]
		private List<Renderer> m_pantsRenderers = new List<Renderer>();
		[SerializeField]
		private List<Renderer> m_logoRenderers = new List<Renderer>();

		/// <summary>
		/// Filled by CacheShaders from the renderer lists above.
		/// </summary>
		public List<Material> m_skinMaterials = new List<Material>();
		public List<Material> m_shirtMaterials = new List<Material>();
		private List<Material> m_pantsMaterials = new List<Material>();
		private List<Material> m_logoMaterials = new List<Material>();

		[SerializeField]
		private Renderer m_leftEye;
		[SerializeField]
		private Renderer m_rightEye;
		[SerializeField]
		private Renderer m_mouth;

		// Public -----------------
		public void CacheShaders()
		{
			CustomizeUtils.CacheList(ref m_skinRenderers, ref m_skinMaterials, CustomizeUtils.s_filterSkin);
			CustomizeUtils.CacheList(ref m_shirtRenderers, ref m_shirtMaterials, CustomizeUtils.s_filterShirt);
			CustomizeUtils.CacheList(ref m_pantsRenderers, ref m_pantsMaterials, CustomizeUtils.s_filterPants);
			// Logo renderers are gathered with the shirt filter.
			CustomizeUtils.CacheList(ref m_logoRenderers, ref m_logoMaterials, CustomizeUtils.s_filterShirt);
		}

		public void SetSkinColor(Color _color)
		{
			// Skin colour is written to shirt and pants materials as well, so exposed skin on
			// those meshes matches; logo materials are left alone.
			CustomizeUtils.SetMaterialColor(ref m_skinMaterials, CustomizeUtils.s_skinColor, _color);
			CustomizeUtils.SetMaterialColor(ref m_shirtMaterials, CustomizeUtils.s_skinColor, _color);
			CustomizeUtils.SetMaterialColor(ref m_pantsMaterials, CustomizeUtils.s_skinColor, _color);
		}

		public void SetPantsColor(Color _color)
		{
			// Pants use colour A for the base and colour B for the logo, the same A/B split as
			// PantsEntry's colour pairs.
			CustomizeUtils.SetMaterialColor(ref m_pantsMaterials, CustomizeUtils.s_colorA, _color);
		}
		public void SetPantsLogoColor(Color _color)
		{
			CustomizeUtils.SetMaterialColor(ref m_pantsMaterials, CustomizeUtils.s_colorB, _color);
		}

		public void SetShirtColor(Color _color)
		{
			CustomizeUtils.SetMaterialColor(ref m_shirtMaterials, CustomizeUtils.s_colorA, _color);
		}

		public void SetLogoColor(Color _color)
		{
			CustomizeUtils.SetMaterialColor(ref m_logoMaterials, CustomizeUtils.s_colorB, _color);
		}

		public void SetShirtTexture(Texture2D texture)
		{
			// A null texture keeps the current mask.
			if (texture != null)
			{
				CustomizeUtils.SetMaskTexture(ref m_shirtMaterials, texture);
			}
		}

		public void SetPantsTexture(Texture2D texture)
		{
			if (texture != null)
			{
				CustomizeUtils.SetMaskTexture(ref m_pantsMaterials, texture);
			}
		}


		//
		// Expressions
		//
		public void SetLeftEyeExpression(int _y)
		{
			// The caller casts the expression enum to int, and it is stored as a float shader
			// property.
			m_leftEye.material.SetFloat(CustomizeUtils.s_expression, _y);
		}

		public void SetRightEyeExpression(int _y)
		{
			m_rightEye.material.SetFloat(CustomizeUtils.s_expression, _y);
		}
		public void SetMouthExpression(int _y)
		{
			m_mouth.material.SetFloat(CustomizeUtils.s_expression, _y);
		}

		public void SetFaceTexture(Texture2D _texture)
		{
			m_leftEye.material.SetTexture(CustomizeUtils.s_faceTexture, _texture);
			m_rightEye.material.SetTexture(CustomizeUtils.s_faceTexture, _texture);
			m_mouth.material.SetTexture(CustomizeUtils.s_faceTexture, _texture);
		}

		/// <summary>
		/// Blink sets the blink property to 1 on both eyes, and Unblink sets it back to 0; the
		/// mouth is not touched.
		/// </summary>
		public void Blink()
		{
			m_leftEye.material.SetFloat(CustomizeUtils.s_blink, 1f);
			m_rightEye.material.SetFloat(CustomizeUtils.s_blink, 1f);
		}
		public void Unblink()
		{
			m_leftEye.material.SetFloat(CustomizeUtils.s_blink, 0f);
			m_rightEye.material.SetFloat(CustomizeUtils.s_blink, 0f);
		}
	}
}
