// Plain stand-in for DOTween: tweens that take their start value when made and advance with the frames.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// Only four eases exist in this stub; DOTween has many more.
    /// </summary>
    public enum Ease { OutQuad, OutBounce, InBack, InOutBack }

    public class Tween
    {
        readonly float duration;
        readonly Action<float> apply;
        float elapsed;
        Ease ease = Ease.OutQuad;
        Action onComplete;

        internal Tween(float duration, Action<float> apply)
        {
            this.duration = duration;
            this.apply = apply;
            Engine.tweens.Add(this);
        }

        public Tween OnComplete(Action action)
        {
            onComplete = action;
            return this;
        }

        public Tween SetEase(Ease value)
        {
            ease = value;
            return this;
        }

        public void Kill() => Engine.tweens.Remove(this);

        internal void Step(float deltaTime)
        {
            elapsed += deltaTime;
            float t = duration <= 0 ? 1 : Math.Min(1, elapsed / duration);
            apply(Eased(t));
            if (t < 1)
                return;
            Kill();
            onComplete?.Invoke();
        }

        float Eased(float t)
        {
            const float back = 1.70158f, inOutBack = back * 1.525f;
            switch (ease)
            {
                case Ease.OutBounce:
                    if (t < 1 / 2.75f) return 7.5625f * t * t;
                    if (t < 2 / 2.75f) return 7.5625f * (t -= 1.5f / 2.75f) * t + 0.75f;
                    if (t < 2.5f / 2.75f) return 7.5625f * (t -= 2.25f / 2.75f) * t + 0.9375f;
                    return 7.5625f * (t -= 2.625f / 2.75f) * t + 0.984375f;
                case Ease.InBack:
                    return (back + 1) * t * t * t - back * t * t;
                case Ease.InOutBack:
                    return t < 0.5f
                        ? 2 * t * t * ((inOutBack + 1) * 2 * t - inOutBack)
                        : 1 + 2 * (t - 1) * (t - 1) * ((inOutBack + 1) * 2 * (t - 1) + inOutBack);
                default:
                    return 1 - (1 - t) * (1 - t);
            }
        }
    }

    public static class ShortcutExtensions
    {
        static Vector3 Between(Vector3 from, Vector3 to, float t) => from + (to - from) * t;

        public static Tween DOMove(this Transform target, Vector3 to, float duration)
        {
            // The start value is read when the tween is made, whereas DOTween reads it when the
            // tween starts playing, normally on its first update.
            var from = target.position;
            return new Tween(duration, t => target.position = Between(from, to, t));
        }

        public static Tween DORotateQuaternion(this Transform target, Quaternion to, float duration)
        {
            var from = target.rotation;
            return new Tween(duration, t => target.rotation = Quaternion.Slerp(from, to, t));
        }

        public static Tween DORotate(this Transform target, Vector3 to, float duration) => target.DORotateQuaternion(Quaternion.Euler(to), duration);

        public static Tween DOScale(this Transform target, float to, float duration)
        {
            var from = target.localScale;
            return new Tween(duration, t => target.localScale = Between(from, Vector3.one * to, t));
        }

        public static Tween DOFillAmount(this Image target, float to, float duration)
        {
            var from = target.fillAmount;
            return new Tween(duration, t => target.fillAmount = from + (to - from) * t);
        }

        public static Tween DOFloat(this Material target, float to, string property, float duration)
        {
            var from = target.GetFloat(property);
            return new Tween(duration, t => target.SetFloat(property, from + (to - from) * t));
        }
    }
}
