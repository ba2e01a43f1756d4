/*
 * Editor asset, made from the Build/Available Defines menu, that lists define names, each with a
 * free-text note edited in a text area.
 */
using AdvancedInspector;
using UnityEngine;

namespace com.beltelor.LORVARELGame.BuildTools.Data {
  [CreateAssetMenu(menuName = "Build/Available Defines")]
  public class AvailableDefines : ScriptableObject {
    [System.Serializable]
    [AdvancedInspector(true)]
    public struct Define {
      public string name;

      [TextField(TextFieldType.Area)]
      public string comment;
    }

    public Define[] availableDefines;
  }
}
