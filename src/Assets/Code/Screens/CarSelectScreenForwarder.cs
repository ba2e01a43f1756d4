/*
 * Supplies the car select screen from the world's binding and pushes every car click of the
 * current screen into its own carClick stream, where listeners subscribe.
 */
using Assets.Code.Models;
using com.beltelor.LORVARELLib.Reactive;

namespace Assets.Code.Screens {
 public class CarSelectScreenForwarder : ScreenForwarder<CarSelectScreenBase> {
   protected override string screenName => "Car Select";
   private readonly Subject<CarsSkinModel> _carClick = new Subject<CarsSkinModel>();
   public Observable<CarsSkinModel> carClick => _carClick;

   protected override CarSelectScreenBase getScreen(WorldModel world) {
     return world.binding.carSelectScreenPrefab;
   }

   protected override void initScreen() {
     currentScreen.carClick.subscribe(_carClick.push);
   }
 }
}
