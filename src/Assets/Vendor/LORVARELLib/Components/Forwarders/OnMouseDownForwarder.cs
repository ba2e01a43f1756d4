/*
 * Pushes a unit value on the onMouseDown stream each time Unity calls OnMouseDown, that is, when
 * the mouse is pressed over this object's collider.
 */
using System;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Reactive;
using UnityEngine;

namespace Assets.Vendor.LORVARELLib.Components.Forwarders {
  public class OnMouseDownForwarder : MonoBehaviour {

    public com.beltelor.LORVARELLib.Reactive.IObservable<Unit> onMouseDown { get { return _onMouseDown; } }
    private readonly Subject<Unit> _onMouseDown = new Subject<Unit>();

    void OnMouseDown() {
      _onMouseDown.push(F.unit);
    }
  }
}
