// Stand-in for DOTween's UI module shortcuts (DOFade on CanvasGroup, DOColor on Image/RawImage, DOFillAmount on Image).
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTweenModuleUI
    {
        static Color Lerp(Color a, Color b, float t) { return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t); }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return ShortcutExtensions.To(target, duration, () => target.alpha, v => target.alpha = v, _ => endValue, ShortcutExtensions.Lerp);
        }

        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            return ShortcutExtensions.To(target, duration, () => target.color, v => target.color = v, _ => endValue, Lerp);
        }

        public static Tweener DOColor(this RawImage target, Color endValue, float duration)
        {
            return ShortcutExtensions.To(target, duration, () => target.color, v => target.color = v, _ => endValue, Lerp);
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            // Unlike DOTween, which clamps endValue to the range 0 to 1 before tweening a fill
            // amount, this stub passes it on as given.
            return ShortcutExtensions.To(target, duration, () => target.fillAmount, v => target.fillAmount = v, _ => endValue, ShortcutExtensions.Lerp);
        }
    }
}
