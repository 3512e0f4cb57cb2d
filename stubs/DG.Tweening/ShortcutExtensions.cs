// Stand-in for DOTween's shortcut extensions (DG.Tweening, a tween library): DOMove/DOLocalMove(+X/Y/Z),
// DORotate/DOLocalRotate (RotateMode), DORotateQuaternion, DOScale(+X/Y/Z), DOPunch*/DOShake*, DOPath on
// Transform; DOColor/DOFade/DOFloat/DOOffset on Material; DOKill/DOPause/DOPlay by target.
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static TweenerCore<Vector3, Vector3, VectorOptions> V3(DOGetter<Vector3> g, DOSetter<Vector3> s, Vector3 end, float duration, object target, bool snapping, AxisConstraint axis = AxisConstraint.None)
        {
            var t = DOTween.To(g, s, end, duration);
            t.plugOptions.snapping = snapping;
            t.plugOptions.axisConstraint = axis;
            t.target = target;
            return t;
        }

        // ---- position ----
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        { return V3(() => target.position, x => target.position = x, endValue, duration, target, snapping); }
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        { return V3(() => target.position, x => target.position = x, new Vector3(endValue, 0f, 0f), duration, target, snapping, AxisConstraint.X); }
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        { return V3(() => target.position, x => target.position = x, new Vector3(0f, endValue, 0f), duration, target, snapping, AxisConstraint.Y); }
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveZ(this Transform target, float endValue, float duration, bool snapping = false)
        { return V3(() => target.position, x => target.position = x, new Vector3(0f, 0f, endValue), duration, target, snapping, AxisConstraint.Z); }
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        { return V3(() => target.localPosition, x => target.localPosition = x, endValue, duration, target, snapping); }
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        { return V3(() => target.localPosition, x => target.localPosition = x, new Vector3(endValue, 0f, 0f), duration, target, snapping, AxisConstraint.X); }
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        { return V3(() => target.localPosition, x => target.localPosition = x, new Vector3(0f, endValue, 0f), duration, target, snapping, AxisConstraint.Y); }
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveZ(this Transform target, float endValue, float duration, bool snapping = false)
        { return V3(() => target.localPosition, x => target.localPosition = x, new Vector3(0f, 0f, endValue), duration, target, snapping, AxisConstraint.Z); }

        // ---- rotation ----
        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            var t = DOTween.To(() => target.rotation, x => target.rotation = x, endValue, duration);
            t.plugOptions.rotateMode = mode; t.target = target;
            return t;
        }
        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            var t = DOTween.To(() => target.localRotation, x => target.localRotation = x, endValue, duration);
            t.plugOptions.rotateMode = mode; t.target = target;
            return t;
        }
        public static TweenerCore<Quaternion, Quaternion, NoOptions> DORotateQuaternion(this Transform target, Quaternion endValue, float duration)
        { return new TweenerCore<Quaternion, Quaternion, NoOptions>(QuaternionSlerpPlugin.Instance, () => target.rotation, x => target.rotation = x, endValue, duration) { target = target }; }
        public static TweenerCore<Quaternion, Quaternion, NoOptions> DOLocalRotateQuaternion(this Transform target, Quaternion endValue, float duration)
        { return new TweenerCore<Quaternion, Quaternion, NoOptions>(QuaternionSlerpPlugin.Instance, () => target.localRotation, x => target.localRotation = x, endValue, duration) { target = target }; }

        // ---- scale ----
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
        { return V3(() => target.localScale, x => target.localScale = x, endValue, duration, target, false); }
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, float endValue, float duration)
        { return target.DOScale(new Vector3(endValue, endValue, endValue), duration); }
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScaleX(this Transform target, float endValue, float duration)
        { return V3(() => target.localScale, x => target.localScale = x, new Vector3(endValue, 0f, 0f), duration, target, false, AxisConstraint.X); }
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScaleY(this Transform target, float endValue, float duration)
        { return V3(() => target.localScale, x => target.localScale = x, new Vector3(0f, endValue, 0f), duration, target, false, AxisConstraint.Y); }
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScaleZ(this Transform target, float endValue, float duration)
        { return V3(() => target.localScale, x => target.localScale = x, new Vector3(0f, 0f, endValue), duration, target, false, AxisConstraint.Z); }

        // ---- punch and shake: offsets from the current value that die away and end back at it ----
        static TweenerCore<Vector3, Vector3[], Vector3ArrayOptions> Keys(DOGetter<Vector3> g, DOSetter<Vector3> s, Vector3[] keys, float duration, object target, bool snapping)
        {
            var t = new TweenerCore<Vector3, Vector3[], Vector3ArrayOptions>(Vector3ArrayPlugin.Instance, g, s, keys, duration) { target = target };
            t.plugOptions.snapping = snapping;
            t.easeType = Ease.Linear;
            return t;
        }

        static Vector3[] PunchKeys(Vector3 punch, float duration, int vibrato, float elasticity)
        {
            int n = Math.Max(2, (int)(vibrato * duration));
            elasticity = Mathf.Clamp01(elasticity);
            var keys = new Vector3[n];
            for (int i = 0; i < n - 1; i++)
            {
                float decay = (float)(n - 1 - i) / (n - 1);
                keys[i] = (i % 2 == 0 ? punch : -punch * elasticity) * decay;
            }
            keys[n - 1] = Vector3.zero;
            return keys;
        }

        /// <summary>
        /// The randomness argument of the DOShake methods never reaches this method, so each key
        /// only takes a random amount along each axis. In DOTween that argument sets how far each
        /// shake's direction may turn from the previous one.
        /// </summary>
        static Vector3[] ShakeKeys(Vector3 strength, float duration, int vibrato, bool fadeOut)
        {
            int n = Math.Max(2, (int)(vibrato * duration));
            var keys = new Vector3[n];
            for (int i = 0; i < n - 1; i++)
            {
                float decay = fadeOut ? (float)(n - 1 - i) / (n - 1) : 1f;
                keys[i] = new Vector3(UnityEngine.Random.Range(-1f, 1f) * strength.x, UnityEngine.Random.Range(-1f, 1f) * strength.y, UnityEngine.Random.Range(-1f, 1f) * strength.z) * decay;
            }
            keys[n - 1] = Vector3.zero;
            return keys;
        }

        public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f, bool snapping = false)
        { return Keys(() => target.localPosition, x => target.localPosition = x, PunchKeys(punch, duration, vibrato, elasticity), duration, target, snapping); }
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        { return Keys(() => target.localScale, x => target.localScale = x, PunchKeys(punch, duration, vibrato, elasticity), duration, target, false); }
        public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        { return Keys(() => target.localEulerAngles, x => target.localRotation = Quaternion.Euler(x), PunchKeys(punch, duration, vibrato, elasticity), duration, target, false); }

        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        { return target.DOShakePosition(duration, new Vector3(strength, strength, strength), vibrato, randomness, snapping, fadeOut); }
        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        { return Keys(() => target.localPosition, x => target.localPosition = x, ShakeKeys(strength, duration, vibrato, fadeOut), duration, target, snapping); }
        public static Tweener DOShakeRotation(this Transform target, float duration, float strength = 90f, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
        { return target.DOShakeRotation(duration, new Vector3(strength, strength, strength), vibrato, randomness, fadeOut); }
        public static Tweener DOShakeRotation(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
        { return Keys(() => target.localEulerAngles, x => target.localRotation = Quaternion.Euler(x), ShakeKeys(strength, duration, vibrato, fadeOut), duration, target, false); }
        public static Tweener DOShakeScale(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
        { return target.DOShakeScale(duration, new Vector3(strength, strength, strength), vibrato, randomness, fadeOut); }
        public static Tweener DOShakeScale(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
        { return Keys(() => target.localScale, x => target.localScale = x, ShakeKeys(strength, duration, vibrato, fadeOut), duration, target, false); }

        // ---- paths ----
        public static TweenerCore<Vector3, Path, PathOptions> DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            var t = new TweenerCore<Vector3, Path, PathOptions>(PathPlugin.Instance, () => target.position, x => target.position = x, new Path(pathType, path, resolution, gizmoColor), duration) { target = target };
            t.plugOptions.mode = pathMode;
            return t;
        }
        public static TweenerCore<Vector3, Path, PathOptions> DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            var t = new TweenerCore<Vector3, Path, PathOptions>(PathPlugin.Instance, () => target.localPosition, x => target.localPosition = x, new Path(pathType, path, resolution, gizmoColor), duration) { target = target };
            t.plugOptions.mode = pathMode;
            return t;
        }

        // ---- material ----
        public static TweenerCore<Color, Color, ColorOptions> DOColor(this Material target, Color endValue, float duration)
        { var t = DOTween.To(() => target.color, x => target.color = x, endValue, duration); t.target = target; return t; }
        public static TweenerCore<Color, Color, ColorOptions> DOColor(this Material target, Color endValue, string property, float duration)
        { var t = DOTween.To(() => target.GetColor(property), x => target.SetColor(property, x), endValue, duration); t.target = target; return t; }
        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Material target, float endValue, float duration)
        { var t = DOTween.ToAlpha(() => target.color, x => target.color = x, endValue, duration); t.target = target; return t; }
        public static TweenerCore<float, float, FloatOptions> DOFloat(this Material target, float endValue, string property, float duration)
        { var t = DOTween.To(() => target.GetFloat(property), x => target.SetFloat(property, x), endValue, duration); t.target = target; return t; }
        public static TweenerCore<Vector2, Vector2, VectorOptions> DOOffset(this Material target, Vector2 endValue, float duration)
        { var t = DOTween.To(() => target.mainTextureOffset, x => target.mainTextureOffset = x, endValue, duration); t.target = target; return t; }

        // ---- control by target ----
        public static int DOKill(this Component target, bool complete = false) { return DOTween.Kill(target, complete); }
        public static int DOPause(this Component target) { return DOTween.Pause(target); }
        public static int DOPlay(this Component target) { return DOTween.Play(target); }
        public static int DOKill(this Material target, bool complete = false) { return DOTween.Kill(target, complete); }
    }
}
