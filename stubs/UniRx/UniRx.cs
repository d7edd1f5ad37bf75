// Stand-in for the UniRx library (namespace UniRx), written for this project from its callers in src/. The operators are
// carried by System.Reactive; the schedulers and ObservableWWW run once a frame on the engine stand-in's frame loop (frame Time).
using System;
using System.Collections.Generic;
using System.Net;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using UnityEngine;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
	public static class Scheduler
	{
		/// Frame-loop scheduler on scaled time (Time.time); the default for Timeout and OnErrorRetry.
		public static readonly IScheduler MainThread = new FrameScheduler(false);
		/// Frame-loop scheduler on real frame time (Time.unscaledTime).
		public static readonly IScheduler MainThreadIgnoreTimeScale = new FrameScheduler(true);

		class FrameScheduler : IScheduler
		{
			bool ignoreTimeScale;
			public FrameScheduler(bool ignoreTimeScale) { this.ignoreTimeScale = ignoreTimeScale; }
			public DateTimeOffset Now { get { return new DateTimeOffset(TimeSpan.FromSeconds(ignoreTimeScale ? Time.unscaledTime : Time.time).Ticks, TimeSpan.Zero); } }
			public IDisposable Schedule<TState>(TState state, Func<IScheduler, TState, IDisposable> action) { return Schedule(state, TimeSpan.Zero, action); }
			public IDisposable Schedule<TState>(TState state, DateTimeOffset dueTime, Func<IScheduler, TState, IDisposable> action) { return Schedule(state, dueTime - Now, action); }

			/// Checks once a frame until the time is due, then runs the action on the frame loop.
			public IDisposable Schedule<TState>(TState state, TimeSpan dueTime, Func<IScheduler, TState, IDisposable> action)
			{
				DateTimeOffset due = Now + dueTime;
				SingleAssignmentDisposable work = new SingleAssignmentDisposable();
				BooleanDisposable cancel = new BooleanDisposable();
				MainThreadDispatcher.EveryFrame(() =>
				{
					if (cancel.IsDisposed) return true;
					if (Now < due) return false;
					work.Disposable = action(this, state);
					return true;
				});
				return new CompositeDisposable(cancel, work);
			}
		}
	}

	/// Runs the UniRx work once a frame on its own object, as UniRx's dispatcher does; a reset engine drops the earlier game's work.
	class MainThreadDispatcher : MonoBehaviour
	{
		static MainThreadDispatcher current;
		List<Func<bool>> work = new List<Func<bool>>();

		/// Calls step once a frame until it returns true.
		public static void EveryFrame(Func<bool> step)
		{
			if (current == null) current = new GameObject("MainThreadDispatcher").AddComponent<MainThreadDispatcher>();
			current.work.Add(step);
		}

		void Update()
		{
			foreach (Func<bool> step in work.ToArray())
			{
				work.Remove(step);
				if (!step()) work.Add(step);
			}
		}
	}

	public class WWWErrorException : Exception
	{
		public bool HasResponse { get; private set; }
		public string Text { get; private set; }
		public HttpStatusCode StatusCode { get; private set; }
		public Dictionary<string, string> ResponseHeaders { get; private set; }

		/// The status code is read from the start of the error text, such as "404 Not Found".
		public WWWErrorException(WWW www) : base(www.error)
		{
			Text = www.text;
			ResponseHeaders = www.responseHeaders;
			int code;
			HasResponse = int.TryParse(www.error.Split(' ')[0], out code);
			if (HasResponse) StatusCode = (HttpStatusCode)code;
		}
	}

	public static class ObservableWWW
	{
		public static IObservable<string> Get(string url) { return GetWWW(url, null, null).Select(www => www.text); }
		public static IObservable<string> Post(string url, WWWForm form) { return PostWWW(url, form, null, null).Select(www => www.text); }

		/// No progress is reported: the game never passes a progress.
		public static IObservable<WWW> GetWWW(string url, Dictionary<string, string> headers, IProgress<float> progress)
		{
			return Fetch(() => new WWW(url, null, headers));
		}

		public static IObservable<WWW> PostWWW(string url, WWWForm form, Dictionary<string, string> headers, IProgress<float> progress)
		{
			return Fetch(() =>
			{
				Dictionary<string, string> all = new Dictionary<string, string>(form.headers);
				if (headers != null) foreach (KeyValuePair<string, string> pair in headers) all[pair.Key] = pair.Value;
				return new WWW(url, form.data, all);
			});
		}

		/// Each subscription starts a request and polls it once a frame; an HTTP or connection error ends in WWWErrorException.
		static IObservable<WWW> Fetch(Func<WWW> start)
		{
			return Rx.Create<WWW>(observer =>
			{
				WWW www = start();
				BooleanDisposable cancel = new BooleanDisposable();
				MainThreadDispatcher.EveryFrame(() =>
				{
					if (cancel.IsDisposed) return true;
					if (!www.isDone) return false;
					if (www.error != null) observer.OnError(new WWWErrorException(www));
					else
					{
						observer.OnNext(www);
						observer.OnCompleted();
					}
					return true;
				});
				return cancel;
			});
		}
	}

	public static class Observable
	{
		/// Ticks at each whole period of the scheduler's clock since subscribing, checked once a frame.
		public static IObservable<long> Interval(TimeSpan period, IScheduler scheduler)
		{
			return Rx.Create<long>(observer =>
			{
				DateTimeOffset next = scheduler.Now + period;
				long count = 0;
				BooleanDisposable cancel = new BooleanDisposable();
				MainThreadDispatcher.EveryFrame(() =>
				{
					if (cancel.IsDisposed) return true;
					if (scheduler.Now >= next)
					{
						next += period;
						observer.OnNext(count++);
					}
					return false;
				});
				return cancel;
			});
		}

		/// Emits one array of each source's last value once all complete; a source that completed empty leaves null.
		public static IObservable<T[]> WhenAll<T>(params IObservable<T>[] sources)
		{
			return Rx.Create<T[]>(observer =>
			{
				T[] values = new T[sources.Length];
				int remaining = sources.Length;
				CompositeDisposable subscriptions = new CompositeDisposable();
				if (remaining == 0) { observer.OnNext(values); observer.OnCompleted(); }
				for (int i = 0; i < sources.Length; i++)
				{
					int index = i;
					subscriptions.Add(sources[i].Subscribe(new AnonymousObserver<T>(
						x => values[index] = x,
						ex => { subscriptions.Dispose(); observer.OnError(ex); },
						() => { if (--remaining == 0) { observer.OnNext(values); observer.OnCompleted(); } })));
				}
				return subscriptions;
			});
		}

		public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate) { return Rx.Where(source, predicate); }
		public static IObservable<TResult> Select<T, TResult>(this IObservable<T> source, Func<T, TResult> selector) { return Rx.Select(source, selector); }

		/// Fails with TimeoutException when no value arrives within dueTime of frame time.
		public static IObservable<T> Timeout<T>(this IObservable<T> source, TimeSpan dueTime) { return Rx.Timeout(source, dueTime, Scheduler.MainThread); }

		/// On an error of type TException calls onError, then subscribes again after delay, at most retryCount times; the
		/// error after the last retry goes on.
		public static IObservable<T> OnErrorRetry<T, TException>(this IObservable<T> source, Action<TException> onError, int retryCount, TimeSpan delay) where TException : Exception
		{
			return Rx.Defer(() =>
			{
				int retries = 0;
				IObservable<T> attempt = null;
				attempt = Rx.Catch(source, (TException ex) =>
				{
					onError(ex);
					return retries++ < retryCount ? Rx.DelaySubscription(attempt, delay, Scheduler.MainThread) : Rx.Throw<T>(ex);
				});
				return attempt;
			});
		}

		/// An error of type TException is passed to errorAction and the stream completes without OnError.
		public static IObservable<T> CatchIgnore<T, TException>(this IObservable<T> source, Action<TException> errorAction) where TException : Exception
		{
			return Rx.Catch(source, (TException ex) => { errorAction(ex); return Rx.Empty<T>(); });
		}

		/// Used where src/ imports UniRx but not System; where System is imported, System.Reactive's own Subscribe is the better
		/// match for one or two arguments (this one fills a default), so the two never clash there.
		public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError = null, Action onCompleted = null)
		{
			return source.Subscribe(new AnonymousObserver<T>(onNext, onError ?? (ex => { throw ex; }), onCompleted ?? (() => { })));
		}
	}
}
