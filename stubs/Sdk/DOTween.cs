// Stand-in for DOTween (DG.Tweening): the scale, local move and image colour tweens that
// TweenUtility starts, with OnComplete. A hidden object of its own advances them each frame in
// scaled time.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tween
    {
        internal float duration, elapsed;
        internal Action<float> apply;
        internal TweenCallback onComplete;
        internal Object target;

        public Tween OnComplete(TweenCallback action) { onComplete = action; return this; }

        internal static Tween Start(Object target, float duration, Action<float> apply)
        {
            var t = new Tween { target = target, duration = duration, apply = apply };
            TweenRunner.Add(t);
            return t;
        }
    }

    internal class TweenRunner : MonoBehaviour
    {
        static TweenRunner runner;
        readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween t)
        {
            if (!runner) runner = new GameObject("[DOTween]").AddComponent<TweenRunner>();
            runner.tweens.Add(t);
        }

        void Update()
        {
            foreach (var t in tweens.ToArray())
            {
                if (!t.target) { tweens.Remove(t); continue; }
                t.elapsed += Time.deltaTime;
                // Progress is applied linearly here, whereas real DOTween eases with OutQuad by
                // default, so in-between values differ from the library's.
                t.apply(t.duration <= 0 ? 1 : Mathf.Clamp01(t.elapsed / t.duration));
                if (t.elapsed >= t.duration) { tweens.Remove(t); t.onComplete?.Invoke(); }
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = target.localScale;
            return Tween.Start(target, duration, k => target.localScale = Vector3.Lerp(from, endValue, k));
        }

        public static Tween DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = target.localPosition;
            return Tween.Start(target, duration, k => target.localPosition = Vector3.Lerp(from, endValue, k));
        }

        public static Tween DOColor(this Image target, Color endValue, float duration)
        {
            Color from = target.color;
            return Tween.Start(target, duration, k => target.color = Color.Lerp(from, endValue, k));
        }
    }
}
