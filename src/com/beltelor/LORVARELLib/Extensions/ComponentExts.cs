using com.beltelor.LORVARELLib.Components;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Reactive;
using UnityEngine;

namespace com.beltelor.LORVARELLib.Extensions {
  public static class ComponentExts {
    /// <summary>The object's T, added first if it has none.</summary>
    public static T EnsureComponent<T>(this GameObject go) where T : Component {
      var c = go.GetComponent<T>();
      return c ? c : go.AddComponent<T>();
    }

    /// <summary>Clicks on the object, through its <see cref="UIClickForwarder"/>.</summary>
    public static IObservable<Unit> uiClick(this GameObject go) => go.EnsureComponent<UIClickForwarder>().onClick;
    public static IObservable<Unit> uiClick(this Component c) => c.gameObject.uiClick();

    /// <summary>Calls f only while owner lives; the first event after it was destroyed ends the subscription.</summary>
    public static void subscribeWhileAlive<A>(this IObservable<A> o, Component owner, Act<A> f) {
      Subscription sub = null;
      sub = o.subscribe(a => {
        if (owner) f(a);
        else sub?.unsubscribe();
      });
    }
  }
}
