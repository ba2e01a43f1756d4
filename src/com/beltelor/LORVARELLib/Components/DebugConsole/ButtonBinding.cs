using UnityEngine;

namespace com.beltelor.LORVARELLib.Components.DebugConsole {
  /// <summary>The debug console's button prefab.</summary>
  public class ButtonBinding : MonoBehaviour {}
}
