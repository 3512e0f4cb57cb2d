/*
 * Pause menu that loads the SFX, voice-over and music levels from AudioManager into three sliders
 * and sets Time.timeScale to 0 when shown, then saves the audio data on close. Each slider handler
 * writes its value back and plays a slider sound only when the value differs from the stored
 * level. Cancel fires the Back animation trigger from any state other than PauseIdle, and from
 * PauseIdle runs OnClose. Of the PlayMaker transition callbacks, only the pause-to-options one
 * acts: it moves selection to the options screen's first control.
 */
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;

namespace Uno
{
	public class PauseUI : MonoBehaviour
	{
		[SerializeField] Selectable 						m_optionsInitialSelected;
		
		[SerializeField] Slider								m_effectsSlider;

		[SerializeField] Slider								m_voiceSlider;
		
		[SerializeField] Slider								m_musicSlider;

		[SerializeField] string								m_highlightSound;
		[SerializeField] string								m_pressedSound;

		bool												m_previousReticleState ;

		public void OnShow(object parameter)
		{
			// The stored levels are written as normalized values, so the sliders show them in the
			// 0 to 1 range of their own scale.
			m_effectsSlider.normalizedValue = AudioManager.Instance.parameters[AudioManager.eID.SFX].value;
			m_voiceSlider.normalizedValue = AudioManager.Instance.parameters[AudioManager.eID.VOICEOVER].value;
			m_musicSlider.normalizedValue = AudioManager.Instance.parameters[AudioManager.eID.MUSIC].value;
			
			Time.timeScale = 0;
		}

		public void OnClose()
		{
			AudioManager.Instance.SaveData();
		}
	
		public void OnCancel( BaseEventData eventData )
		{
			Animator animator = GetComponent<Animator>();
			
			// Clearing the selection before Back leaves no control focused while the animation
			// plays.
			if( !animator.GetCurrentAnimatorStateInfo(0).IsName("PauseIdle") )
			{
				EventSystem.current.SetSelectedGameObject(null);
				animator.SetTrigger("Back");
				return;
			}
			
			OnClose();
		}

		public void OnEffectsSliderChanged ( float value )
		{
			// A value equal to the stored level neither writes it again nor plays UI_Slider01.
			if ( AudioManager.Instance.parameters[AudioManager.eID.SFX].value != value)
			{
				AudioManager.Instance.parameters[AudioManager.eID.SFX].value = value;
				AudioManager.Instance.PlaySoundOneShot("UI_Slider01", value);
			}
		}
		
		public void OnVoiceSliderChanged ( float value )
		{
			if ( AudioManager.Instance.parameters[AudioManager.eID.VOICEOVER].value != value )
			{
				AudioManager.Instance.parameters[AudioManager.eID.VOICEOVER].value = value;
				AudioManager.Instance.PlaySoundOneShot("UI_Slider01", value);
			}
		}
		
		public void OnMusicSliderChanged ( float value )
		{
			if ( AudioManager.Instance.parameters[AudioManager.eID.MUSIC].value != value )
			{
				AudioManager.Instance.parameters[AudioManager.eID.MUSIC].value = value;
				AudioManager.Instance.PlaySoundOneShot("UI_Slider01", value);
			}
		}
		
		// PlayMaker events..

		public void OnPauseToOptionsComplete()
		{
			// Without this, nothing on the options screen holds focus after the transition.
			EventSystem.current.SetSelectedGameObject(m_optionsInitialSelected.gameObject);
		}
		
		public void OnPauseToQuitComplete()
		{
		}
		
		public void OnOptionsToPauseComplete()
		{
		}
		
		public void OnQuitToPauseComplete()
		{
		}
	}
}
