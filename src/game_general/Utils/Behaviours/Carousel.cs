using System.Collections.Generic;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Reactive;
using UnityEngine;
using Math = System.Math;

namespace game_general.Utils.Behaviours {
  /// <summary>
  /// Lays its pages (elements) out in a row, the selected page in the middle, and slides to a newly
  /// set page over frames.
  /// </summary>
  public class Carousel : MonoBehaviour {
    const float pagesPerSecond = 4;

    public float SpaceBetweenSelectedAndAdjacentPages = 10, SpaceBetweenOtherPages = 5,
      SelectedPageItemsScale = 1, OtherPagesItemsScale = 0.6f, AdjacentToSelectedPageItemsScale = 0.8f;
    public bool wrapCarouselAround;
    public List<GameObject> elements = new List<GameObject>();

    readonly IRxRef<int> _page = RxRef.a(0);
    readonly Subject<Unit> _movementComplete = new Subject<Unit>();
    /// <summary>The page shown in the middle, fractional while moving.</summary>
    float position;
    bool moving;

    /// <summary>The selected page, from 0; pushed on every setPage.</summary>
    public IRxVal<int> page => _page;
    /// <summary>Pushed when a move ends, on a later frame than the setPage that began it.</summary>
    public IObservable<Unit> movementComplete => _movementComplete;

    public void nextPage() => setPage(_page.value + 1);
    public void prevPage() => setPage(_page.value - 1);

    /// <summary>
    /// Past an end the page wraps around with wrapCarouselAround, else stays at the end; instant (the
    /// first placement) places the pages at once, with no move.
    /// </summary>
    public void setPage(int index, bool instant = false) {
      var n = elements.Count;
      _page.value = wrapCarouselAround ? (index % n + n) % n : Mathf.Clamp(index, 0, n - 1);
      moving = !instant;
      if (instant) layOut(_page.value);
    }

    void Update() {
      if (!moving) return;
      var step = Time.deltaTime * pagesPerSecond;
      var left = _page.value - position;
      layOut(Math.Abs(left) <= step ? _page.value : position + Math.Sign(left) * step);
      if (position != _page.value) return;
      moving = false;
      _movementComplete.push(F.unit);
    }

    /// <summary>
    /// A page one away from the middle stands SpaceBetweenSelectedAndAdjacentPages from it, each
    /// further one SpaceBetweenOtherPages more; the scale goes from the selected through the adjacent to
    /// the other pages' scale.
    /// </summary>
    void layOut(float middle) {
      position = middle;
      for (var i = 0; i < elements.Count; i++) {
        var d = i - middle;
        var far = Math.Abs(d) - 1;
        var t = elements[i].transform;
        t.localPosition = new Vector3(Math.Sign(d) * (Math.Min(far + 1, 1) * SpaceBetweenSelectedAndAdjacentPages
          + Math.Max(far, 0) * SpaceBetweenOtherPages), 0, 0);
        var s = far < 0 ? Mathf.Lerp(SelectedPageItemsScale, AdjacentToSelectedPageItemsScale, far + 1)
          : Mathf.Lerp(AdjacentToSelectedPageItemsScale, OtherPagesItemsScale, far);
        t.localScale = new Vector3(s, s, s);
      }
    }
  }
}
