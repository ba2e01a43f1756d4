namespace Assets.Code.Screens.enums {
  /// <summary>The screens, looked up from their titles by <see cref="ScreenEnum2"/>.</summary>
  public enum ScreensEnum {
    Start, CarSelect, LevelSelect, WorldSelect, WorldUnlock, NoAds, Play, LevelFinished, ParentalGate, Settings
  }
}
