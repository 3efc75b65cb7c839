// Stand-in for the DOTween tweening library (DG.Tweening): the tweens that src/ starts on a
// Transform, moving it evenly over the engine's frame time. A hidden object, kept across scene
// loads, advances them each frame; the tween of a destroyed object stops.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum RotateMode { Fast, FastBeyond360 }

    public class Tween
    {
        readonly Transform target;
        readonly Func<Transform, Vector3> get;
        readonly Action<Transform, Vector3> set;
        readonly Vector3 to;
        readonly float duration;
        Vector3 from;
        float delay;
        int frames, loops = 1;
        bool started;
        Action onStart, onComplete;

        internal Tween(Transform target, Func<Transform, Vector3> get, Action<Transform, Vector3> set, Vector3 to, float duration)
        {
            this.target = target;
            this.get = get;
            this.set = set;
            this.to = to;
            this.duration = duration;
            TweenRunner.tweens.Add(this);
            TweenRunner.Wake();
        }

        public Tween OnStart(Action action)
        {
            onStart = action;
            return this;
        }

        public Tween OnComplete(Action action)
        {
            onComplete = action;
            return this;
        }

        public Tween SetDelay(float seconds)
        {
            delay = seconds;
            return this;
        }

        /// <summary>-1 restarts the tween from its start value endlessly.</summary>
        public Tween SetLoops(int count)
        {
            loops = count;
            return this;
        }

        /// <summary>Advances one frame; false once the tween is over.</summary>
        internal bool Step()
        {
            if (target == null)
                return false;
            float played = ++frames * Engine.FrameTime - delay;
            if (played < -0.0001f)
                return true;
            if (!started)
            {
                started = true;
                from = get(target);
                onStart?.Invoke();
            }
            if (played < duration - 0.0001f)
            {
                set(target, from + (to - from) * (played / duration));
                return true;
            }
            set(target, to);
            // Only -1 repeats here; any other count plays once, while DOTween plays the tween that
            // many times.
            if (loops == -1)
            {
                frames = (int)Math.Round(delay / Engine.FrameTime);
                return true;
            }
            onComplete?.Invoke();
            return false;
        }
    }

    class TweenRunner : MonoBehaviour
    {
        internal static readonly List<Tween> tweens = new List<Tween>();
        static TweenRunner runner;

        internal static void Wake()
        {
            if (runner == null)
            {
                var go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                runner = go.AddComponent<TweenRunner>();
            }
        }

        void Update()
        {
            foreach (Tween tween in tweens.ToArray())
                if (!tween.Step())
                    tweens.Remove(tween);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return new Tween(target, t => t.position, (t, v) => t.position = v, endValue, duration);
        }

        public static Tween DOMoveX(this Transform target, float endValue, float duration)
        {
            return new Tween(target, t => new Vector3(t.position.x, 0, 0), (t, v) => t.position = new Vector3(v.x, t.position.y, t.position.z), new Vector3(endValue, 0, 0), duration);
        }

        public static Tween DOScale(this Transform target, float endValue, float duration)
        {
            return new Tween(target, t => t.localScale, (t, v) => t.localScale = v, new Vector3(endValue, endValue, endValue), duration);
        }

        /// <summary>Fast turns each angle the shorter way round, never more than 180 degrees;
        /// FastBeyond360 turns it straight from the current angle to the end one.</summary>
        public static Tween DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Func<Transform, Vector3> get = t => t.eulerAngles;
            if (mode == RotateMode.Fast)
                get = t => endValue - Shorter(endValue - t.eulerAngles);
            return new Tween(target, get, (t, v) => t.eulerAngles = v, endValue, duration);
        }

        static Vector3 Shorter(Vector3 turn)
        {
            return turn - new Vector3((float)Math.Round(turn.x / 360) * 360, (float)Math.Round(turn.y / 360) * 360, (float)Math.Round(turn.z / 360) * 360);
        }
    }
}
