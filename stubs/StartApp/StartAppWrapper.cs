// Stand-in for the StartApp ad SDK: only the listener interfaces that the game implements.
namespace StartApp {
  public class StartAppWrapper {
    public interface AdDisplayListener {
      void adHidden();
      void adDisplayed();
      void adClicked();
    }

    public interface AdEventListener {
      void onReceiveAd();
      void onFailedToReceiveAd();
    }
  }
}
