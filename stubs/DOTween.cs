// Stand-in for the DOTween library: tweens that move, scale and colour over game time, advanced by
// the engine stand-in's frame loop.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { OutExpo, OutQuad, InQuad }

    public delegate void TweenCallback();

    public class Tween
    {
        Func<Action<float>> begin;
        Action<float> apply;
        readonly float duration;
        Ease ease = Ease.OutQuad;
        int loops = 1;
        float elapsed;
        TweenCallback onComplete;
        internal bool paused;

        // The start value is read when the tween first runs.
        internal static Tween To<T>(Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> lerp)
        {
            var tween = new Tween(duration);
            tween.begin = delegate
            {
                T start = get();
                return k => set(lerp(start, end, k));
            };
            Engine.tweens.Add(tween);
            return tween;
        }

        Tween(float duration) { this.duration = duration; }

        public Tween SetEase(Ease ease) { this.ease = ease; return this; }
        public Tween SetLoops(int loops) { this.loops = loops; return this; }
        public Tween OnComplete(TweenCallback action) { onComplete = action; return this; }

        // Advances the tween; false once it has played all its loops.
        internal bool Step(float seconds)
        {
            if (paused) return true;
            if (apply == null) apply = begin();
            elapsed += seconds;
            while (elapsed >= duration && loops != 1)
            {
                elapsed -= duration;
                loops--;
            }
            float t = Math.Min(elapsed / duration, 1f);
            apply(ease == Ease.InQuad ? t * t : ease == Ease.OutQuad ? t * (2 - t) : t >= 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t));
            if (t < 1) return true;
            if (onComplete != null) onComplete();
            return false;
        }
    }

    public static class DOTween
    {
        public static void PauseAll() { foreach (var t in Engine.tweens) t.paused = true; }
        public static void PlayAll() { foreach (var t in Engine.tweens) t.paused = false; }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOMove(this Transform target, Vector3 end, float duration)
        {
            return Tween.To(() => target.position, v => target.position = v, end, duration, (a, b, k) => a + (b - a) * k);
        }

        public static Tween DOScale(this Transform target, float end, float duration)
        {
            return Tween.To(() => target.localScale.x, v => target.localScale = new Vector3(v, v, v), end, duration, (a, b, k) => a + (b - a) * k);
        }

        public static Tween DOColor(this Material target, Color end, float duration)
        {
            return Tween.To(() => target.color, c => target.color = c, end, duration, (a, b, k) => a + (b - a) * k);
        }

        public static Tween DOColor(this UnityEngine.UI.Graphic target, Color end, float duration)
        {
            return Tween.To(() => target.color, c => target.color = c, end, duration, (a, b, k) => a + (b - a) * k);
        }
    }
}
