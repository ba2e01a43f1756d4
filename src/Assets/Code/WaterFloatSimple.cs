using com.beltelor.LORVARELLib.Reactive;
using UnityEngine;

namespace Assets.Code {
  /// <summary>A floating part of the car; splash pushes each trigger collider it enters.</summary>
  public class WaterFloatSimple : MonoBehaviour {
    readonly Subject<Collider2D> _splash = new Subject<Collider2D>();
    public IObservable<Collider2D> splash => _splash;

    void OnTriggerEnter2D(Collider2D other) => _splash.push(other);
  }
}
