/*
 * Helpers callable on any value: wrap it in an Option, build an Option only when a condition
 * holds, turn it into a one-element sequence, apply a function inline, or cast it explicitly.
 */
using System.Collections.Generic;
using com.beltelor.LORVARELLib.Functional;

namespace com.beltelor.LORVARELLib.Extensions {
  public static class AnyExts {
    public static Option<A> some<A>(this A a) => F.some(a);
    /// <summary>Some(a) only when the condition holds.</summary>
    public static Option<A> opt<A>(this bool condition, A a) => condition ? F.some(a) : F.none<A>();
    public static IEnumerable<A> Yield<A>(this A a) { yield return a; }
    /// <summary>
    /// Lets a function sit in a call chain, e.g. 3.mapVal(x =&gt; x * 2) gives 6.
    /// </summary>
    public static B mapVal<A, B>(this A a, Fn<A, B> f) => f(a);
    public static Cast cast(this object o) => new Cast(o);

    public struct Cast {
      readonly object o;
      public Cast(object o) { this.o = o; }
      /// <summary>Throws when the object is no A.</summary>
      public A to<A>() => (A) o;
    }
  }
}
