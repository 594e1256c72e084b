// Stand-in for the DOTween tweening package (namespace DG.Tweening): the settings and shortcut
// extension methods the scripts call. Not the real package.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        // Runs once when the tween reaches its end (not when it is killed).
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return DOTween.Add(new Tweener(target, duration, () =>
            {
                float from = target.alpha;
                return e => target.alpha = from + (endValue - from) * e;
            }));
        }

        // Tweens only the alpha of the image's colour.
        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return DOTween.Add(new Tweener(target, duration, () =>
            {
                float from = target.color.a;
                return e =>
                {
                    Color c = target.color;
                    c.a = from + (endValue - from) * e;
                    target.color = c;
                };
            }));
        }

        // Tweens the volume; the end value is kept in [0, 1].
        public static Tweener DOFade(this AudioSource target, float endValue, float duration)
        {
            float end = Mathf.Clamp01(endValue);
            return DOTween.Add(new Tweener(target, duration, () =>
            {
                float from = target.volume;
                return e => target.volume = from + (end - from) * e;
            }));
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration)
        {
            return DOTween.Add(new Tweener(target, duration, () =>
            {
                float from = target.anchoredPosition.x;
                return e =>
                {
                    Vector2 p = target.anchoredPosition;
                    p.x = from + (endValue - from) * e;
                    target.anchoredPosition = p;
                };
            }));
        }

        // Stops every tween on this component without completing it; returns how many were stopped.
        public static int DOKill(this Component target)
        {
            return DOTween.KillTarget(target);
        }
    }
}
