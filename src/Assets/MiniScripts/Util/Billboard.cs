/*
 * Each frame turns the object to face the main camera. Axes flagged lockX, lockY or lockZ are then
 * reset to the matching lockRotation angle. The camera is fetched only after the play screen
 * initializes, and Update does nothing until then.
 */
using Assets.Code.Screens;
using com.beltelor.LORVARELLib.Components.Interfaces;
using UnityEngine;

namespace Assets.MiniScripts.Util {
  internal class Billboard : MonoBehaviour, IMB_Start, IMB_Update {
    [SerializeField] Vector3 lockRotation;
    [SerializeField] bool lockX;
    [SerializeField] bool lockY;
    [SerializeField] bool lockZ;

    Camera mainCamera;

    public void Start() => PlayScreen.onPlayScreenInitialized(_ => mainCamera = Camera.main);

    public void Update() {
      if (!mainCamera) return;
      transform.LookAt(mainCamera.transform.position, Vector3.up);
      transform.localRotation = Quaternion.Euler(
        lockX ? lockRotation.x : transform.localRotation.eulerAngles.x,
        lockY ? lockRotation.y : transform.localRotation.eulerAngles.y,
        lockZ ? lockRotation.z : transform.localRotation.eulerAngles.z
      );
    }
  }
}
