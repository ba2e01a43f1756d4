using System.Collections.Generic;
using System.Collections.Immutable;
using com.beltelor.LORVARELLib.Functional;
using Random = UnityEngine.Random;

namespace com.beltelor.LORVARELLib.Extensions {
  public static class IEnumerableExts {
    public static void each<A>(this IEnumerable<A> e, Act<A> f) {
      foreach (var a in e) f(a);
    }

    public static string mkString(this IEnumerable<string> e, string separator) => string.Join(separator, e);
    /// <summary>Like "[a, b]".</summary>
    public static string asString<A>(this IEnumerable<A> e) => $"[{string.Join(", ", e)}]";
    public static HashSet<A> toHashSet<A>(this IEnumerable<A> e) => new HashSet<A>(e);

    public static Option<A> find<A>(this IEnumerable<A> e, Fn<A, bool> predicate) {
      foreach (var a in e) if (predicate(a)) return F.some(a);
      return F.none<A>();
    }

    /// <summary>The values that f gives, skipping its nones.</summary>
    public static IEnumerable<B> collect<A, B>(this IEnumerable<A> e, Fn<A, Option<B>> f) {
      foreach (var a in e) foreach (var b in f(a)) yield return b;
    }

    public static bool isEmpty<A>(this ICollection<A> c) => c.Count == 0;
    public static bool nonEmpty<A>(this ImmutableArray<A> a) => !a.IsEmpty;

    /// <summary>A random element; none when the list is empty.</summary>
    public static Option<A> random<A>(this IList<A> list) =>
      list.Count == 0 ? F.none<A>() : F.some(list[Random.Range(0, list.Count)]);
  }

  public static class IListExts {
    /// <summary>None when the index is out of range. Not an extension, so it can be imported with using static.</summary>
    public static Option<A> get<A>(IList<A> list, int index) =>
      index >= 0 && index < list.Count ? F.some(list[index]) : F.none<A>();
  }

  public static class IDictionaryExts {
    /// <summary>Throws for a missing key.</summary>
    public static V a<K, V>(this IDictionary<K, V> d, K key) => d[key];
    public static Option<V> get<K, V>(this IDictionary<K, V> d, K key) =>
      d.TryGetValue(key, out var v) ? F.some(v) : F.none<V>();
  }
}
