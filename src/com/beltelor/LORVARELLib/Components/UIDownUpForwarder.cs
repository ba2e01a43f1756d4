using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Reactive;
using UnityEngine;
using UnityEngine.EventSystems;

namespace com.beltelor.LORVARELLib.Components {
  /// <summary>Pushes when a pointer goes down on this object and when it goes up again.</summary>
  public class UIDownUpForwarder : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
    readonly Subject<Unit> _onDown = new Subject<Unit>(), _onUp = new Subject<Unit>();
    public IObservable<Unit> onDown => _onDown;
    public IObservable<Unit> onUp => _onUp;

    public void OnPointerDown(PointerEventData eventData) => _onDown.push(F.unit);
    public void OnPointerUp(PointerEventData eventData) => _onUp.push(F.unit);
  }
}
