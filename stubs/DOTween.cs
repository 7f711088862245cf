// A small working replacement for DOTween (DG.Tweening): the tweens and eases that the game uses,
// advanced each frame by one hidden MonoBehaviour, as DOTween does; a tween ends with its target.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { OutQuad, InOutCubic, InCubic, OutCirc, OutBack, InExpo }

    public class Tweener
    {
        internal Transform target;
        internal float duration, elapsed;
        internal Func<Action<float>> begin;
        Action<float> apply;
        Ease ease;
        float delay;
        Action onStart, onComplete;

        public Tweener SetDelay(float seconds) { delay = seconds; return this; }

        public Tweener SetEase(Ease e) { ease = e; return this; }
        public Tweener OnStart(Action action) { onStart = action; return this; }
        public Tweener OnComplete(Action action) { onComplete = action; return this; }

        // Advances by one frame; true when the tween is over.
        internal bool step()
        {
            if (target.gameObject.dead)
                return true;
            if ((delay -= Time.deltaTime) > 0)
                return false;
            if (apply == null)
            {
                apply = begin();
                onStart?.Invoke();
            }
            elapsed = Math.Min(elapsed + Time.deltaTime, duration);
            apply(eased(elapsed / duration));
            if (elapsed < duration - 0.0001f)
                return false;
            onComplete?.Invoke();
            return true;
        }

        float eased(float k)
        {
            const float back = 1.70158f;
            switch (ease)
            {
                case Ease.InOutCubic: return k < 0.5f ? 4 * k * k * k : 1 - (float)Math.Pow(2 - 2 * k, 3) / 2;
                case Ease.InCubic: return k * k * k;
                case Ease.OutCirc: return (float)Math.Sqrt(1 - (k - 1) * (k - 1));
                case Ease.OutBack: return 1 + (back + 1) * (float)Math.Pow(k - 1, 3) + back * (k - 1) * (k - 1);
                case Ease.InExpo: return k == 0 ? 0 : (float)Math.Pow(2, 10 * k - 10);
                default: return 1 - (1 - k) * (1 - k);
            }
        }
    }

    // The tweens' start values are read when they first advance.
    public static class ShortcutExtensions
    {
        static Tweener tween(Transform t, float duration, Func<Action<float>> begin)
        {
            var tw = new Tweener { target = t, duration = duration, begin = begin };
            DOTweenComponent.add(tw);
            return tw;
        }

        static Vector3 lerp(Vector3 a, Vector3 b, float k) => a + (b - a) * k;

        public static Tweener DOMoveY(this Transform t, float y, float duration) => tween(t, duration, () =>
        {
            var a = t.position.y;
            return k => t.position = new Vector3(t.position.x, a + (y - a) * k, t.position.z);
        });

        public static Tweener DOMove(this Transform t, Vector3 to, float duration) => tween(t, duration, () =>
        {
            var a = t.position;
            return k => t.position = lerp(a, to, k);
        });

        public static Tweener DOScale(this Transform t, Vector3 to, float duration) => tween(t, duration, () =>
        {
            var a = t.localScale;
            return k => t.localScale = lerp(a, to, k);
        });

        /// <summary>
        /// snapping is ignored in this stub, unlike DOTween, which rounds the tweened values to
        /// integers when it is true.
        /// </summary>
        public static Tweener DOJump(this Transform t, Vector3 to, float power, int jumps, float duration, bool snapping) => tween(t, duration, () =>
        {
            var a = t.position;
            return k => t.position = lerp(a, to, k) + Vector3.up * (power * Math.Abs((float)Math.Sin(Math.PI * jumps * k)));
        });
    }

    class DOTweenComponent : MonoBehaviour
    {
        static DOTweenComponent instance;
        readonly List<Tweener> tweens = new List<Tweener>();

        internal static void add(Tweener t)
        {
            if (instance == null || instance.gameObject.dead)
                instance = new GameObject("[DOTween]").AddComponent<DOTweenComponent>();
            instance.tweens.Add(t);
        }

        void Update()
        {
            foreach (var t in tweens.ToList())
                if (t.step())
                    tweens.Remove(t);
        }
    }
}
