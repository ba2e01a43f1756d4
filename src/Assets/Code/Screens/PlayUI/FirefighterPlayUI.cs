using com.beltelor.LORVARELLib.Components;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Code.Screens.PlayUI {
  /// <summary>The fire engine's controls on the play screen: the water button and the monkey button.</summary>
  public class FirefighterPlayUI : MonoBehaviour {
    public Image water;
    public UIClickForwarder monkey;

    /// <summary>Shows the monkey button only while it can be used.</summary>
    public void setMonkeyActive(bool active) => monkey.gameObject.SetActive(active);
  }
}
