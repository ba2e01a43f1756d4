/*
 * Equality and ordering comparers. Two compare values of T by reading their raw bits as an int or
 * a long, and two handle KeyValuePair by passing key and value to their default comparers. The
 * bit-based comparers never call T's own Equals: two values are equal exactly when their bit
 * patterns in the converter's field match.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Smooth.Collections;

namespace Smooth.Compare.Comparers {
  public class Blittable32EqComparer<T> : EqComparer<T> {
    /// <summary>
    /// The setter writes T over the storage of value, so reading value afterwards gives T's bits as
    /// an int.
    /// </summary>
    internal struct Converter {
      public int value;
      public T t { set => Unsafe.As<int, T>(ref this.value) = value; }
    }

    public override bool Equals(T t1, T t2) {
      var c = new Converter { value = 0, t = t1 };
      var l = c.value;
      // Reusing c overwrites the bits of t1, which were already saved in l.
      c.t = t2;

      return l == c.value;
    }

    public override int GetHashCode(T t) {
      var c = new Converter { value = 0, t = t };
      return c.value;
    }
  }

  public class Blittable64EqComparer<T> : EqComparer<T> {
    internal struct Converter {
      public long value;
      public T t { set => Unsafe.As<long, T>(ref this.value) = value; }
    }

    public override bool Equals(T t1, T t2) {
      var c = new Converter { value = 0, t = t1 };
      var l = c.value;
      c.t = t2;

      return l == c.value;
    }

    public override int GetHashCode(T t) {
      var c = new Converter { value = 0, t = t };
      return c.value.GetHashCode();
    }
  }

  public class KeyValuePairComparer<K, V> : Smooth.Collections.Comparer<KeyValuePair<K, V>> {
    public override int Compare(
      KeyValuePair<K, V> l, KeyValuePair<K, V> r
    ) {
      // Orders by key first and uses the value only to break ties, so (1,"b") sorts after (1,"a")
      // but before (2,"a").
      var cmp = Smooth.Collections.Comparer<K>.Default.Compare(l.Key, r.Key);
      return cmp == 0
        ? Smooth.Collections.Comparer<V>.Default.Compare(l.Value, r.Value) : cmp;
    }
  }

  public class KeyValuePairEqComparer<K, V> : EqComparer<KeyValuePair<K, V>> {
    public override bool Equals(KeyValuePair<K, V> l, KeyValuePair<K, V> r) {
      return
        EqComparer<K>.Default.Equals(l.Key, r.Key) &&
        EqComparer<V>.Default.Equals(l.Value, r.Value);
    }

    public override int GetHashCode(KeyValuePair<K, V> kvp) {
      // Worked example: a key hash of 1 and a value hash of 2 give 17*29+1=494, then
      // 494*29+2=14328.
      var hash = 17;
      hash = 29 * hash + EqComparer<K>.Default.GetHashCode(kvp.Key);
      hash = 29 * hash + EqComparer<V>.Default.GetHashCode(kvp.Value);

      return hash;
    }
  }
}
