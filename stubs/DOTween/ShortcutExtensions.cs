// Stand-in for DOTween: the shortcut and settings extension methods the scripts call.
using System;
using UnityEngine;
using UnityEngine.UI;
using V4 = System.Numerics.Vector4;

namespace DG.Tweening {

	public static class ShortcutExtensions {

		// Complete runs each tween to its end, OnComplete included, before it is dropped.
		public static void DOKill (this Component target, bool complete = false) {
			DOTweenRunner.Kill(target, complete);
		}

		public static Tweener DOFade (this Image target, float endAlpha, float duration) {
			return To(target, () => new V4(target.color.a), v => { Color c = target.color; c.a = v.X; target.color = c; }, new V4(endAlpha), duration);
		}

		public static Tweener DOLocalMove (this Transform target, Vector3 endValue, float duration, bool snapping = false) {
			Tweener t = To(target, () => V(target.localPosition), v => target.localPosition = V3(v), V(endValue), duration);
			t.snap = snapping;
			return t;
		}

		public static Tweener DOLocalMoveY (this Transform target, float endValue, float duration) {
			return To(target, () => new V4(target.localPosition.y), v => { Vector3 p = target.localPosition; p.y = v.X; target.localPosition = p; }, new V4(endValue), duration);
		}

		public static Tweener DOMoveY (this Transform target, float endValue, float duration) {
			return To(target, () => new V4(target.position.y), v => { Vector3 p = target.position; p.y = v.X; target.position = p; }, new V4(endValue), duration);
		}

		public static Tweener DOScale (this Transform target, float endValue, float duration) {
			return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
		}

		public static Tweener DOScale (this Transform target, Vector3 endValue, float duration) {
			return To(target, () => V(target.localScale), v => target.localScale = V3(v), V(endValue), duration);
		}

		public static Tweener DOScaleY (this Transform target, float endValue, float duration) {
			return To(target, () => new V4(target.localScale.y), v => { Vector3 s = target.localScale; s.y = v.X; target.localScale = s; }, new V4(endValue), duration);
		}

		// A new random offset every tick, so vibrato and randomness are not used.
		public static Tweener DOShakeScale (this Transform target, float duration, float strength, int vibrato, float randomness) {
			Tweener t = To(target, () => V(target.localScale), v => target.localScale = V3(v), default(V4), duration);
			t.shake = strength;
			return t;
		}

		// No owner: a material's tween is never dropped.
		public static Tweener DOColor (this Material target, Color endValue, float duration) {
			return To(null, () => C(target.color), v => target.color = new Color(v.X, v.Y, v.Z, v.W), C(endValue), duration);
		}

		static Tweener To (UnityEngine.Object target, Func<V4> get, Action<V4> set, V4 end, float duration) {
			Tweener t = new Tweener { target = target, get = get, set = set, b = end, duration = duration };
			DOTweenRunner.Add(t);
			return t;
		}

		static V4 V (Vector3 v) {
			return new V4(v.x, v.y, v.z, 0);
		}

		static Vector3 V3 (V4 v) {
			return new Vector3(v.X, v.Y, v.Z);
		}

		static V4 C (Color c) {
			return new V4(c.r, c.g, c.b, c.a);
		}
	}

	public static class TweenSettingsExtensions {

		public static T SetUpdate<T> (this T t, bool isIndependentUpdate) where T : Tween {
			t.unscaled = isIndependentUpdate;
			return t;
		}

		// Finished tweens are always dropped.
		public static T SetAutoKill<T> (this T t, bool autoKillOnCompletion = true) where T : Tween {
			return t;
		}

		public static T SetEase<T> (this T t, Ease ease) where T : Tween {
			t.ease = ease;
			return t;
		}

		public static T SetLoops<T> (this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween {
			t.loops = loops;
			t.loopType = loopType;
			return t;
		}

		public static T SetDelay<T> (this T t, float delay) where T : Tween {
			t.delay = delay;
			return t;
		}

		/// <summary>
		/// The target keeps its own value until the first tick after the delay here; DOTween moves
		/// it to the start value at once.
		/// </summary>
		public static T From<T> (this T t) where T : Tween {
			t.from = true;
			return t;
		}

		public static T OnComplete<T> (this T t, Action action) where T : Tween {
			t.onComplete = action;
			return t;
		}

		public static T Play<T> (this T t) where T : Tween {
			t.paused = false;
			return t;
		}
	}
}
