using System.Collections;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Reactive;
using UnityEngine;

namespace com.beltelor.LORVARELLib.Concurrent {
  public static class FutureExts {
    /// <summary>Right with the value, or Left from onTimeout if it did not come within the seconds (game time).</summary>
    public static Future<Either<B, A>> timeout<A, B>(this Future<A> f, float seconds, Fn<B> onTimeout) {
      var result = Future<Either<B, A>>.async(out var p);
      f.onComplete(a => { if (!result.isCompleted) p.complete(Either<B, A>.Right(a)); });
      ASync.WithDelay(seconds, () => { if (!result.isCompleted) p.complete(Either<B, A>.Left(onTimeout())); });
      return result;
    }

    /// <summary>Completes when the request is done: Left when it has an error.</summary>
    public static Future<Either<WWWError, WWW>> wwwFuture(this WWW www) {
      var result = Future<Either<WWWError, WWW>>.async(out var p);
      ASync.StartCoroutine(waitFor(www, p));
      return result;
    }

    static IEnumerator waitFor(WWW www, Promise<Either<WWWError, WWW>> p) {
      while (!www.isDone) yield return null;
      p.complete(
        string.IsNullOrEmpty(www.error)
          ? Either<WWWError, WWW>.Right(www) : Either<WWWError, WWW>.Left(new WWWError(www))
      );
    }

    /// <summary>An already completed future.</summary>
    public static Future<Option<A>> toFuture<A>(this Option<A> opt) {
      var result = Future<Option<A>>.async(out var p);
      p.complete(opt);
      return result;
    }

    /// <summary>Completes with the first event, then unsubscribes.</summary>
    public static Future<A> toFuture<A>(this IObservable<A> o) {
      var result = Future<A>.async(out var p);
      Subscription sub = null;
      sub = o.subscribe(a => {
        if (result.isCompleted) return;
        p.complete(a);
        sub?.unsubscribe();
      });
      if (result.isCompleted) sub.unsubscribe();
      return result;
    }
  }
}
