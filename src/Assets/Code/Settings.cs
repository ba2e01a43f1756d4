using com.beltelor.LORVARELLib.Config;
using com.beltelor.LORVARELLib.Reactive;

namespace Assets.Code {
  /// <summary>The player's settings, kept in player prefs.</summary>
  public static class Settings {
    static readonly PrefVal.Int accelerometerPref = PrefVal.player.integer("accelerometer-controls", 0);

    /// <summary>True: the car is steered by tilting the device; false (the default): by buttons.</summary>
    public static readonly IRxRef<bool> accelerometerControls = RxRef.a(accelerometerPref.read != 0);

    static Settings() => accelerometerControls.subscribe(on => accelerometerPref.write(on ? 1 : 0));
  }
}
