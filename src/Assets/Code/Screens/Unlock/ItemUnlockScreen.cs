namespace Assets.Code.Screens.Unlock {
  /// <summary>Screen for unlocking an item; subclasses name the item, e.g. <see cref="CarUnlockScreen"/>.</summary>
  public class ItemUnlockScreen : Screen {}
}
