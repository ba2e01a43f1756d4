using Assets.Code.GamePlugins;
using Assets.Code.Models;
using Assets.Code.Screens;
using Assets.Code.Screens.Forwarded;
using UnityEngine;

namespace Assets.Code {
  /// <summary>One world's screen prefabs and levels; the forwarders show the selected world's screens.</summary>
  public class WorldBinding : MonoBehaviour {
    public CarSelectScreenBase carSelectScreenPrefab;
    public LevelSelectScreen levelSelectScreenPrefab;
    public LevelFinishedScreenBase finishScreenPrefab;
    /// <summary>The world's car skins; a free one is unlocked.</summary>
    public CarSkin[] cars;
    /// <summary>Started by each play screen of this world.</summary>
    public BaseGamePlugin[] gamePlugins;
    /// <summary>Achievements each level offers, by level index.</summary>
    public int[] achievements;

    public int getAchievements(LevelId level) => achievements[level.index];
  }
}
