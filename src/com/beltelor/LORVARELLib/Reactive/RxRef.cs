using com.beltelor.LORVARELLib.Functional;

namespace com.beltelor.LORVARELLib.Reactive {
  /// <summary>A value that changes; a new subscriber gets the current value at once.</summary>
  public interface IRxVal<A> : IObservable<A> {
    A value { get; }
  }

  /// <summary>Every set is pushed, an equal value too.</summary>
  public interface IRxRef<A> : IRxVal<A> {
    new A value { get; set; }
    /// <summary>This value, read-only.</summary>
    IRxVal<A> asVal { get; }
  }

  public static class RxRef {
    public static IRxRef<A> a<A>(A initial) => new RxRef<A>(initial);
  }

  class RxRef<A> : Observable<A>, IRxRef<A> {
    A _value;

    public RxRef(A value) { _value = value; }

    public A value {
      get => _value;
      set {
        _value = value;
        submit(value);
      }
    }

    public IRxVal<A> asVal => this;

    public override Subscription subscribe(Act<A> onEvent) {
      var sub = base.subscribe(onEvent);
      onEvent(_value);
      return sub;
    }
  }

  public static class RxValExts {
    /// <summary>Follows the value that f gives for the current source value; none while the source is none.</summary>
    public static IRxVal<Option<B>> optFlatMap<A, B>(this IRxVal<Option<A>> source, Fn<A, IRxVal<Option<B>>> f) {
      var result = RxRef.a(F.none<B>());
      Subscription inner = null;
      source.subscribe(opt => {
        inner?.unsubscribe();
        inner = null;
        if (opt.isDefined) inner = f(opt.get).subscribe(b => result.value = b);
        else result.value = F.none<B>();
      });
      return result;
    }

    public static IRxVal<Option<A>> extract<A>(this Option<IRxVal<A>> opt) {
      var result = RxRef.a(F.none<A>());
      foreach (var rx in opt) rx.subscribe(a => result.value = F.some(a));
      return result;
    }
  }
}
