using System.Collections;
using System.Collections.Generic;

namespace com.beltelor.LORVARELLib.Collection {
  /// <summary>A one-to-one map, looked up either way; an unknown key throws.</summary>
  public class BiMap<A, B> : IEnumerable {
    readonly Dictionary<A, B> aToB = new Dictionary<A, B>();
    readonly Dictionary<B, A> bToA = new Dictionary<B, A>();

    /// <summary>Throws when either value is already in the map.</summary>
    public void Add(A a, B b) {
      aToB.Add(a, b);
      bToA.Add(b, a);
    }

    public B this[A a] => aToB[a];
    public A this[B b] => bToA[b];

    public IEnumerator GetEnumerator() => aToB.GetEnumerator();
  }
}
