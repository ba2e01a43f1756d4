/*
 * Holds a serialized gizmo colour and takes Unity's scene-view gizmo callback.
 */
using com.beltelor.LORVARELLib.Components.Interfaces;
using UnityEngine;

namespace Assets.MiniScripts.Util {
  class DrawBoxCollider2DInInspector : MonoBehaviour,IMB_OnDrawGizmos {
    [SerializeField] Color drawColor;

    public void OnDrawGizmos() {
      
    }
  }
}
