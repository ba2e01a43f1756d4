using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Reactive;
using UnityEngine;
using UnityEngine.EventSystems;

namespace com.beltelor.LORVARELLib.Components {
  /// <summary>Pushes on every click the event system delivers to this object.</summary>
  public class UIClickForwarder : MonoBehaviour, IPointerClickHandler {
    readonly Subject<Unit> _onClick = new Subject<Unit>();
    public IObservable<Unit> onClick => _onClick;

    public void OnPointerClick(PointerEventData eventData) => _onClick.push(F.unit);
  }
}
