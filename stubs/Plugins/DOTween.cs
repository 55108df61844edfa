/*
 * Stand-in for the DOTween add-on (namespace DG.Tweening): each tween moves its value from where it
 * starts to its end over its duration on the frame loop, with its ease, lands exactly on the end
 * value and then calls OnComplete. DOComplete(target) brings that target's tweens to their end
 * with their OnComplete; DOKill(target) stops them without. A tween whose target was destroyed
 * stops silently.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease
    {
        InBack,
        OutBack
    }

    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal UnityEngine.Object target;
        internal float duration;
        internal float elapsed;
        internal Ease? ease;
        internal TweenCallback onComplete;

        /// <summary>Sets the value at eased progress t, with 1 exactly the end value.</summary>
        internal abstract void Apply(float t);

        internal float Eased(float t)
        {
            switch (ease)
            {
                case Ease.InBack:
                    // The overshoot run backwards: it first draws back behind the start.
                    return 1 - PastTheEnd(1 - t);
                case Ease.OutBack:
                    return PastTheEnd(t);
                default:
                    // DOTween's default ease, OutQuad.
                    return -t * (t - 2);
            }
        }

        /// <summary>Runs a few percent past the end, then settles back onto it.</summary>
        private static float PastTheEnd(float t)
        {
            float left = 1 - t;
            // Written as 1 + u²(2.5u + 1.5) with u = t − 1, this is the back ease with an
            // overshoot of 1.5, so it swings out a little less than DOTween, whose default
            // overshoot is 1.70158; InBack mirrors the same curve.
            return 1 - left * left * (1 - 2.5f * t);
        }
    }

    public class Tweener : Tween
    {
        private readonly Action<float> setter;

        internal Tweener(UnityEngine.Object target, float duration, Action<float> setter)
        {
            this.target = target;
            this.duration = duration;
            this.setter = setter;
            TweenDriver.Add(this);
        }

        internal override void Apply(float t)
        {
            setter(t >= 1 ? 1 : Eased(t));
        }

        /// <summary>
        /// The shortcuts read the start value when the tween is made, and the first frame's Apply
        /// overwrites any change made to the property before it. DOTween instead reads the start
        /// value when the tween first starts up.
        /// </summary>
        internal static Tweener To(UnityEngine.Object target, float from, float to, float duration, Action<float> set)
        {
            return new Tweener(target, duration, t => set(t == 1 ? to : from + (to - from) * t));
        }

        internal static Tweener To(UnityEngine.Object target, Vector3 from, Vector3 to, float duration, Action<Vector3> set)
        {
            return new Tweener(target, duration, t => set(t == 1 ? to : from + (to - from) * t));
        }
    }

    /// <summary>Runs the tweens each frame, as DOTween's own component does.</summary>
    internal class TweenDriver : MonoBehaviour
    {
        private static TweenDriver driver;
        private static readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween tween)
        {
            if (driver == null)
            {
                tweens.Clear();
                GameObject go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                driver = go.AddComponent<TweenDriver>();
            }
            tweens.Add(tween);
        }

        private void Update()
        {
            foreach (Tween tween in tweens.ToArray())
            {
                if (!tweens.Contains(tween))
                {
                    continue;
                }
                if (tween.target == null)
                {
                    tweens.Remove(tween);
                    continue;
                }
                tween.elapsed += Time.deltaTime;
                if (tween.elapsed < tween.duration)
                {
                    tween.Apply(tween.elapsed / tween.duration);
                }
                else
                {
                    Complete(tween);
                }
            }
        }

        internal static void Complete(Tween tween)
        {
            tweens.Remove(tween);
            tween.Apply(1);
            if (tween.onComplete != null)
            {
                try
                {
                    tween.onComplete();
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("Exception: " + e);
                }
            }
        }

        internal static int Stop(UnityEngine.Object target, bool complete)
        {
            int count = 0;
            foreach (Tween tween in tweens.ToArray())
            {
                if (ReferenceEquals(tween.target, target) && tweens.Contains(tween))
                {
                    count++;
                    if (complete)
                    {
                        Complete(tween);
                    }
                    else
                    {
                        tweens.Remove(tween);
                    }
                }
            }
            return count;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            Vector3 from = target.position;
            return Tweener.To(target, from.x, endValue, duration, x => target.position = new Vector3(x, target.position.y, target.position.z));
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            Vector3 from = target.position;
            return Tweener.To(target, from.y, endValue, duration, y => target.position = new Vector3(target.position.x, y, target.position.z));
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return Tweener.To(target, target.localPosition, endValue, duration, v => target.localPosition = v);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Tweener.To(target, target.localScale, endValue, duration, v => target.localScale = v);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return Tweener.To(target, target.localScale.y, endValue, duration, y => target.localScale = new Vector3(target.localScale.x, y, target.localScale.z));
        }

        public static int DOComplete(this Component target)
        {
            return TweenDriver.Stop(target, true);
        }

        public static int DOKill(this Component target)
        {
            return TweenDriver.Stop(target, false);
        }
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return Tweener.To(target, target.alpha, endValue, duration, a => target.alpha = a);
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return Tweener.To(target, target.fillAmount, endValue, duration, f => target.fillAmount = f);
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            Color from = target.color;
            return Tweener.To(target, 0f, 1f, duration, t => target.color = new Color(
                from.r + (endValue.r - from.r) * t, from.g + (endValue.g - from.g) * t,
                from.b + (endValue.b - from.b) * t, from.a + (endValue.a - from.a) * t));
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            return Tweener.To(target, target.anchoredPosition.y, endValue, duration, y => target.anchoredPosition = new Vector2(target.anchoredPosition.x, y));
        }
    }
}
