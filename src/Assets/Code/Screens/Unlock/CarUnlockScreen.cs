/*
 * Car unlock screen that adds no members to ItemUnlockScreen.
 */
namespace Assets.Code.Screens.Unlock {
  public class CarUnlockScreen : ItemUnlockScreen { }
}
