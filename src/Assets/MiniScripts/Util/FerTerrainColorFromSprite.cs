/*
 * Copies a SpriteRenderer's colour into a Ferr2D terrain's vertex colour and rebuilds the terrain.
 * This happens on every enable and, depending on the update setting, also every Update or
 * FixedUpdate. Awake records the terrain's first vertex colour so RestoreColor can put it back.
 * Awake runs before OnEnable, so fer is already set there.
 */
using com.beltelor.LORVARELLib.Components.Interfaces;
using com.beltelor.LORVARELLib.validations;
using UnityEngine;

namespace Assets.MiniScripts.Util {
  [RequireComponent(typeof(Ferr2DT_PathTerrain))]
  internal class FerTerrainColorFromSprite : MonoBehaviour, IMB_Awake, IMB_OnEnable, IMB_Update, IMB_FixedUpdate {
    public enum UpdateType {
      None,
      FixedUpdate,
      Update
    }

    /// <summary>
    /// None applies the colour only on enable; the other two also repeat it every frame or every
    /// physics step.
    /// </summary>
    [SerializeField] UpdateType update;
    [SerializeField] SpriteRenderer colorFromSprite;
    Ferr2DT_PathTerrain fer;
    Color startColor;

    public void Awake() {
      fer = gameObject.GetComponent<Ferr2DT_PathTerrain>();
      startColor = fer.vertexColor;
    }

    public void OnEnable() {
      ChangeColor(colorFromSprite.color);
    }

    public void RestoreColor() {
      ChangeColor(startColor);
    }

    void ChangeColor(Color col) {
      fer.vertexColor = col;
      // Each colour change triggers a full terrain rebuild, so per-frame modes rebuild every
      // frame.
      fer.Build(true);
    }

    string GetRecursiveNameOfGameObject(GameObject go) =>
      go.name + (go.transform.parent ? " <- " + GetRecursiveNameOfGameObject(go.transform.parent.gameObject) : "");

    public void Update() {
      if (update == UpdateType.Update) ChangeColor(colorFromSprite.color);
    }

    public void FixedUpdate() {
      if(update == UpdateType.FixedUpdate) ChangeColor(colorFromSprite.color);
    }
  }
}
