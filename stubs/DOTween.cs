// Stand-in for DOTween (DG.Tweening): tweens of a transform that run on the engine's frames and end
// on their start value; sequences that append and join them.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tween
    {
        internal float duration, elapsed;
        internal Action<float> apply;
        internal int loops = 1;
        TweenCallback complete;

        public Tween SetLoops(int loops) { this.loops = loops; return this; }
        public Tween OnComplete(TweenCallback action) { complete = action; return this; }

        /// <summary>Moves on by dt; true once all loops have ended.</summary>
        internal virtual bool Step(float dt)
        {
            elapsed += dt;
            if (elapsed < duration) { apply(elapsed / duration); return false; }
            apply(1);
            if (loops > 0 && --loops == 0) { complete?.Invoke(); return true; }
            elapsed = 0;
            return false;
        }
    }

    public class Tweener : Tween { }

    public class Sequence : Tween
    {
        List<List<Tween>> groups = new List<List<Tween>>();

        public Sequence Append(Tween t) { DOTween.Runner.tweens.Remove(t); groups.Add(new List<Tween> { t }); return this; }
        public Sequence Join(Tween t) { DOTween.Runner.tweens.Remove(t); groups[groups.Count - 1].Add(t); return this; }

        internal override bool Step(float dt)
        {
            if (groups.Count > 0)
            {
                groups[0].RemoveAll(t => t.Step(dt));
                if (groups[0].Count == 0) groups.RemoveAt(0);
            }
            if (groups.Count > 0) return false;
            duration = 0;
            apply = t => { };
            return base.Step(dt);
        }
    }

    public class DOTweenRunner : MonoBehaviour
    {
        internal List<Tween> tweens = new List<Tween>();
        void Update() { tweens.RemoveAll(t => t.Step(Time.deltaTime)); }
    }

    public static class DOTween
    {
        static DOTweenRunner runner;

        internal static DOTweenRunner Runner
        {
            get
            {
                if (runner == null) runner = new GameObject("[DOTween]").AddComponent<DOTweenRunner>();
                return runner;
            }
        }

        public static Sequence Sequence() { return Add(new Sequence()); }

        internal static T Add<T>(T t) where T : Tween { Runner.tweens.Add(t); return t; }
    }

    public static class ShortcutExtensions
    {
        /// <summary>A wave of the given strength that fades out, added to the start value.</summary>
        static Tweener Punch(float duration, int vibrato, Action<float> apply)
        {
            return DOTween.Add(new Tweener { duration = duration, apply = t => apply(t >= 1 ? 0 : (float)Math.Sin(t * Math.PI * 2 * Math.Max(vibrato, 1)) * (1 - t)) });
        }

        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            var start = target.localScale;
            return Punch(duration, vibrato, k => target.localScale = start + punch * k);
        }

        public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            var start = target.localPosition;
            return Punch(duration, vibrato, k => target.localPosition = start + punch * k);
        }

        public static Tweener DOShakeRotation(this Transform target, float duration, float strength = 90, int vibrato = 10, float randomness = 90)
        {
            var start = target.localEulerAngles;
            return Punch(duration, vibrato, k => target.localEulerAngles = start + new Vector3(0, 0, strength * k * UnityEngine.Random.Range(-1f, 1f)));
        }
    }
}
