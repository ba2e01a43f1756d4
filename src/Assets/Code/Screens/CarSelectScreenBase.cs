/*
 * Base for car select screens: subclasses push into the protected subject, and listeners read it
 * through the carClick observable.
 */
using Assets.Code.Models;
using com.beltelor.LORVARELLib.Reactive;

namespace Assets.Code.Screens {
  public abstract class CarSelectScreenBase : Forwarded.ForwardedScreen {
    public Observable<CarsSkinModel> carClick => _carClick;

    protected readonly Subject<CarsSkinModel> _carClick = new Subject<CarsSkinModel>();
  }
}
