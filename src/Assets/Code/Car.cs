using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Reactive;
using UnityEngine;

namespace Assets.Code {
  /// <summary>The player's car.</summary>
  public class Car : BaseCar {
    public Rigidbody2D body;
    /// <summary>The car's hit points, set in the editor; 0 for a car that has none.</summary>
    public int hitPoints;
    /// <summary>Hit points, for cars that have them; set at run time from hitPoints.</summary>
    public Option<IRxRef<int>> healthOpt;

    void Awake() {
      if (hitPoints > 0) healthOpt = F.some<IRxRef<int>>(RxRef.a(hitPoints));
    }
  }
}
