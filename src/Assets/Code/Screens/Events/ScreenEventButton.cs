/*
 * Screen event that reports which button was pressed, stored as one value of the nested ButtonType
 * enum.
 */
namespace Assets.Code.Screens.Events {
  public class ScreenEventButton : ScreenEvent {
    public readonly ButtonType button;

    public ScreenEventButton(ButtonType button) { this.button = button; }

    public enum ButtonType {
      Restart, Home, NextLevel, Back, CarSelect, RefillFree, RefillBuy, RefillWatchAd
    }

    public override string ToString() => $"[{nameof(ScreenEventButton)}: {button}]";
  }
}
