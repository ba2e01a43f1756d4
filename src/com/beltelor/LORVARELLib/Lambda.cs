/*
 * Wraps a two-argument comparison delegate as an IComparer, so a lambda can be passed to APIs that
 * expect IComparer; Compare simply calls the delegate.
 */
using System.Collections.Generic;

namespace com.beltelor.LORVARELLib {
  public static class Lambda {
    public static IComparer<A> comparer<A>(Fn<A, A, int> comparer) { return new Comparer<A>(comparer); }

    class Comparer<A> : IComparer<A> {
      readonly Fn<A, A, int> comparer;
      public Comparer(Fn<A, A, int> comparer) { this.comparer = comparer; }

      public int Compare(A x, A y) { return comparer(x, y); }
    }
  }
}
