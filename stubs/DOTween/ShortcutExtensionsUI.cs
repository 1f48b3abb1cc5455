// Stand-in for DOTween (DG.Tweening): the shortcuts of its Sprite and UI modules and of DOTween Pro's
// TextMesh Pro module. Each tween's target is the component it was called on.
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensionsUI
    {
        public static Tweener DOFade(this SpriteRenderer r, float endValue, float duration)
        {
            return DOTween.Alpha(r, () => r.color, c => r.color = c, endValue, duration);
        }

        public static Tweener DOColor(this SpriteRenderer r, Color endValue, float duration)
        {
            return DOTween.Col(r, () => r.color, c => r.color = c, endValue, duration);
        }

        public static Tweener DOFade(this Image image, float endValue, float duration)
        {
            return DOTween.Alpha(image, () => image.color, c => image.color = c, endValue, duration);
        }

        public static Tweener DOColor(this Image image, Color endValue, float duration)
        {
            return DOTween.Col(image, () => image.color, c => image.color = c, endValue, duration);
        }

        public static Tweener DOFade(this CanvasGroup group, float endValue, float duration)
        {
            return DOTween.Float(group, () => group.alpha, a => group.alpha = a, endValue, duration);
        }

        public static Tweener DOFade(this TMP_Text text, float endValue, float duration)
        {
            return DOTween.Alpha(text, () => text.color, c => text.color = c, endValue, duration);
        }

        public static Tweener DOMaxVisibleCharacters(this TMP_Text text, int endValue, float duration)
        {
            return DOTween.Int(text, () => text.maxVisibleCharacters, n => text.maxVisibleCharacters = n, endValue, duration);
        }
    }
}
