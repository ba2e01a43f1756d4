using Assets.Code.Screens;
using UnityEngine;

namespace Assets.Code.GamePlugins {
  /// <summary>A world's extra level behaviour, kept as an asset; the play screen starts it on its init.</summary>
  public abstract class BaseGamePlugin : ScriptableObject {
    public abstract void init(WorldBinding world, PlayScreen playScreen);
  }
}
