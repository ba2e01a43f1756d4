using System.Collections.Generic;
using System.Linq;
using com.beltelor.LORVARELLib.Functional;
using Random = UnityEngine.Random;

namespace com.beltelor.LORVARELGame.AdNetworks {
  /// <summary>
  /// Emits its items round and round without end, each as many times in a row as its count says,
  /// so counts weigh the items; an enumeration starts at a position of that round (wrapping) or
  /// at a random one. Nothing is emitted when the counts add up to zero.
  /// </summary>
  public class CarouselEmitter<A> {
    public readonly List<Tpl<A, int>> itemsWithCounts;
    readonly List<A> round;

    public CarouselEmitter(IEnumerable<Tpl<A, int>> itemsWithCounts) {
      this.itemsWithCounts = itemsWithCounts.ToList();
      round = this.itemsWithCounts.SelectMany(t => Enumerable.Repeat(t._1, t._2)).ToList();
    }

    public IEnumerator<A> GetEnumerator(int start) {
      for (var i = start; round.Count > 0; i++) yield return round[i % round.Count];
    }

    public IEnumerator<A> GetRandomSkipEnumerator() => GetEnumerator(Random.Range(0, round.Count));
  }
}
