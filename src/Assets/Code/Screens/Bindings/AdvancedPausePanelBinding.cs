/*
 * Holds Inspector-assigned references to the pause panel's sound, music, tilt, touch, home,
 * restart and resume objects and their on, off and check indicators, with no logic.
 */
using UnityEngine;

namespace Assets.Code.Screens.Bindings {
  public class AdvancedPausePanelBinding: MonoBehaviour
  {
    public GameObject sound;
    public GameObject music;
    public GameObject tilt;
    public GameObject touch;
    public GameObject home;
    public GameObject restart;
    public GameObject resume;
    public GameObject tiltCheck;
    public GameObject touchCheck;
    public GameObject soundOn;
    public GameObject soundOff;
    public GameObject musicOn;
    public GameObject musicOff;
  }
}
