// Stand-in for the DOTween tweening library (DG.Tweening): delayed calls and the tween shortcuts the
// game calls, with easing, completion callbacks and kills, advanced every frame by a persistent
// updater object, in scaled time unless a delayed call asks for unscaled time. A tween whose target
// is destroyed is dropped.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, OutBounce }

    public class Tween
    {
        internal float duration, elapsed;
        internal bool unscaled;
        /// <summary>
        /// New tweens ease linearly here, while DOTween's own default ease is OutQuad.
        /// </summary>
        internal Ease ease = Ease.Linear;
        internal UnityEngine.Object target;
        internal Action<float> apply;
        internal TweenCallback onComplete;
        bool killed;

        internal Tween()
        {
            DOTweenUpdater.Add(this);
        }

        public Tween SetEase(Ease e) { ease = e; return this; }
        public Tween OnComplete(TweenCallback action) { onComplete = action; return this; }
        /// <summary>Drops the tween: it neither moves on nor completes.</summary>
        public void Kill() => killed = true;

        /// <summary>Moves the tween on; true once it has ended.</summary>
        internal bool Advance(float dt)
        {
            if (killed || target is object && !target) return true;
            elapsed += dt;
            float t = duration <= 0 ? 1 : Mathf.Clamp01(elapsed / duration);
            apply?.Invoke(ease == Ease.OutBounce ? Bounce(t) : t);
            if (t < 1) return false;
            onComplete?.Invoke();
            return true;
        }

        static float Bounce(float t)
        {
            const float n = 7.5625f, d = 2.75f;
            if (t < 1 / d) return n * t * t;
            if (t < 2 / d) return n * (t -= 1.5f / d) * t + 0.75f;
            if (t < 2.5 / d) return n * (t -= 2.25f / d) * t + 0.9375f;
            return n * (t -= 2.625f / d) * t + 0.984375f;
        }
    }

    /// <summary>The persistent object whose Update advances every tween.</summary>
    public class DOTweenUpdater : MonoBehaviour
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenUpdater instance;

        internal static void Add(Tween t)
        {
            if (!instance)
            {
                var go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<DOTweenUpdater>();
            }
            tweens.Add(t);
        }

        void Update()
        {
            foreach (var t in tweens.ToList())
            {
                bool ended = true;
                try { ended = t.Advance(t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime); }
                catch (Exception e) { Debug.LogWarning("DOTween callback: " + e.Message); }
                if (ended) tweens.Remove(t);
            }
        }
    }

    public static class DOVirtual
    {
        /// <summary>
        /// Delayed calls run on scaled time unless asked otherwise, whereas DOTween's DelayedCall
        /// defaults ignoreTimeScale to true and keeps counting while timeScale is 0.
        /// </summary>
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = false) =>
            new Tween { duration = delay, unscaled = ignoreTimeScale, onComplete = callback };
    }

    public static class ShortcutExtensions
    {
        static Tween Lerp(UnityEngine.Object target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 to)
        {
            Vector3? from = null;
            return new Tween
            {
                target = target, duration = duration,
                apply = t => { from ??= get(); set(from.Value + (to - from.Value) * t); }
            };
        }

        public static Tween DOFillAmount(this Image target, float endValue, float duration) =>
            Lerp(target, duration, () => new Vector3(target.fillAmount, 0, 0), v => target.fillAmount = v.x, new Vector3(endValue, 0, 0));

        public static Tween DOLocalMove(this Transform target, Vector3 endValue, float duration) =>
            Lerp(target, duration, () => target.localPosition, v => target.localPosition = v, endValue);

        public static Tween DOAnchorPos(this RectTransform target, Vector2 endValue, float duration) =>
            Lerp(target, duration, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue);

        public static Tween DOScale(this Transform target, float endValue, float duration) =>
            Lerp(target, duration, () => target.localScale, v => target.localScale = v, Vector3.one * endValue);
    }
}
