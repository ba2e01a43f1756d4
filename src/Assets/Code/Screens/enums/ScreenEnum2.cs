/*
 * Maps a screen's display name to its ScreensEnum value, returning none for any name it does not
 * know.
 */
using com.beltelor.LORVARELLib.Functional;

namespace Assets.Code.Screens.enums {
  public class ScreenEnum2 {
    public static Option<ScreensEnum> getEnumFromScreenName(string name) {
	    // Matching is exact and case-sensitive: "Car Select" gives some(CarSelect), but
	    // "CarSelect" or null gives none.
	    return name == "Start" ? F.some(ScreensEnum.Start) : name == "Car Select" ? F.some(ScreensEnum.CarSelect) : name == "Level Select" ? F.some(ScreensEnum.LevelSelect) : name == "World Select" ? F.some(ScreensEnum.WorldSelect) : name == "World Unlock" ? F.some(ScreensEnum.WorldUnlock) : name == "No Ads" ? F.some(ScreensEnum.NoAds) : name == "Play" ? F.some(ScreensEnum.Play) : name == "Level Finished" ? F.some(ScreensEnum.LevelFinished) : name == "Parental Gate" ? F.some(ScreensEnum.ParentalGate) : name == "Settings" ? F.some(ScreensEnum.Settings) : F.none<ScreensEnum>();
    }
  }
}
