// Stand-in for the SuperAwesome ad SDK: the ad type and the callback interfaces that the game implements.
namespace SuperAwesome {
  public class SAAd { }

  public interface SALoaderInterface {
    void didLoadAd(SAAd ad);
    void didFailToLoadAd(int placementId);
  }

  public interface SAAdInterface {
    void adWasShown(int placementId);
    void adFailedToShow(int placementId);
    void adWasClosed(int placementId);
    void adWasClicked(int placementId);
    void adHasIncorrectPlacement(int placementId);
  }

  public interface SAVideoAdInterface {
    void adStarted(int placementId);
    void videoStarted(int placementId);
    void videoReachedFirstQuartile(int placementId);
    void videoReachedMidpoint(int placementId);
    void videoReachedThirdQuartile(int placementId);
    void videoEnded(int placementId);
    void adEnded(int placementId);
    void allAdsEnded(int placementId);
  }
}
