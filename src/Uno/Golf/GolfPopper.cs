/*
 * Shows one score or message pop-up. PlayPopper puts the info's text on the label for score and
 * time types, may spawn an effect, and then fires the info's animator trigger.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

namespace Uno.Golf
{
    public class GolfPopper : MonoBehaviour
    {
        public enum ePopperType
        {
            kBasicMessage,
            kScore,
            kTime,
            kFinalHole
        }

        [SerializeField]
        ePopperType m_popperType;

        [SerializeField]
        TextMeshPro m_genericText;

        [SerializeField]
        GameObject m_genericFxBlueprint;

        Animator m_animator;

        public void PlayPopper(PopperInfo _pop)
        {
            // The Animator is looked up on each play, and the trigger steps are skipped when there
            // is none.
            m_animator = GetComponent<Animator>();
            switch (m_popperType)
            {
                case ePopperType.kScore:
                    m_genericText.SetText(_pop.dataString);
                    break;
                case ePopperType.kTime:
                    m_genericText.SetText(_pop.dataString);
                    break;
                case ePopperType.kBasicMessage:
                    break;
                case ePopperType.kFinalHole:
                    break;
            }

            // When an effect spawns, the animation trigger waits 0.5 s so the pop-up follows the
            // effect. Otherwise it fires at once.
            if (FireOffEffect(_pop))
            {
                if (m_animator != null)
                {
                    StartCoroutine(PlayPopperAnimation(_pop, 0.5f));
                }
            }
            else
            {
                if (m_animator != null)
                {
                    m_animator.SetTrigger(_pop.animation);
                }
            }
        }

        IEnumerator PlayPopperAnimation(PopperInfo _pop, float _duration)
        {
            yield return new WaitForSeconds(_duration);

            m_animator.SetTrigger(_pop.animation);
        }

        /// <summary>
        /// Returns whether an effect was spawned, which is only when a blueprint is set.
        /// </summary>
        bool FireOffEffect(PopperInfo _pop)
        {
            if (m_genericFxBlueprint)
            {
                GameObject fx = GameObject.Instantiate(m_genericFxBlueprint);
                // The effect has no parent, so its local position is its world position.
                fx.transform.localPosition = _pop.wsPosition;
                fx.transform.localScale = Vector3.one;

                return true;
            }

            return false;
        }

        public void DestroyPopper()
        {
            Destroy(gameObject);
        }
    }
}
