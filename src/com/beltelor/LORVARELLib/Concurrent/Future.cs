using System.Collections.Generic;
using com.beltelor.LORVARELLib.Functional;

namespace com.beltelor.LORVARELLib.Concurrent {
  /// <summary>A value that arrives later, at most once, through its <see cref="Promise{A}"/>.</summary>
  public class Future<A> {
    readonly List<Act<A>> listeners = new List<Act<A>>();
    public Option<A> value { get; private set; }
    public bool isCompleted => value.isDefined;

    Future() {}

    public static Future<A> async(out Promise<A> promise) {
      var f = new Future<A>();
      promise = new Promise<A>(f);
      return f;
    }

    /// <summary>Runs f with the value now if it is here, else once it arrives.</summary>
    public void onComplete(Act<A> f) {
      if (isCompleted) f(value.get);
      else listeners.Add(f);
    }

    public Future<B> map<B>(Fn<A, B> f) {
      var result = Future<B>.async(out var p);
      onComplete(a => p.complete(f(a)));
      return result;
    }

    internal void complete(A a) {
      if (isCompleted) throw new IllegalStateException($"Future already completed with {value.get}, can't complete with {a}");
      value = F.some(a);
      foreach (var l in listeners) l(a);
      listeners.Clear();
    }
  }

  public class Promise<A> {
    readonly Future<A> future;
    internal Promise(Future<A> future) { this.future = future; }
    /// <summary>Throws if the future is already completed.</summary>
    public void complete(A a) => future.complete(a);
  }
}
