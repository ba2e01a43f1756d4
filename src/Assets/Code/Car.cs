using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Reactive;
using UnityEngine;

namespace Assets.Code {
  /// <summary>The player's car.</summary>
  public class Car : BaseCar {
    public Rigidbody2D body;
    /// <summary>Hit points, for cars that have them; set at run time.</summary>
    public Option<IRxRef<int>> healthOpt;
  }
}
