/*
 * Swaps the shader on this renderer's own material instance when ChangeShader is called. Start
 * must have cached the renderer first.
 */
using com.beltelor.LORVARELLib.Components.Interfaces;
using com.beltelor.LORVARELLib.validations;
using UnityEngine;

namespace Assets.MiniScripts.Util {
  [RequireComponent(typeof(Renderer))]
  internal class ChangeMaterialShader : MonoBehaviour, IMB_Start {
    [SerializeField] Shader shader;

    Renderer rend;

    public void Start() {
      rend = gameObject.GetComponent<Renderer>();
    }

    public void ChangeShader() {
      rend.material.shader = shader;
    }
  }
}
