// Stand-in for DOTween (DG.Tweening; the plugin is not on this machine): the few transform tweens
// the game uses, advanced once a frame by the engine stand-in with scaled Time.deltaTime.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, InQuad, OutQuad, OutBack }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static bool subscribed;

        internal static void Add(Tween tween)
        {
            if (!subscribed)
            {
                EngineHost.OnFrame += OnFrame;
                subscribed = true;
            }
            tweens.Add(tween);
        }

        static void OnFrame() { Advance(Time.deltaTime); }

        // Moves every live tween on by dt seconds; tweens made meanwhile start next frame.
        internal static void Advance(float dt)
        {
            foreach (var tween in tweens.ToArray())
            {
                if (!tween.killed) tween.Step(dt);
            }
            tweens.RemoveAll(t => t.killed);
        }

        // Called by EngineHost.Reset: every tween goes without callbacks.
        internal static void ResetAll()
        {
            foreach (var tween in tweens) tween.killed = true;
            tweens.Clear();
            EngineHost.OnFrame -= OnFrame;
            subscribed = false;
        }
    }

    public abstract class Tween
    {
        internal bool killed;

        internal abstract void Step(float dt);
    }

    public class Tweener : Tween
    {
        readonly Transform target;
        readonly float duration;
        readonly System.Func<Transform, Vector3> getter;
        readonly System.Action<Transform, Vector3> setter;
        Vector3 start;
        readonly Vector3 end;
        bool started;
        float elapsed;
        Ease ease = Ease.OutQuad; // DOTween's default ease
        TweenCallback onComplete;

        internal Tweener(Transform target, Vector3 end, float duration,
            System.Func<Transform, Vector3> getter, System.Action<Transform, Vector3> setter)
        {
            this.target = target;
            this.end = end;
            this.duration = duration;
            this.getter = getter;
            this.setter = setter;
            DOTween.Add(this);
        }

        public Tweener SetEase(Ease ease) { this.ease = ease; return this; }

        public Tweener OnComplete(TweenCallback action) { onComplete = action; return this; }

        internal override void Step(float dt)
        {
            if (target == null) { killed = true; return; } // its object was destroyed
            if (!started)
            {
                // As in DOTween, the start value is read when the tween starts (its first update).
                start = getter(target);
                started = true;
            }
            elapsed += dt;
            float t = duration <= 0f ? 1f : Mathf.Clamp01(elapsed / duration);
            setter(target, Vector3.LerpUnclamped(start, end, Evaluate(ease, t)));
            if (t >= 1f)
            {
                killed = true;
                if (onComplete != null) onComplete();
            }
        }

        static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.InQuad: return t * t;
                case Ease.OutQuad: return -t * (t - 2f);
                case Ease.OutBack:
                    const float s = 1.70158f;
                    t -= 1f;
                    return t * t * ((s + 1f) * t + s) + 1f;
                default: return t;
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, endValue, duration, t => t.localScale, (t, v) => t.localScale = v);
        }

        // Only y moves; x and z keep whatever they are each frame.
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, new Vector3(0f, endValue, 0f), duration,
                t => t.localPosition,
                (t, v) => { Vector3 p = t.localPosition; p.y = v.y; t.localPosition = p; });
        }
    }
}
