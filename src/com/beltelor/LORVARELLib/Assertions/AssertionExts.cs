/*
 * Argument guards: requireNotEmpty throws ArgumentException with the caller's message when the
 * collection has no elements.
 */
using System;
using System.Collections.Generic;

namespace com.beltelor.LORVARELLib.Assertions {
  public static class AssertionExts {
    public static void requireNotEmpty<A>(this ICollection<A> c, string message) {
      if (c.Count == 0) throw new ArgumentException(message);
    }
  }
}
