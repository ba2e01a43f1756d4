// Stand-in for the Smooth.Foundations library: the comparer bases and the list pool that the game
// uses. The defaults hand on to .NET's own comparers.
using System.Collections.Generic;

namespace Smooth.Collections {
  public abstract class EqComparer<T> : IEqualityComparer<T> {
    public static readonly EqComparer<T> Default = new Dflt();

    public abstract bool Equals(T t1, T t2);
    public abstract int GetHashCode(T t);

    class Dflt : EqComparer<T> {
      public override bool Equals(T t1, T t2) => EqualityComparer<T>.Default.Equals(t1, t2);
      public override int GetHashCode(T t) => EqualityComparer<T>.Default.GetHashCode(t);
    }
  }

  public abstract class Comparer<T> : IComparer<T> {
    public static readonly Comparer<T> Default = new Dflt();

    public abstract int Compare(T l, T r);

    class Dflt : Comparer<T> {
      public override int Compare(T l, T r) => System.Collections.Generic.Comparer<T>.Default.Compare(l, r);
    }
  }
}

namespace Smooth.Pools {
  /// <summary> Lends out cleared lists and takes them back for reuse. </summary>
  public class ListPool<T> {
    public static readonly ListPool<T> Instance = new ListPool<T>();
    readonly Stack<List<T>> free = new Stack<List<T>>();

    public List<T> Borrow() => free.Count > 0 ? free.Pop() : new List<T>();

    public void Release(List<T> list) {
      list.Clear();
      free.Push(list);
    }
  }
}
