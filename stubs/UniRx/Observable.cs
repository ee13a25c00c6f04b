// Stand-in for UniRx: Observable.Timer/Interval, Scheduler and Subscribe, ticked by a hidden runner.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx {

	public interface IScheduler {
	}

	public static class Scheduler {

		public static readonly IScheduler MainThreadIgnoreTimeScale = new IgnoreTimeScale();

		class IgnoreTimeScale : IScheduler {
		}
	}

	public static class Observable {

		public static TimerObservable Timer (TimeSpan dueTime, IScheduler scheduler = null) {
			return new TimerObservable { due = (float)dueTime.TotalSeconds, realTime = scheduler == Scheduler.MainThreadIgnoreTimeScale };
		}

		public static TimerObservable Interval (TimeSpan period, IScheduler scheduler) {
			float p = (float)period.TotalSeconds;
			return new TimerObservable { due = p, period = p, realTime = scheduler == Scheduler.MainThreadIgnoreTimeScale };
		}
	}

	// Fires with 0 after due, then (when period > 0) every period with 1, 2...
	public class TimerObservable {

		internal float due, period;
		internal bool realTime;

		public IDisposable Subscribe (Action<long> onNext) {
			TimerSubscription s = new TimerSubscription { source = this, onNext = onNext };
			UniRxRunner.Add(s);
			return s;
		}
	}

	class TimerSubscription : IDisposable {

		internal TimerObservable source;
		internal Action<long> onNext;
		internal bool stopped;
		readonly int frame = Time.frameCount;
		float time;
		long count;

		public void Dispose () {
			stopped = true;
		}

		internal void Tick () {
			if (stopped || frame == Time.frameCount) return;
			time += source.realTime ? Time.unscaledDeltaTime : Time.deltaTime;
			while (!stopped && time >= source.due + count * source.period) {
				if (source.period <= 0) stopped = true;
				onNext(count++);
			}
		}
	}

	class UniRxRunner : MonoBehaviour {

		static UniRxRunner current;
		readonly List<TimerSubscription> timers = new List<TimerSubscription>();

		internal static void Add (TimerSubscription s) {
			if (current == null) {
				GameObject go = new GameObject("[UniRx]");
				DontDestroyOnLoad(go);
				current = go.AddComponent<UniRxRunner>();
			}
			current.timers.Add(s);
		}

		void Update () {
			foreach (TimerSubscription s in timers.ToArray()) s.Tick();
			timers.RemoveAll(s => s.stopped);
		}
	}
}
