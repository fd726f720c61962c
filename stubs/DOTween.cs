// Stand-in for the DOTween tweening library: the transform tweens the game starts. They advance with
// the host's frames, apply their ease, end exactly on the target and then call OnComplete.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Linear, OutBack }

    public delegate void TweenCallback();

    public class Tweener
    {
        internal static List<Tweener> running = new List<Tweener>();

        Transform target;
        Action<Vector3> apply;
        Vector3 from, to;
        float duration, elapsed;
        /// <summary>
        /// A tween with no SetEase call stays Linear here, the enum's first member, while DOTween's
        /// default ease is OutQuad.
        /// </summary>
        Ease ease;
        TweenCallback onComplete;

        internal Tweener(Transform target, Vector3 from, Vector3 to, float duration, Action<Vector3> apply)
        {
            this.target = target;
            this.from = from;
            this.to = to;
            this.duration = duration;
            this.apply = apply;
            running.Add(this);
        }

        public Tweener SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        public Tweener OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        static float Evaluate(Ease ease, float t)
        {
            if (ease == Ease.Linear) return t;
            // Overshoots the target a little, then settles on it.
            const float overshoot = 1.70158f;
            float u = t - 1;
            return 1 + (overshoot + 1) * u * u * u + overshoot * u * u;
        }

        internal static void StepAll(float deltaTime)
        {
            foreach (var tween in running.ToArray())
            {
                if (tween.target == null)
                {
                    running.Remove(tween);
                    continue;
                }
                tween.elapsed += deltaTime;
                bool done = tween.elapsed >= tween.duration;
                tween.apply(done ? tween.to : tween.from + (tween.to - tween.from) * Evaluate(tween.ease, tween.elapsed / tween.duration));
                if (!done) continue;
                running.Remove(tween);
                tween.onComplete?.Invoke();
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration) =>
            new Tweener(target, target.localPosition, endValue, duration, v => target.localPosition = v);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            new Tweener(target, target.localScale, endValue, duration, v => target.localScale = v);
    }
}
