// Stand-in for DOTween: DOTweenAnimation, a component holding one looping scale tween.
using UnityEngine;

namespace DG.Tweening {

	public class DOTweenAnimation : MonoBehaviour {

		public Vector3 EndValue = new Vector3(1.1f, 1.1f, 1f);
		public float Duration = 0.5f;
		public int Loops = -1;
		public LoopType LoopType = LoopType.Yoyo;
		public Tween tween;

		public void DOPlay () {
			Made().paused = false;
		}

		public void DOPause () {
			Made().paused = true;
		}

		// Made on first use, paused.
		Tween Made () {
			if (tween == null) {
				tween = transform.DOScale(EndValue, Duration).SetLoops(Loops, LoopType);
				tween.paused = true;
			}
			return tween;
		}
	}
}
