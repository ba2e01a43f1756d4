/*
 * Sends an analytics event with the set action and label when a Body- or Wheel-layer collider
 * enters this 2D trigger, at most once per cooldown.
 */
using Assets.Code.Init;
using com.beltelor.LORVARELGame.Analytics;
using com.beltelor.LORVARELGame.Logging;
using UnityEngine;

namespace Assets.Code.Utils {
  public class AnalyticsOnTrigger : MonoBehaviour {
    public static LORVARELAnalytics analytics;
    public string action;
    public string label;
    public float cooldown = 1f;
    /// <summary>
    /// Starting at float.MinValue makes the first entry always pass the cooldown check.
    /// </summary>
    float lastTrigger = float.MinValue;
    void OnTriggerEnter2D(Collider2D collision) {
      if (!enabled) return;
      if (Time.time - lastTrigger < cooldown) return;
      if (
        collision.gameObject.layer == (int) SRLayers.Body
        || collision.gameObject.layer == (int) SRLayers.Wheel
      ) {
        // Only matching layers restart the cooldown.
        lastTrigger = Time.time;
        analytics.report(new AE_OnTrigger(action, label));
      }
    }
  }
}
