using System.Collections.Generic;

namespace com.beltelor.LORVARELLib.Functional {
  /// <summary>
  /// A value or none (the default). Enumerates its value, if any. <c>a || b</c> gives a when it
  /// is defined and evaluates b only when a is none.
  /// </summary>
  public struct Option<A> {
    readonly A value;
    public readonly bool isDefined;

    public Option(A value) {
      this.value = value;
      isDefined = true;
    }

    public bool isEmpty => !isDefined;
    /// <summary>Throws on none.</summary>
    public A get => isDefined ? value : throw new IllegalStateException("get on None");
    public A getOrElse(A other) => isDefined ? value : other;
    public B fold<B>(Fn<B> ifNone, Fn<A, B> ifSome) => isDefined ? ifSome(value) : ifNone();
    public Option<B> map<B>(Fn<A, B> f) => isDefined ? F.some(f(value)) : F.none<B>();
    public Option<B> flatMap<B>(Fn<A, Option<B>> f) => isDefined ? f(value) : F.none<B>();
    public Option<A> filter(Fn<A, bool> predicate) => isDefined && predicate(value) ? this : F.none<A>();
    public void each(Act<A> f) { if (isDefined) f(value); }

    public IEnumerator<A> GetEnumerator() {
      if (isDefined) yield return value;
    }

    public static Option<A> operator |(Option<A> a, Option<A> b) => a.isDefined ? a : b;
    public static bool operator true(Option<A> o) => o.isDefined;
    public static bool operator false(Option<A> o) => o.isEmpty;

    public override string ToString() => isDefined ? $"Some({value})" : "None";
  }
}
