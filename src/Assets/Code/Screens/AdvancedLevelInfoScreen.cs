/*
 * Shows a level's achievement numbers and a toggle between tilt and button controls. Clicking
 * whichever control icon is visible flips the shared accelerometer setting. The subscription in
 * init shows only the icon that matches the current value. refresh fills both labels from the
 * selected world for the given level and returns the screen for chaining.
 */
using Assets.Code.Models;
using com.beltelor.LORVARELLib.Extensions;
using com.beltelor.LORVARELLib.Functional;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Code.Screens {
  public class AdvancedLevelInfoScreen : Screen {
    public GameObject controlsTilt, controlsButtons, playButton;
    public Text achevmenText, starsText;
    public override bool recordInHistory => false;

    protected override void init()
    {
      controlsTilt.uiClick().subscribe(changeControls);
      controlsButtons.uiClick().subscribe(changeControls);
      Settings.accelerometerControls.subscribe(accel => {
        controlsTilt.SetActive(accel);
        controlsButtons.SetActive(!accel);
      });
    }

    public AdvancedLevelInfoScreen refresh(LevelId levelId)
    {
      var world = selectedWorld.value;
      var achieves = world.binding.getAchievements(levelId);
      var completed = world.getCompletedAchievements(levelId);
      achevmenText.text = achieves.ToString();
      starsText.text = completed.ToString();
      return this;
    }
    
    private static void changeControls(Unit a)
    {
      Settings.accelerometerControls.value = !Settings.accelerometerControls.value;
    }
  }
}
