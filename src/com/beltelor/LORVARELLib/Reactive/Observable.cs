using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.beltelor.LORVARELLib.Reactive {
  public interface IObservable<A> {
    Subscription subscribe(Act<A> onEvent);
  }

  public interface IObserver<A> {
    void push(A value);
  }

  public class Subscription {
    readonly Action onUnsubscribe;
    public Subscription(Action onUnsubscribe) { this.onUnsubscribe = onUnsubscribe; }
    public void unsubscribe() => onUnsubscribe();
  }

  /// <summary>Hands what its subclass submits to every current subscriber.</summary>
  public class Observable<A> : IObservable<A> {
    readonly List<Act<A>> subscribers = new List<Act<A>>();

    public virtual Subscription subscribe(Act<A> onEvent) {
      subscribers.Add(onEvent);
      return new Subscription(() => subscribers.Remove(onEvent));
    }

    protected void submit(A value) {
      foreach (var s in subscribers.ToArray()) s(value);
    }
  }

  public static class ObservableExts {
    /// <summary>Each subscriber subscribes to the source, so it sees what the source gives at once.</summary>
    public static IObservable<A> filter<A>(this IObservable<A> o, Fn<A, bool> predicate) =>
      new Derived<A>(f => o.subscribe(a => { if (predicate(a)) f(a); }));

    /// <summary>Passes an event only when <paramref name="seconds"/> of game time passed since the last one passed.</summary>
    public static IObservable<A> onceEvery<A>(this IObservable<A> o, float seconds) {
      var last = float.NegativeInfinity;
      return o.filter(_ => {
        if (Time.time < last + seconds) return false;
        last = Time.time;
        return true;
      });
    }

    class Derived<A> : IObservable<A> {
      readonly Fn<Act<A>, Subscription> subscribeFn;
      public Derived(Fn<Act<A>, Subscription> subscribeFn) { this.subscribeFn = subscribeFn; }
      public Subscription subscribe(Act<A> onEvent) => subscribeFn(onEvent);
    }
  }
}
