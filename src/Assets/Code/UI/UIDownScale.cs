using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Code.UI {
  /// <summary>The pressed look: shrinks its object while a pointer holds it down.</summary>
  public class UIDownScale : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
    public float downScale = 0.9f;
    Vector3 upScale;

    void Awake() => upScale = transform.localScale;

    public void pointerDown() => transform.localScale = upScale * downScale;
    public void pointerUp() => transform.localScale = upScale;

    public void OnPointerDown(PointerEventData eventData) => pointerDown();
    public void OnPointerUp(PointerEventData eventData) => pointerUp();
  }
}
