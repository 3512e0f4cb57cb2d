/*
 * A bonus balloon target that gets a random color when created and gives extra game time when
 * popped. BallController calls DestroyTarget when the ball passes through a GolfExtraTarget on
 * layer 26.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace Uno.Golf
{
    /// <summary>
    /// Soft and squishy.
    /// 
    /// Give bonus time when popped.
    /// </summary>
    public class GolfBalloonController : GolfExtraTarget
    {
        
        [SerializeField]
        Renderer m_balloon;
        [SerializeField]
        List<Color> m_balloonColors = new List<Color>();
        [SerializeField]
        int m_bonusTime = 10;

        public override void Awake()
        {
            base.Awake();
            // m_balloonColors must not be empty; the integer Range never returns Count.
            int colorIndex = Random.Range(0, m_balloonColors.Count);
            m_balloon.material.SetColor("_Color", m_balloonColors[colorIndex]);
        }

        public override void DestroyTarget()
        {
            PopperInfo pinfo = new PopperInfo(transform.position, "", "time");
            pinfo.dataInt = m_bonusTime;
            // With the default m_bonusTime of 10, the popper text reads "Extra Bonus Time!" with
            // "10 Seconds" on a second line.
            pinfo.dataString = string.Format("Extra Bonus Time!\n{0} Seconds", pinfo.dataInt);
            GameObject blueprint = GolfFlagManager.instance.m_bonusTimeBlueprint;
            GolfSignal.Instance.EmitSignal<GameObject, PopperInfo>("kFireGolfPopperGO", blueprint, pinfo);
            float _f = pinfo.dataInt;
            // The same seconds value shown in the popper is added to the game timer as a float.
            SignalManager.Instance.EmitSignal<float>("AddTime", _f);
        }
    }
}
