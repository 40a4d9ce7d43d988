using UnityEngine;
using UniRx;
using System;
using System.Collections;

class WWWHelper
{
	public static IObservable<string> GetWWW(string url)
	{
		// Disposing the subscription cancels the request, and nothing is emitted after that.
		return Observable.FromCoroutine<string>((observer, cancellationToken) => GetWWWCore(url, observer, cancellationToken));
	}

	static IEnumerator GetWWWCore(string url, IObserver<string> observer, CancellationToken cancellationToken)
	{
		using var www = new WWW(url);
		while (!www.isDone && !cancellationToken.IsCancellationRequested)
		{
			yield return null;
		}

		if (cancellationToken.IsCancellationRequested) yield break;

		// A non-null error becomes OnError. Otherwise the text is emitted once, followed by
		// completion.
		if (www.error != null)
		{
			observer.OnError(new Exception(www.error));
		}
		else
		{
			observer.OnNext(www.text);
			observer.OnCompleted();
		}
	}
}
