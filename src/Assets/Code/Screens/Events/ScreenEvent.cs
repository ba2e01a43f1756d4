namespace Assets.Code.Screens.Events {
  /// <summary>
  /// What a screen tells the screen flow through its event stream, e.g. <see cref="ScreenEventButton"/>.
  /// </summary>
  public abstract class ScreenEvent {}
}
