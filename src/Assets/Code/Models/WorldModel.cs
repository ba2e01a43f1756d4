using System.Collections.Immutable;

namespace Assets.Code.Models {
  /// <summary>One world: its binding, its cars and the player's progress in it.</summary>
  public class WorldModel {
    public readonly WorldBinding binding;
    public readonly ImmutableArray<CarsSkinModel> carsSkinModels;
    /// <summary>Achievements the player completed, by level index.</summary>
    readonly ImmutableArray<int> completedAchievements;

    public WorldModel(
      WorldBinding binding, ImmutableArray<CarsSkinModel> carsSkinModels, ImmutableArray<int> completedAchievements
    ) {
      this.binding = binding;
      this.carsSkinModels = carsSkinModels;
      this.completedAchievements = completedAchievements;
    }

    public int getCompletedAchievements(LevelId level) => completedAchievements[level.index];
  }
}
