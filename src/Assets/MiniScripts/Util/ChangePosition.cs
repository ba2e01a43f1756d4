/*
 * Moves objectToMove to the world position of the transform passed to MoveToPosition.
 */
using UnityEngine;

namespace Assets.MiniScripts.Util {
  internal class ChangePosition : MonoBehaviour {
    [SerializeField] Transform objectToMove;

    public void MoveToPosition(Transform transform) {
      objectToMove.position = transform.position;
    }
  }
}
