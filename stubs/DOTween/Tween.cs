// Stand-in for DOTween: Tween, Tweener, Ease, LoopType and the hidden runner that ticks tweens.
using System;
using System.Collections.Generic;
using UnityEngine;
using V4 = System.Numerics.Vector4;

namespace DG.Tweening {

	public enum Ease { Linear, OutCubic, OutElastic, InElastic }

	public enum LoopType { Restart, Yoyo }

	public class Tween {

		internal UnityEngine.Object target;
		internal float duration, delay, time;
		internal int loops = 1;
		internal readonly int frame = Time.frameCount;
		internal LoopType loopType;
		/// <summary>
		/// An unset ease stays Linear, the enum's first value, while DOTween's own default ease is
		/// OutQuad.
		/// </summary>
		internal Ease ease;
		internal bool unscaled, from, started, paused, done;
		internal Action onComplete;

		public bool IsPlaying () {
			return !done && !paused;
		}

		public void Kill () {
			done = true;
		}

		void Open () {
			if (started) return;
			started = true;
			Begin();
		}

		internal virtual void Begin () {
		}

		internal virtual void Apply (float t) {
		}

		// Returns false once the tween has completed, been killed or lost its target.
		internal bool Tick () {
			if (!ReferenceEquals(target, null) && target == null) done = true;
			if (done) return false;
			if (paused || frame == Time.frameCount) return true;
			time += unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
			float p = time - delay;
			if (p < 0) return true;
			Open();
			if (duration <= 0 || loops >= 0 && p >= duration * loops) {
				Complete();
				return false;
			}
			int l = (int)(p / duration);
			float f = p / duration - l;
			Apply(Curve(loopType == LoopType.Yoyo && l % 2 == 1 ? 1 - f : f));
			return true;
		}

		// Jumps to where the last loop ends and calls OnComplete.
		internal void Complete () {
			Open();
			Apply(loopType == LoopType.Yoyo && (Math.Max(loops, 1) - 1) % 2 == 1 ? 0 : 1);
			done = true;
			if (onComplete != null) onComplete();
		}

		float Curve (float t) {
			const float p = 0.3f;
			if (t <= 0 || t >= 1) return t;
			switch (ease) {
			case Ease.OutCubic: return 1 - (1 - t) * (1 - t) * (1 - t);
			case Ease.OutElastic: return MathF.Pow(2, -10 * t) * MathF.Sin((t - p / 4) * 2 * MathF.PI / p) + 1;
			case Ease.InElastic: return -MathF.Pow(2, 10 * (t - 1)) * MathF.Sin((t - 1 - p / 4) * 2 * MathF.PI / p);
			}
			return t;
		}
	}

	// Tweens any value that maps to 4 floats through a getter and a setter.
	public class Tweener : Tween {

		internal Func<V4> get;
		internal Action<V4> set;
		internal V4 a, b;
		internal bool snap;
		internal float shake;

		internal override void Begin () {
			a = get();
			if (shake > 0) b = a;
			if (from) {
				V4 e = b;
				b = a;
				a = e;
			}
		}

		internal override void Apply (float t) {
			V4 v = a + (b - a) * t;
			if (shake > 0 && t < 1) v += new V4(Rnd(), Rnd(), Rnd(), 0) * shake * (1 - t);
			if (snap) v = new V4(MathF.Round(v.X), MathF.Round(v.Y), MathF.Round(v.Z), MathF.Round(v.W));
			set(v);
		}

		static float Rnd () {
			return UnityEngine.Random.Range(-1f, 1f);
		}
	}

	class DOTweenRunner : MonoBehaviour {

		static DOTweenRunner current;
		readonly List<Tween> tweens = new List<Tween>();

		internal static void Add (Tween t) {
			if (current == null) {
				GameObject go = new GameObject("[DOTween]");
				DontDestroyOnLoad(go);
				current = go.AddComponent<DOTweenRunner>();
			}
			current.tweens.Add(t);
		}

		internal static void Kill (UnityEngine.Object target, bool complete) {
			if (current == null) return;
			foreach (Tween t in current.tweens.ToArray())
				if (!t.done && ReferenceEquals(t.target, target)) {
					if (complete) t.Complete();
					else t.Kill();
				}
		}

		void Update () {
			foreach (Tween t in tweens.ToArray())
				if (!t.Tick()) tweens.Remove(t);
		}
	}
}
