using System;
using System.Collections.Generic;

namespace com.beltelor.LORVARELLib.Functional {
  public static class F {
    public static readonly Unit unit = new Unit();

    public static Option<A> none<A>() => new Option<A>();
    public static Option<A> some<A>(A value) => new Option<A>(value);
    /// <summary>None for null.</summary>
    public static Option<A> opt<A>(A value) => value == null ? none<A>() : some(value);
    public static Tpl<A, B> t<A, B>(A a, B b) => new Tpl<A, B>(a, b);
    public static List<A> emptyList<A>() => new List<A>();
    /// <summary>Throws; typed so it can stand where a value is expected.</summary>
    public static A throws<A>(Exception e) => throw e;

    /// <summary>Runs f, keeping what it throws as the failure.</summary>
    public static Try<A> doTry<A>(Fn<A> f) {
      try { return new Try<A>(f()); }
      catch (Exception e) { return new Try<A>(e); }
    }
  }
}
