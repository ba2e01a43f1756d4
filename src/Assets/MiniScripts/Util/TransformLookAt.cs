using AdvancedInspector;
using Assets.Code;
using JetBrains.Annotations;
using Assets.Code.Screens;
using com.beltelor.LORVARELLib.Components.Interfaces;
using UnityEngine;

namespace Assets.MiniScripts.Util {
  /// <summary>
  /// Each frame, turns lookingObject toward either the lookAt transform or the player car body,
  /// chosen by targetType. The turn happens once for each car that PlayScreen.carInstance yields,
  /// so with no car nothing turns, even in Transform mode.
  /// </summary>
  class TransformLookAt : MonoBehaviour, IMB_Update {
    public enum TargetType { Transform, Player }
    
    [SerializeField] TargetType targetType;
    [SerializeField, Inspect("TargetTypeCheck")] Transform lookAt;
    [SerializeField, NotNull] Transform lookingObject;

    public void Update() {
      foreach (var car in PlayScreen.carInstance) {
        var target = TargetTypeCheck() ? lookAt : car.body.transform;
        lookingObject.LookAt(target);
      }
    }

    public void ChangeTarget(Transform target) {
      lookAt = target;
    }

    bool TargetTypeCheck() => targetType == TargetType.Transform;
  }
}
