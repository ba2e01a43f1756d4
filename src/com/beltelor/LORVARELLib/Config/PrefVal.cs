using UnityEngine;

namespace com.beltelor.LORVARELLib.Config {
  /// <summary>Values kept in the player's preferences, read each time and written through.</summary>
  public class PrefVal {
    public static readonly PrefVal player = new PrefVal();

    PrefVal() {}

    public Int integer(string key, int defaultValue) => new Int(key, defaultValue);

    public class Int {
      readonly string key;
      readonly int defaultValue;

      public Int(string key, int defaultValue) {
        this.key = key;
        this.defaultValue = defaultValue;
      }

      /// <summary>The default until a value was written.</summary>
      public int read => PlayerPrefs.HasKey(key) ? PlayerPrefs.GetInt(key) : defaultValue;
      public void write(int value) => PlayerPrefs.SetInt(key, value);
    }
  }
}
