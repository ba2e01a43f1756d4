using com.beltelor.LORVARELLib.Reactive;
using UnityEngine;

namespace Assets.Code {
  public class BaseCar : MonoBehaviour {
    /// <summary>One stream of every event the given streams push, from now on.</summary>
    public static IObservable<A> joinObs<A>(IObservable<A>[] streams) {
      var joined = new Subject<A>();
      foreach (var s in streams) s.subscribe(joined.push);
      return joined;
    }
  }
}
