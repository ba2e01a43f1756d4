namespace Assets.Code.Screens.Factories {
  /// <summary>Makes the game's dialogs; here it is only handed to the batch setup.</summary>
  public class DialogFactory {}
}
