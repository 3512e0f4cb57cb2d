// Stand-in for DOTween's UI module (DG.Tweening, a tween library): DOColor/DOFade on UI graphics (Image, Text,
// TextMeshProUGUI are Graphics).
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTweenModuleUI
    {
        public static TweenerCore<Color, Color, ColorOptions> DOColor(this Graphic target, Color endValue, float duration)
        { var t = DOTween.To(() => target.color, x => target.color = x, endValue, duration); t.target = target; return t; }
        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Graphic target, float endValue, float duration)
        { var t = DOTween.ToAlpha(() => target.color, x => target.color = x, endValue, duration); t.target = target; return t; }
    }
}
