/*
 * Cycles through a fixed list of camera filter component types at runtime from controller buttons,
 * keeping at most one of them attached to this GameObject. Button handlers move a shared index or
 * flip flags, then call RefreshFilter, which removes the previously added component and adds the
 * one the index now points to. The index runs from 0 to the array length, and the length itself is
 * a "no filter" slot, so stepping past either end always passes through an unfiltered view. OnGUI
 * reads the same index each frame to draw an optional caption naming the current choice.
 */
using System;
using UnityEngine;
using DG.Tweening;


namespace Uno
{
	public class CameraFilterDebugger : MonoBehaviour
	{
	#region Member Variables
		/// <summary>
		/// Valid range is 0 to m_filterTypes.Length inclusive; the top value selects no filter
		/// rather than an array element, so any read of the array must first check that the index
		/// is below Length.
		/// </summary>
		private int m_currentFilterIndex;
		/// <summary>
		/// The component RefreshFilter last added, kept so the next refresh can destroy it before
		/// adding another.
		/// </summary>
		private Component m_currentAddedComponent;
		private bool m_showLabel;
		/// <summary>
		/// When true, RefreshFilter removes the current filter without adding one, so the A button
		/// hides the selected filter while keeping the index; stepping with Y or B clears it again.
		/// </summary>
		private bool m_toggleFilter;
		/// <summary>
		/// The order of this array defines the stepping order for the Y and B buttons and the
		/// number shown in the caption.
		/// </summary>
		private Type[] m_filterTypes = new Type[]
		{
			typeof(CameraFilterPack_3D_Computer), typeof(CameraFilterPack_3D_Distortion), typeof(CameraFilterPack_3D_Fog_Smoke),
			typeof(CameraFilterPack_3D_Ghost), typeof(CameraFilterPack_3D_Inverse), typeof(CameraFilterPack_3D_Matrix), typeof(CameraFilterPack_3D_Myst),
			typeof(CameraFilterPack_3D_Shield), typeof(CameraFilterPack_3D_Snow), typeof(CameraFilterPack_AAA_SuperComputer),
			typeof(CameraFilterPack_AAA_SuperHexagon), typeof(CameraFilterPack_AAA_WaterDrop), typeof(CameraFilterPack_AAA_WaterDropPro),
			typeof(CameraFilterPack_Alien_Vision), typeof(CameraFilterPack_Antialiasing_FXAA), typeof(CameraFilterPack_Atmosphere_Fog),
			typeof(CameraFilterPack_Atmosphere_Rain), typeof(CameraFilterPack_Atmosphere_Rain_Pro), typeof(CameraFilterPack_Atmosphere_Rain_Pro_3D),
			typeof(CameraFilterPack_Atmosphere_Snow_8bits), typeof(CameraFilterPack_Blizzard), typeof(CameraFilterPack_Blur_Bloom),
			typeof(CameraFilterPack_Blur_BlurHole), typeof(CameraFilterPack_Blur_Blurry), typeof(CameraFilterPack_Blur_Dithering2x2),
			typeof(CameraFilterPack_Blur_DitherOffset), typeof(CameraFilterPack_Blur_Focus), typeof(CameraFilterPack_Blur_GaussianBlur), typeof(CameraFilterPack_Blur_Movie),
			typeof(CameraFilterPack_Blur_Noise), typeof(CameraFilterPack_Blur_Radial), typeof(CameraFilterPack_Blur_Radial_Fast), typeof(CameraFilterPack_Blur_Regular),
			typeof(CameraFilterPack_Blur_Steam), typeof(CameraFilterPack_Blur_Tilt_Shift), typeof(CameraFilterPack_Blur_Tilt_Shift_Hole),
			typeof(CameraFilterPack_Blur_Tilt_Shift_V), typeof(CameraFilterPack_Broken_Screen), typeof(CameraFilterPack_Colors_Adjust_ColorRGB),
			typeof(CameraFilterPack_Colors_Adjust_FullColors), typeof(CameraFilterPack_Colors_Adjust_PreFilters), typeof(CameraFilterPack_Colors_BleachBypass),
			typeof(CameraFilterPack_Colors_Brightness), typeof(CameraFilterPack_Colors_DarkColor), typeof(CameraFilterPack_Colors_HSV),
			typeof(CameraFilterPack_Colors_HUE_Rotate), typeof(CameraFilterPack_Colors_NewPosterize), typeof(CameraFilterPack_Colors_RgbClamp),
			typeof(CameraFilterPack_Colors_Threshold), typeof(CameraFilterPack_Color_BrightContrastSaturation), typeof(CameraFilterPack_Color_Chromatic_Aberration),
			typeof(CameraFilterPack_Color_Chromatic_Plus), typeof(CameraFilterPack_Color_Contrast), typeof(CameraFilterPack_Color_GrayScale),
			typeof(CameraFilterPack_Color_Invert), typeof(CameraFilterPack_Color_Noise), typeof(CameraFilterPack_Color_RGB), typeof(CameraFilterPack_Color_Sepia),
			typeof(CameraFilterPack_Color_Switching), typeof(CameraFilterPack_Color_YUV), typeof(CameraFilterPack_Convert_Normal),
			typeof(CameraFilterPack_Distortion_Dissipation), typeof(CameraFilterPack_Distortion_Dream), typeof(CameraFilterPack_Distortion_Flag),
			typeof(CameraFilterPack_Distortion_Flush), typeof(CameraFilterPack_Distortion_Half_Sphere), typeof(CameraFilterPack_Distortion_Heat),
			typeof(CameraFilterPack_Distortion_Lens), typeof(CameraFilterPack_Distortion_Noise), typeof(CameraFilterPack_Distortion_ShockWave),
			typeof(CameraFilterPack_Distortion_Twist), typeof(CameraFilterPack_Distortion_Twist_Square), typeof(CameraFilterPack_Distortion_Water_Drop),
			typeof(CameraFilterPack_Distortion_Wave_Horizontal), typeof(CameraFilterPack_Drawing_BluePrint), typeof(CameraFilterPack_Drawing_CellShading),
			typeof(CameraFilterPack_Drawing_CellShading2), typeof(CameraFilterPack_Drawing_Comics), typeof(CameraFilterPack_Drawing_Crosshatch),
			typeof(CameraFilterPack_Drawing_Curve), typeof(CameraFilterPack_Drawing_EnhancedComics), typeof(CameraFilterPack_Drawing_Halftone),
			typeof(CameraFilterPack_Drawing_Laplacian), typeof(CameraFilterPack_Drawing_Lines), typeof(CameraFilterPack_Drawing_Manga),
			typeof(CameraFilterPack_Drawing_Manga2), typeof(CameraFilterPack_Drawing_Manga3), typeof(CameraFilterPack_Drawing_Manga4),
			typeof(CameraFilterPack_Drawing_Manga5), typeof(CameraFilterPack_Drawing_Manga_Color), typeof(CameraFilterPack_Drawing_Manga_Flash),
			typeof(CameraFilterPack_Drawing_Manga_FlashWhite), typeof(CameraFilterPack_Drawing_Manga_Flash_Color),
			typeof(CameraFilterPack_Drawing_NewCellShading), typeof(CameraFilterPack_Drawing_Paper), typeof(CameraFilterPack_Drawing_Paper2),
			typeof(CameraFilterPack_Drawing_Paper3), typeof(CameraFilterPack_Drawing_Toon), typeof(CameraFilterPack_Edge_BlackLine),
			typeof(CameraFilterPack_Edge_Edge_filter), typeof(CameraFilterPack_Edge_Golden), typeof(CameraFilterPack_Edge_Neon),
			typeof(CameraFilterPack_Edge_Sigmoid), typeof(CameraFilterPack_Edge_Sobel), typeof(CameraFilterPack_EXTRA_Rotation), typeof(CameraFilterPack_EXTRA_SHOWFPS),
			typeof(CameraFilterPack_EyesVision_1), typeof(CameraFilterPack_EyesVision_2), typeof(CameraFilterPack_Film_ColorPerfection),
			typeof(CameraFilterPack_Film_Grain), typeof(CameraFilterPack_FX_8bits), typeof(CameraFilterPack_FX_8bits_gb), typeof(CameraFilterPack_FX_Ascii),
			typeof(CameraFilterPack_FX_DigitalMatrixDistortion), typeof(CameraFilterPack_FX_Dot_Circle), typeof(CameraFilterPack_FX_Drunk),
			typeof(CameraFilterPack_FX_Drunk2), typeof(CameraFilterPack_FX_EarthQuake), typeof(CameraFilterPack_FX_Glitch1), typeof(CameraFilterPack_FX_Glitch2),
			typeof(CameraFilterPack_FX_Grid), typeof(CameraFilterPack_FX_Hexagon), typeof(CameraFilterPack_FX_Hexagon_Black),
			typeof(CameraFilterPack_FX_InverChromiLum), typeof(CameraFilterPack_FX_Scan), typeof(CameraFilterPack_FX_Screens), typeof(CameraFilterPack_FX_Spot),
			typeof(CameraFilterPack_FX_superDot), typeof(CameraFilterPack_FX_ZebraColor), typeof(CameraFilterPack_Glitch_Mozaic), typeof(CameraFilterPack_Glow_Glow),
			typeof(CameraFilterPack_Glow_Glow_Color), typeof(CameraFilterPack_Gradients_Ansi), typeof(CameraFilterPack_Gradients_Desert),
			typeof(CameraFilterPack_Gradients_Rainbow), typeof(CameraFilterPack_Gradients_Stripe), typeof(CameraFilterPack_Gradients_Tech),
			typeof(CameraFilterPack_Gradients_Therma), typeof(CameraFilterPack_Light_Rainbow), typeof(CameraFilterPack_Light_Rainbow2),
			typeof(CameraFilterPack_Light_Water), typeof(CameraFilterPack_Light_Water2), typeof(CameraFilterPack_NightVisionFX), typeof(CameraFilterPack_NightVision_4),
			typeof(CameraFilterPack_Noise_TV), typeof(CameraFilterPack_Noise_TV_2), typeof(CameraFilterPack_Noise_TV_3), typeof(CameraFilterPack_Oculus_NightVision1),
			typeof(CameraFilterPack_Oculus_NightVision2), typeof(CameraFilterPack_Oculus_NightVision3), typeof(CameraFilterPack_Oculus_NightVision5),
			typeof(CameraFilterPack_Oculus_ThermaVision), typeof(CameraFilterPack_OldFilm_Cutting1), typeof(CameraFilterPack_OldFilm_Cutting2),
			typeof(CameraFilterPack_Pixelisation_Dot), typeof(CameraFilterPack_Pixelisation_OilPaint), typeof(CameraFilterPack_Pixelisation_OilPaintHQ),
			typeof(CameraFilterPack_Pixelisation_Sweater), typeof(CameraFilterPack_Pixel_Pixelisation), typeof(CameraFilterPack_Real_VHS),
			typeof(CameraFilterPack_Retro_Loading), typeof(CameraFilterPack_Sharpen_Sharpen), typeof(CameraFilterPack_TV_50), typeof(CameraFilterPack_TV_80),
			typeof(CameraFilterPack_TV_ARCADE), typeof(CameraFilterPack_TV_ARCADE_2), typeof(CameraFilterPack_TV_ARCADE_Fast), typeof(CameraFilterPack_TV_Artefact),
			typeof(CameraFilterPack_TV_Chromatical), typeof(CameraFilterPack_TV_Chromatical2), typeof(CameraFilterPack_TV_CompressionFX), typeof(CameraFilterPack_TV_Distorted),
			typeof(CameraFilterPack_TV_Horror), typeof(CameraFilterPack_TV_LED), typeof(CameraFilterPack_TV_MovieNoise), typeof(CameraFilterPack_TV_Noise),
			typeof(CameraFilterPack_TV_Old), typeof(CameraFilterPack_TV_Old_Movie), typeof(CameraFilterPack_TV_Old_Movie_2), typeof(CameraFilterPack_TV_PlanetMars),
			typeof(CameraFilterPack_TV_Posterize), typeof(CameraFilterPack_TV_Rgb), typeof(CameraFilterPack_TV_Tiles), typeof(CameraFilterPack_TV_Vcr),
			typeof(CameraFilterPack_TV_VHS), typeof(CameraFilterPack_TV_VHS_Rewind), typeof(CameraFilterPack_TV_Video3D), typeof(CameraFilterPack_TV_Vignetting),
			typeof(CameraFilterPack_TV_Vintage), typeof(CameraFilterPack_TV_WideScreenCircle), typeof(CameraFilterPack_TV_WideScreenHorizontal),
			typeof(CameraFilterPack_TV_WideScreenHV), typeof(CameraFilterPack_TV_WideScreenVertical), typeof(CameraFilterPack_VHS_Tracking),
		};
	#endregion
		private void Awake()
		{
			// Starting at Length puts the debugger in the no-filter slot, so nothing is added
			// until a button is pressed.
			m_currentFilterIndex = m_filterTypes.Length;
			// Subscribed here and removed in OnDestroy with the same handler, so a destroyed
			// debugger stops receiving input.
			SignalManager.Instance.SubscribeToSignal<InputEvent>("InputEvent", OnButtonPress);
		}
		private void OnDestroy()
		{
			SignalManager.Instance.UnsubscribeToSignal<InputEvent>("InputEvent", OnButtonPress);
		}
		private void OnGUI()
		{
			if (m_showLabel)
			{
				string text = "No filter";
				// Guards the array read: at index Length, the no-filter slot, the caption stays
				// "No filter".
				if (m_currentFilterIndex >= 0 && m_currentFilterIndex < m_filterTypes.Length)
				{
					// Shows the index followed by the Type's string form, for example "3: " plus
					// the fourth type in the array.
					text = m_currentFilterIndex + ": " + m_filterTypes[m_currentFilterIndex];
				}
				// Fixed screen rectangle in GUI pixels, 400 from the left and 70 from the top, 400
				// wide and 100 tall.
				Rect rect = new Rect(400f, 70f, 400f, 100f);
				GUI.Label(rect, text);
			}
		}
		private void OnButtonPress(InputEvent inputEvent)
		{
			// Y steps backwards. From 0 it goes to -1, which wraps to Length (no filter); pressing
			// again reaches Length - 1, the last array entry.
			if (inputEvent.id == InputEvent.eID.BUTTON_Y && inputEvent.control.cast<Button>().state == Button.eState.PRESSED)
			{
				// Clearing the hide flag makes a newly selected filter visible even if A had
				// hidden the previous one.
				m_toggleFilter = false;
				m_currentFilterIndex--;
				if (m_currentFilterIndex < 0)
				{
					m_currentFilterIndex = m_filterTypes.Length;
				}
				RefreshFilter();
			}
			// B steps forwards. From Length - 1 it reaches Length (no filter); the next press
			// gives Length + 1, which wraps to 0.
			if (inputEvent.id == InputEvent.eID.BUTTON_B && inputEvent.control.cast<Button>().state == Button.eState.PRESSED)
			{
				m_toggleFilter = false;
				m_currentFilterIndex++;
				if (m_currentFilterIndex > m_filterTypes.Length)
				{
					m_currentFilterIndex = 0;
				}
				RefreshFilter();
			}
			// X only toggles the caption; it changes no component, so no refresh is needed.
			if (inputEvent.id == InputEvent.eID.BUTTON_X && inputEvent.control.cast<Button>().state == Button.eState.PRESSED)
			{
				m_showLabel = !m_showLabel;
			}
			// A flips the hide flag and refreshes, so pressing it twice removes and then re-adds
			// the same filter type as a new component instance.
			if (inputEvent.id == InputEvent.eID.BUTTON_A && inputEvent.control.cast<Button>().state == Button.eState.PRESSED)
			{
				m_toggleFilter = !m_toggleFilter;
				RefreshFilter();
			}
		}
		/// <summary>
		/// Rebuilds the attached filter from the current index and hide flag; called after every
		/// state change that affects which component should exist.
		/// </summary>
		private void RefreshFilter()
		{
			if (m_currentAddedComponent != null)
			{
				// Unity's Destroy takes effect at the end of the frame, so for the rest of this
				// frame the old component and the newly added one coexist.
				Destroy(m_currentAddedComponent);
			}
			// Adds nothing when the filter is hidden or the index is in the no-filter slot, which
			// also keeps the array access in range.
			if (!m_toggleFilter && m_currentFilterIndex < m_filterTypes.Length)
			{
				// AddComponent with a Type creates a new instance each time, so parameter changes
				// made to a previous instance are not carried over.
				m_currentAddedComponent = gameObject.AddComponent(m_filterTypes[m_currentFilterIndex]);
			}
		}
    }
}
