/*
 * Adds the car-select carousel settings to the common game config that the base class reads. The
 * constructor reads them once, from the "car-select" sub-config of gameSettingsRoot. CarSelectCfg
 * copies each key into a readonly field, so the values are fixed for as long as the config object
 * exists.
 */
using com.beltelor.LORVARELLib.Configuration;

namespace Assets.Code.Configuration {
  /// <summary>The game's config: the common sections plus the "car-select" carousel settings.</summary>
  public class FKRsGameConfig : GameConfigBase {
    public readonly CarSelectCfg carSelectCfg;

    public FKRsGameConfig(IConfig rootConfig) : base(rootConfig) {
      carSelectCfg = new CarSelectCfg(gameSettingsRoot.getSubConfig("car-select"));
    }

    public class CarSelectCfg {
      public readonly float SpaceBetweenSelectedAndAdjacentPages, SpaceBetweenOtherPages,
        SelectedPageItemsScale, OtherPagesItemsScale, AdjacentToSelectedPageItemsScale;
      public readonly bool wrapCarouselAround;
      /// <summary>
      /// Read with getUInt, so the count cannot be negative.
      /// </summary>
      public readonly uint ItemsPerPage;

      public CarSelectCfg(IConfig cfg) {
        SpaceBetweenSelectedAndAdjacentPages = cfg.getFloat("space-between-selected-and-adjacent-pages");
        SpaceBetweenOtherPages = cfg.getFloat("space-between-other-pages");
        SelectedPageItemsScale = cfg.getFloat("selected-page-items-scale");
        OtherPagesItemsScale = cfg.getFloat("other-pages-items-scale");
        AdjacentToSelectedPageItemsScale = cfg.getFloat("adjacent-to-selected-page-items-scale");
        wrapCarouselAround = cfg.getBool("wrap-carousel-around");
        ItemsPerPage = cfg.getUInt("items-per-page");
      }
    }
  }
}
