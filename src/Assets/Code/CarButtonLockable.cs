/*
 * Binds a car button to a skin model, labels the play button with the prefab's default store
 * listing title, and swaps the lock and play objects as the unlock flag changes.
 */
using Assets.Code.Models;
using com.beltelor.LORVARELLib.Extensions;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Code {
  class CarButtonLockable : CarButton {
    private CarsSkinModel model;
    public GameObject lockGO, playButton;
    public Text playButtonText;

    public void setModel(CarsSkinModel model) {
      this.model = model;
      setCar(this.model.prefab);
      playButtonText.text = model.prefab.iapData.defaultLanguageListing.title;
      this.model.isUnlocked.subscribeWhileAlive(this, b => {
        lockGO.SetActive(!b);
        playButton.SetActive(b);
      });
    }
  }
}
