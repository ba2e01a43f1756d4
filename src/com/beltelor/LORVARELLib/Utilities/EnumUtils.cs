/*
 * Lists every value of enum type T, already cast to T, in Enum.GetValues order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace com.beltelor.LORVARELLib.Utilities {
	public static class EnumUtils {
    public static IEnumerable<T> GetValues<T>() {
      return Enum.GetValues(typeof(T)).Cast<T>();
    }
  }
}
