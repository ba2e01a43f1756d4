using UnityEngine;

namespace Code.events {
  /// <summary>An action a script runs by code; subclasses are added to objects as components.</summary>
  public abstract class CodeEvent : MonoBehaviour {
    public abstract void onEvent();
  }

  public static class CodeEventExts {
    /// <summary>Runs each event, in order.</summary>
    public static void invoke(this CodeEvent[] events) {
      foreach (var e in events) e.onEvent();
    }
  }
}
