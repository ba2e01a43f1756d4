/*
 * Start picks a random spin rate per axis between the matching startRotation and endRotation
 * components. Update then rotates by that many degrees per second in the chosen space. For
 * example, an x range of 0 to 90 might spin 45 degrees per second about x.
 */
using System;
using com.beltelor.LORVARELLib.Components.Interfaces;
using UnityEngine;

namespace Assets.MiniScripts.Util {
  class RandomRotateAnimation : MonoBehaviour, IMB_Update, IMB_Start {
    [SerializeField] Vector3 startRotation;
    [SerializeField] Vector3 endRotation;
    [SerializeField] Space space = Space.Self;

    Vector3 rotation;

    public void Start() {
      rotation = new Vector3(
        UnityEngine.Random.Range(startRotation.x, endRotation.x),
        UnityEngine.Random.Range(startRotation.y, endRotation.y),
        UnityEngine.Random.Range(startRotation.z, endRotation.z)
      );
    }

    public void Update() {
      transform.Rotate(rotation * Time.deltaTime, space);
    }
  }
}
