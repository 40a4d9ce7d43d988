// Stand-in for UniRx: observables over coroutines on the stand-in player's main thread, the
// operators the scripts chain, and the main-thread dispatcher's queue.
using System;
using System.Collections;
using System.Collections.Concurrent;
using UnityEngine;

namespace UniRx {
	public class CancellationToken {
		public bool IsCancellationRequested { get; internal set; }
	}

	class AnonymousObservable<T> : IObservable<T> {
		Func<IObserver<T>, IDisposable> subscribe;
		public AnonymousObservable(Func<IObserver<T>, IDisposable> subscribe) { this.subscribe = subscribe; }
		public IDisposable Subscribe(IObserver<T> observer) { return subscribe(observer); }
	}

	class AnonymousObserver<T> : IObserver<T> {
		public Action<T> onNext = _ => {};
		public Action<Exception> onError = _ => {};
		public Action onCompleted = () => {};
		public void OnNext(T value) { onNext(value); }
		public void OnError(Exception error) { onError(error); }
		public void OnCompleted() { onCompleted(); }
	}

	class Disposable : IDisposable {
		Action dispose;
		public Disposable(Action dispose) { this.dispose = dispose; }
		public void Dispose() { dispose(); }
	}

	public static class Observable {
		// Disposing the subscription requests cancellation through the token.
		public static IObservable<T> FromCoroutine<T>(Func<IObserver<T>, CancellationToken, IEnumerator> coroutine) {
			return new AnonymousObservable<T>(observer => {
				CancellationToken token = new CancellationToken();
				Player.StartCoroutine(coroutine(observer, token), null);
				return new Disposable(() => token.IsCancellationRequested = true);
			});
		}

		// Each notification is posted to the main thread and runs in a later frame.
		public static IObservable<T> ObserveOnMainThread<T>(this IObservable<T> source) {
			return new AnonymousObservable<T>(observer => source.Subscribe(new AnonymousObserver<T> {
				onNext = x => MainThreadDispatcher.Post(_ => observer.OnNext(x), null),
				onError = e => MainThreadDispatcher.Post(_ => observer.OnError(e), null),
				onCompleted = () => MainThreadDispatcher.Post(_ => observer.OnCompleted(), null)
			}));
		}

		// Fails with a TimeoutException, on the main thread, when no notification comes within dueTime.
		public static IObservable<T> Timeout<T>(this IObservable<T> source, TimeSpan dueTime) {
			return new AnonymousObservable<T>(observer => {
				float last = Time.realtimeSinceStartup;
				bool done = false;
				IDisposable subscription = source.Subscribe(new AnonymousObserver<T> {
					onNext = x => { last = Time.realtimeSinceStartup; if (!done) observer.OnNext(x); },
					onError = e => { if (!done) { done = true; observer.OnError(e); } },
					onCompleted = () => { if (!done) { done = true; observer.OnCompleted(); } }
				});
				Player.StartCoroutine(Watch(() => done, () => last + (float)dueTime.TotalSeconds, () => {
					done = true;
					subscription.Dispose();
					observer.OnError(new TimeoutException());
				}), null);
				return new Disposable(() => { done = true; subscription.Dispose(); });
			});
		}

		static IEnumerator Watch(Func<bool> done, Func<float> deadline, Action expire) {
			while (!done()) {
				if (Time.realtimeSinceStartup > deadline()) {
					expire();
					yield break;
				}
				yield return null;
			}
		}

		public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError) {
			return source.Subscribe(new AnonymousObserver<T> { onNext = onNext, onError = onError });
		}
	}

	public static class ObservableWWW {
		public static IObservable<string> Get(string url) { return Fetch(url, www => www.text); }
		public static IObservable<WWW> GetWWW(string url) { return Fetch(url, www => www); }

		static IObservable<T> Fetch<T>(string url, Func<WWW, T> result) {
			return Observable.FromCoroutine<T>((observer, token) => Fetch(new WWW(url), result, observer, token));
		}

		static IEnumerator Fetch<T>(WWW www, Func<WWW, T> result, IObserver<T> observer, CancellationToken token) {
			while (!www.isDone) {
				if (token.IsCancellationRequested) yield break;
				yield return null;
			}
			if (token.IsCancellationRequested) yield break;
			if (www.error != null) {
				// A failed request arrives here as a plain Exception holding only the error text,
				// unlike UniRx, which raises a WWWErrorException carrying the status code and
				// headers.
				observer.OnError(new Exception(www.error));
			} else {
				observer.OnNext(result(www));
				observer.OnCompleted();
			}
		}
	}

	public class MainThreadDispatcher {
		internal static ConcurrentQueue<(Action<object> action, object state)> queue = new ConcurrentQueue<(Action<object>, object)>();

		// Safe from any thread; never runs inline.
		public static void Post(Action<object> action, object state) { queue.Enqueue((action, state)); }

		// Called by the player at the start of each frame: runs what was posted before it.
		internal static void Drain() {
			for (int n = queue.Count; n > 0 && queue.TryDequeue(out var item); n--) {
				try {
					item.action(item.state);
				} catch (Exception e) {
					Debug.LogException(e);
				}
			}
		}
	}
}
