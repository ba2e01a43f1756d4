/*
 * Builds and drives a paged car-selection carousel: unlocked cars are laid out on pooled grid
 * pages, and an optional unlock page is added as the last page. The nested PageInstantiator
 * borrows grids and buttons from pools and reports clicks by car index. Init wires the carousel,
 * arrows, pagination and a darkening overlay that sits behind unlock and new-car reveal
 * animations. initPages runs on every activation and rebuilds all pages from the current unlocked
 * cars and the last selected SKU. unlockedNewCar appends a single car to the live pages and plays
 * its reveal. isAnimating blocks arrow navigation, swipes and car clicks until a reveal or forced
 * unlock has finished.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using AdvancedInspector;
using Assets.Code.Cars;
using Assets.Code.Configuration;
using Assets.Code.Models;
using Assets.Code.Utils;
using Code.Screens.Forwarded;
using com.beltelor.LORVARELGame.AdNetworks;
using com.beltelor.LORVARELGame.Analytics;
using com.beltelor.LORVARELLib.Components;
using com.beltelor.LORVARELLib.Concurrent;
using com.beltelor.LORVARELLib.Data;
using com.beltelor.LORVARELLib.Extensions;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Reactive;
using com.beltelor.LORVARELLib.Utilities;
using DG.Tweening;
using game_general.Utils.Behaviours;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace Assets.Code.Screens.Forwarded {
public class CarSelectScreen : CarSelectScreenBase {
  const string GROUP_DARKEN_BACKGROUND = "Darken Background";

  [SerializeField] [NotNull]
  [FormerlySerializedAs("grid")]
  GameObject gridPrefab;

  [SerializeField] [NotNull]
  [FormerlySerializedAs("button")]
  CarButton buttonPrefab;

  [SerializeField] [NotNull]
  UIClickForwarder nextButton, prevButton;

  [SerializeField] [NotNull]
  BlockBar pagination;

  [SerializeField] [NotNull]
  CarUnlockBinding carUnlockPrefab;

  [SerializeField] [NotNull]
  ParticleSystem carGreenTextParticlePrefab, carScaleOutParticlePrefab;

  [SerializeField] [NotNull] [Group(GROUP_DARKEN_BACKGROUND)]
  Image darkenBackground;

  [SerializeField] [Group(GROUP_DARKEN_BACKGROUND)]
  float darkenBackgroundTweenDurationS;

  [SerializeField] [Group(GROUP_DARKEN_BACKGROUND)]
  Ease darkenBackgroundEase, lightenBackgroundEase;

  [SerializeField] [NotNull] [Group(GROUP_DARKEN_BACKGROUND)]
  Canvas darkenBackgroundCanvas;

  [SerializeField] [NotNull]
  Canvas leftArrow, rightArrow;

  /// <summary>
  /// Casts the config to FKRsGameConfig and unwraps the unlocks controller, throwing if it is none,
  /// so this screen cannot be built without both.
  /// </summary>
  public override CarSelectScreenBase.Init createScreen(
    WorldModel world, IGameSpecificConfig config,
    Future<LORVARELAds> adsF, LORVARELAnalytics analytics,
    Option<CarUnlocksController> carUnlocksControllerOpt,
    Camera canvasCamera, IRxVal<ScreenPosition> mouse
  ) =>
    new Init(
      this, world, (FKRsGameConfig) config, adsF, analytics,
      carUnlocksControllerOpt.getOrThrow($"{nameof(carUnlocksControllerOpt)} needs to be some for {nameof(CarSelectScreen)}. Yay shitty design!"),
      canvasCamera, mouse
    );

  /// <summary> Handles instantiation of car grids. </summary>
  class PageInstantiator {
    /// <summary>
    /// Each entry pairs a borrowed button with its click subscription, in the same order as the car
    /// indexes handed to buttonClicked.
    /// </summary>
    public readonly List<Tpl<CarButton, IDisposable>> buttons = new List<Tpl<CarButton, IDisposable>>();

    readonly List<GameObject> grids = new List<GameObject>();

    readonly int itemsPerPage;
    readonly GameObjectPool<GameObject> gridPool;
    readonly GameObjectPool<CarButton> buttonPool;
    readonly Transform gridParent;
    readonly Action<int> buttonClicked;
    readonly WorldCarUnlocksController carUnlocksData;

    /// <summary>
    /// Running count of cars added since the last reset. It decides when a new grid page starts and
    /// which index a click reports.
    /// </summary>
    int currentIndex;
    [CanBeNull] GameObject currentGrid;

    public PageInstantiator(
      int itemsPerPage, GameObjectPool<GameObject> gridPool, GameObjectPool<CarButton> buttonPool,
      Transform gridParent, Action<int> buttonClicked, WorldCarUnlocksController carUnlocksData
    ) {
      this.itemsPerPage = itemsPerPage;
      this.gridPool = gridPool;
      this.buttonPool = buttonPool;
      this.gridParent = gridParent;
      this.buttonClicked = buttonClicked;
      this.carUnlocksData = carUnlocksData;
    }

    /// <summary>
    /// Disposes the click subscriptions before the buttons go back to the pool, so a reused button
    /// does not fire a stale index. currentGrid is left set, but the next addNewCar starts at index
    /// 0 and borrows a fresh grid anyway.
    /// </summary>
    public void resetState() {
      currentIndex = 0;
      foreach (var b in buttons) {
        b._2.Dispose();
        b._1.showCarSprite.value = false;
        buttonPool.release(b._1);
      }

      foreach (var grid in grids) gridPool.release(grid);

      grids.Clear();
      buttons.Clear();
    }

    /// <summary>
    /// A new grid is borrowed whenever the running index is a multiple of itemsPerPage. With 6 per
    /// page, cars 0–5 share grid 0 and car 6 opens grid 1. itemsPerPage must be positive, because
    /// zero makes the modulo throw.
    /// </summary>
    public CarButton addNewCar(CarsSkinModel car) {
      if (currentIndex % itemsPerPage == 0) {
        currentGrid = gridPool.borrow();
        grids.Add(currentGrid);
        currentGrid.transform.SetParent(gridParent, false);
        currentGrid.SetActive(true);
      }

      var button = buttonPool.borrow();

      button.transform.SetParent(currentGrid.transform, false);

      // Copies the index so each click handler reports its own button's position, not the
      // counter's value at click time.
      var indexClosure = currentIndex;
      var sub = button.gameObject.uiClick().subscribe(_ => buttonClicked(indexClosure));

      button.setCar(car.prefab, carouselItemScale: 30f);

      buttons.Add(F.t(button, (IDisposable) sub));

      currentIndex++;

      return button;
    }

    /// <summary>
    /// Returns the grids in order, followed by the unlock page only while some car is unlockable.
    /// The unlock page is also shown or hidden here to match.
    /// </summary>
    public List<GameObject> getAllPagesForCarousel() {
      var maybeLastPage = F.none<GameObject>();
      var someUnlockIsActive = carUnlocksData.currentUnlockableCar.isSome;

      var unlockableCarPage = carUnlocksData.carUnlockBinding.backing.gameObject;

      unlockableCarPage.SetActive(someUnlockIsActive);

      if (someUnlockIsActive) maybeLastPage = unlockableCarPage.some();

      return grids.Concat2(maybeLastPage.asEnum()).ToList();
    }
  }

  public class Init : CarSelectScreenBase.Init {
    readonly CarSelectScreen backing;
    readonly WorldModel world;
    readonly FKRsGameConfig config;
    readonly int itemsPerPage;
    readonly PrefVal<string> lastSku;
    readonly PageInstantiator pageInstantiator;
    /// <summary>
    /// True while a reveal or forced unlock runs. While it is set, arrow clicks, swipes and car
    /// clicks are ignored.
    /// </summary>
    readonly IRxRef<bool> isAnimating = RxRef.a(false);
    /// <summary>
    /// Raises the darkening canvas above the carousel during a new-car reveal (sorting order 200)
    /// and lowers it again afterwards (1).
    /// </summary>
    readonly IRxRef<bool> darkenBackgroundLayerToggle = RxRef.a(false);
    /// <summary>
    /// Requests the darkened background. It is combined with the controller's unlock animation flag
    /// below.
    /// </summary>
    readonly IRxRef<bool> darkenBackgroundActive = RxRef.a(false);
    /// <summary>
    /// Fires once each time the lighten tween completes. unlockedNewCar waits on it before
    /// restoring the button's sorting.
    /// </summary>
    readonly Observable<Unit> onDarkenFadeOut;
    /// <summary>
    /// Set on leaving when the carousel was on its last page, so the next initPages reopens on the
    /// last page.
    /// </summary>
    bool whenLeavingScreenWasOnCarUnlockPage;

    public readonly WorldCarUnlocksController carUnlocksData;

    BlockBar pagination => backing.pagination;

    public override GameObject gameObject => backing.gameObject;

    ImmutableArray<CarsSkinModel> cars = ImmutableArray<CarsSkinModel>.Empty;

    public Init(CarSelectScreen backing,
      WorldModel world, FKRsGameConfig config, Future<LORVARELAds> adsF,
      LORVARELAnalytics analytics,
      CarUnlocksController carUnlocksController,
      Camera canvasCamera, IRxVal<ScreenPosition> mouse
    ) : base(
      backing,
      canvasCamera, mouse) {
      this.backing = backing;
      this.world = world;
      this.config = config;

      // Starts the overlay fully transparent, so the first darken tween fades in from nothing.
      backing.darkenBackground.color = backing.darkenBackground.color.withAlpha(0f);

      itemsPerPage = config.carSelectCfg.itemsPerPage.toIntClamped();

      // The last chosen car's SKU is stored per world binding prefix, so each world remembers its
      // own selection.
      lastSku = PrefVal.player.str(key: $"lastCarSku|{world.binding.prefix}");

      var buttonPool = GameObjectPool.a(new GameObjectPool.Init<CarButton>(
        "Car button pool",
        () => Instantiate(backing.buttonPrefab),
        parent: backing.transform
      ));

      var gridPool = GameObjectPool.a(new GameObjectPool.Init<GameObject>(
        "Grid pool",
        () => Instantiate(backing.gridPrefab),
        parent: backing.transform
      ));

      // Persisted optional SKU of the car being unlocked in this world, keyed by the world's name.
      // It starts as none.
      var carToUnlock =
        PrefVal.player
          .custom($"carToUnlockForWorld|{world.name}",
            F.none<string>(),
            SerializedRW.opt(SerializedRW.str))
          .toRxRef();

      // The unlock page is instantiated once under the carousel. It is added to the carousel only
      // through getAllPagesForCarousel.
      var carButton = Instantiate(
        backing.carUnlockPrefab,
        carousel.transform,
        false
      );

      carUnlocksData = new WorldCarUnlocksController(
        world.carsSkinModels,
        carToUnlock,
        carButton,
        advertisement: adsF,
        analyticsScreenName: this.analyticsScreenName(),
        unlockedNewCarAct: unlockedNewCar,
        lorvarelAnalytics: analytics,
        carUnlocksController
      );
      track(carUnlocksData);

      pageInstantiator = new PageInstantiator(
        itemsPerPage,
        gridPool,
        buttonPool,
        carousel.transform,
        buttonClicked: buttonClicked,
        carUnlocksData: carUnlocksData
      );

      track(backing.prevButton.onClick.subscribe(_ => {
        if (!isAnimating.value) carousel.prevPage();
      }));

      track(backing.nextButton.onClick.subscribe(_ => {
        if (!isAnimating.value) carousel.nextPage();
      }));

      // Pagination numbers are 1-based and carousel pages are 0-based, so the value is shifted by
      // one both here and in the subscription below.
      track(backing.pagination.click.subscribe(number => carousel.setPage(number - 1)));

      track(carousel.page.subscribe(index => backing.pagination.activeActions = index + 1));
      track(carousel.page.subscribe(onPageChange));

      // Swipes are turned off for exactly as long as an animation runs, matching the guarded arrow
      // buttons.
      track(isAnimating.subscribe(animating => carousel.swipesEnabled = !animating));

      var darkenFadeOut = new Subject<Unit>();

      onDarkenFadeOut = darkenFadeOut;

      // The background stays dark while either a new-car reveal or the controller's unlock
      // animation runs. The arrows go behind it while dark. They come back in front, and
      // onDarkenFadeOut fires, only once the lighten tween completes.
      // Tracked once, so the running fade is killed when the screen's subscriptions are disposed.
      Tween tween = null;
      track(new Subscription(() => tween?.Kill()));
      track(
        darkenBackgroundActive
          .zip(carUnlocksData.isUnlockAnimating)
          .map(tpl => tpl._1 || tpl._2)
          .subscribe(active => {
            if (active) {
              backing.darkenBackground.gameObject.SetActive(true);
              tween = animateBackgroundDarken().Play();
              backing.leftArrow.sortingOrder = backing.rightArrow.sortingOrder = 0;
            } else {
              tween = animateBackgroundLighten().Play()
                .OnComplete(() => {
                  backing.darkenBackground.gameObject.SetActive(false);
                  backing.leftArrow.sortingOrder = backing.rightArrow.sortingOrder = 2;
                  darkenFadeOut.push(F.unit);
                });
            }
          })
      );

      track(darkenBackgroundLayerToggle.subscribe(setToFront => {
        backing.darkenBackgroundCanvas.sortingOrder = (setToFront ? 200 : 1);
      }));

      // Checked with Unity's object truthiness, so a destroyed or unassigned pagination bar skips
      // this wiring.
      if (pagination) {
        track(pageCount.subscribe(count => {
          pagination.maxActions = (uint) count;

          // Past 10 pages the dot bar is hidden. Nothing in this subscription shows it again when
          // the count drops.
          if (count > 10) {
            pagination.gameObject.SetActive(false);
          }
        }));
      }
    }

    void onPageChange(int page) {
      refreshVisibleCars(page);
    }


    /// <summary>
    /// Adds a freshly unlocked car as the last button, lifts it above the darkened background,
    /// scrolls to its page and scales it in. After the background fades back out, every sorting
    /// value changed here is restored.
    /// </summary>
    void unlockedNewCar(CarsSkinModel newCar) {
      // Appended to cars in the same order as addNewCar, so the car's index in cars matches its
      // button's index in pageInstantiator.buttons.
      cars = cars.Add(newCar);

      var button = pageInstantiator.addNewCar(newCar);

      button.layerOffsetRef.value =
        new CarSpritesDisplay.LayerOffset(SRSortingLayers.Foreground, 300);

      ParticleSystem fadeOutParticles = Instantiate(
        backing.carScaleOutParticlePrefab, button.transform, false
      );

      // The previous layers and orders are saved so the fade-out handler can undo this. The button
      // canvas at 202 sits just above the darkening canvas at 200, and the green text sits above
      // both.
      button.buttonCanvas.overrideSorting = true;
      var greenTextSortingOrderPrev = button.greenTextCanvas.sortingOrder;
      var buttonSortingOrderPrev = button.buttonCanvas.sortingOrder;
      var greenTextSortingLayerPrev = button.greenTextCanvas.sortingLayerID;
      var buttonSortingLayerPrev = button.buttonCanvas.sortingLayerID;

      button.buttonCanvas.sortingLayerID = (int) SRSortingLayers.Foreground;
      button.greenTextCanvas.sortingLayerID = (int) SRSortingLayers.Foreground;

      button.greenTextCanvas.sortingOrder = 400;
      button.buttonCanvas.sortingOrder = 202;

      // Re-commits pages so the new button's grid is included and the unlock page, if still
      // active, stays last.
      var updatedPageCount = commitCarouselPages();

      darkenBackgroundActive.value = true;

      var animation = F.opt(button.GetComponent<SinusoidScale>());

      foreach (var scale in animation) scale.enabled = false;
      var buttonTransform = button.gameObject.transform;
      buttonTransform.localScale = Vector3.zero;
      // Scales from zero to full size over one second. It is created paused so it starts only once
      // the carousel has reached the button's page.
      var tween = buttonTransform.DOScale(Vector3.one, 1)
        .OnComplete(() => {
          // The sinusoid scale is paused during the tween so it does not fight DOScale over
          // localScale.
          foreach (var scale in animation) scale.enabled = true;

          darkenBackgroundActive.value = false;

          var textParticles = Instantiate(
            backing.carGreenTextParticlePrefab, button.greenTextBackground.transform, false
          );
          textParticles.transform.localPosition = Vector3.zero;

          // The particles are kept for their main duration plus five extra seconds before being
          // destroyed.
          Destroy(textParticles.gameObject, textParticles.main.duration + 5f);
          // Waits for the lighten tween to complete, so the button keeps its raised sorting while
          // the overlay is still fading.
          onDarkenFadeOut.subscribeForOneEvent(_ => {
            darkenBackgroundLayerToggle.value = false;

            isAnimating.value = false;

            button.layerOffsetRef.value =
              new CarSpritesDisplay.LayerOffset(SRSortingLayers.Car, 0);
            button.buttonCanvas.sortingLayerID = buttonSortingLayerPrev;
            button.greenTextCanvas.sortingLayerID = greenTextSortingLayerPrev;

            button.buttonCanvas.sortingOrder = buttonSortingOrderPrev;
            button.greenTextCanvas.sortingOrder = greenTextSortingOrderPrev;
            button.buttonCanvas.overrideSorting = false;


            Destroy(fadeOutParticles.gameObject);
          });
        })
        .Pause();

      // Jumps without transition to the last page, then animates back to the new car's page, so
      // the move is visible.
      carousel.setPage(updatedPageCount - 1, forceWithoutTransition: true);
      var buttonIndex = indexToPage(
        skuToIndex(newCar.iapData.androidSku)
          .getOrElse(updatedPageCount));

      carousel.setPage(buttonIndex);

      darkenBackgroundLayerToggle.value = true;

      isAnimating.value = true;

      // If setPage started a transition, the reveal waits for movementComplete. Otherwise it plays
      // at once.
      if (carousel.isMoving)
        carousel.movementComplete.subscribeForOneEvent(_ => {
          tween.Play();
          fadeOutParticles.Play();
        });
      else {
        tween.Play();
        fadeOutParticles.Play();
      }
    }

    void track(IDisposable sub) => tracker.track(sub);

    /// <summary>
    /// Only the active page and its neighbours keep car sprites, and only buttons on the active
    /// page are high priority. Neighbours wrap with modPositive: with 4 pages and page 0 active,
    /// the next page is 1 and the previous page is 3, so buttons on pages 0, 1 and 3 show sprites.
    /// </summary>
    void refreshVisibleCars(int activePage) {
      var nextPage = (activePage + 1).modPositive(pageCount.value);
      var previousPage = (activePage - 1).modPositive(pageCount.value);

      for (var index = 0; index < pageInstantiator.buttons.Count; index++) {
        var page = indexToPage(index);

        var showCarSprite =
          !(
            page != activePage &&
            page != nextPage
          ) ||
          page == previousPage;

        pageInstantiator
          .buttons[index]._1.highPriority.value = page == activePage;

        pageInstantiator
          .buttons[index]._1.showCarSprite.value = showCarSprite;
      }
    }

    public override void onBecomeActive() {
      base.onBecomeActive();
      carUnlocksData.carUnlockBinding.nextUnlockableCar.showCarSprite.value = true;

      initPages();
    }

    /// <summary>
    /// The buttons are returned to their pools and the unlock page's sprite is hidden. The
    /// last-page flag is recorded before the base transition runs.
    /// </summary>
    public override bool onLeaveTo(IUsableScreen newScreen) {
      pageInstantiator.resetState();

      foreach (var button in pageInstantiator.buttons) {
        button._1.showCarSprite.value = false;
      }

      // Compares against the last carousel element, which is the unlock page whenever one was
      // active.
      whenLeavingScreenWasOnCarUnlockPage = carousel.page.value == carousel.elements.Count - 1;
      carUnlocksData.carUnlockBinding.nextUnlockableCar.showCarSprite.value = false;

      return base.onLeaveTo(newScreen);
    }

    /// <summary>
    /// Rebuilds all pages from scratch. It must run after any change to unlocked cars or the last
    /// SKU, because buttons are indexed by position in cars.
    /// </summary>
    public void initPages() {
      pageInstantiator.resetState();

      cars = getCarList(lastSku.value);

      carousel.SpaceBetweenSelectedAndAdjacentPages = config.carSelectCfg.spaceBetweenSelectedAndAdjacentPages;
      carousel.SpaceBetweenOtherPages = config.carSelectCfg.spaceBetweenOtherPages;
      carousel.SelectedPageItemsScale = config.carSelectCfg.selectedPageItemsScale;
      carousel.OtherPagesItemsScale = config.carSelectCfg.otherPagesItemsScale;
      carousel.AdjacentToSelectedPageItemsScale = config.carSelectCfg.adjacentToSelectedPageItemsScale;

      carousel.disableDistantElements = F.some(1300f);
      carousel.wrapCarouselAround = config.carSelectCfg.wrapCarouselAround;

      var desiredSelectedIndex = skuToIndex(lastSku.value);
      // With no saved SKU in the list, the selection falls back to the last car if an unlock is
      // pending, and otherwise to the first car.
      var index = desiredSelectedIndex.getOrElse(carUnlocksData.currentUnlockableCar.isSome ? cars.Length - 1 : 0);
      var page = indexToPage(index);

      foreach (var car in cars) {
        pageInstantiator.addNewCar(car);
      }

      var pageCount = commitCarouselPages();

      // pageCount is one past the last page, and the clamp below pulls it back. With 3 pages, page
      // 3 becomes 2. The same clamp also bounds a saved index that lies beyond the pages.
      if (whenLeavingScreenWasOnCarUnlockPage) page = pageCount;
      page = Mathf.Clamp(page, 0, pageCount - 1);

      carousel.setPage(page, forceWithoutTransition: true);

      // Called directly because setPage may not emit when the page value is unchanged. This way
      // the sprite visibility always matches the new buttons.
      onPageChange(carousel.page.value);

      if (carUnlocksData.shouldForceUnlock()) {
        forceUnlock(carUnlocksData);
      }
    }

    /// <summary>
    /// Pushes the grids plus an optional unlock page into the carousel and publishes the count to
    /// pagination. Returns the count so callers can target the last page.
    /// </summary>
    int commitCarouselPages() {
      var pages = pageInstantiator.getAllPagesForCarousel();
      carousel.elements = pages;

      pageCount.value = pages.Count;

      return pages.Count;
    }

    /// <summary>
    /// Darkens the screen, shows the finger hint and moves to the unlock page. On the first tap of
    /// the unlock button, it hides the hint and lightens the background again.
    /// </summary>
    void forceUnlock(WorldCarUnlocksController worldCarUnlocksData) {
      isAnimating.value = true;
      darkenBackgroundActive.value = true;

      worldCarUnlocksData.carUnlockBinding.fingerAnim.gameObject.SetActive(true);
      // Resets the overlay to transparent black, so the darken tween fades in from zero alpha.
      backing.darkenBackground.color = Color.black.withAlpha(0f);

      carousel.setPage(carousel.elements.Count - 1);

      track(worldCarUnlocksData.carUnlockBinding.tapToUnlock.onClick
        .subscribeForOneEvent(_ => {
          worldCarUnlocksData.carUnlockBinding.fingerAnim.gameObject.SetActive(false);
          animateBackgroundLighten().Play().OnComplete(() => {
            darkenBackgroundActive.value = false;
          });
        }));
    }

    /// <summary>
    /// Both tweens are returned paused, so callers choose when to Play and can attach OnComplete.
    /// </summary>
    Tween animateBackgroundDarken() =>
      backing.darkenBackground
        .DOColor(Color.black.withAlpha(0.7f),
          backing.darkenBackgroundTweenDurationS)
        .SetEase(backing.darkenBackgroundEase).Pause();

    Tween animateBackgroundLighten() =>
      backing.darkenBackground
        .DOColor(Color.black.withAlpha(0f),
          backing.darkenBackgroundTweenDurationS)
        .SetEase(backing.lightenBackgroundEase).Pause();

    /// <summary>
    /// Returns the world's sorted cars that are unlocked. When one matches lastSku, the array first
    /// goes through removeAt at that index before being wrapped.
    /// </summary>
    ImmutableArray<CarsSkinModel> getCarList(string lastSku) {
      var cars =
        world.getSortedCarsSkinModels()
          .Where(model => model._isUnlocked.value)
          .ToArray();
      return cars
        .indexWhere(car => car.iapData.androidSku == lastSku)
        .fold(
          ImmutableArrayUnsafe.createByMove(cars),
          idx => {
            var elem = cars[idx];
            cars.removeAt(idx, elem);
            return ImmutableArrayUnsafe.createByMove(cars);
          });
    }

    Option<int> skuToIndex(string sku) {
      for (var i = 0; i < cars.Length; i++) {
        if (cars[i].prefab.iapData.androidSku == sku) return i.some();
      }

      return F.none<int>();
    }

    /// <summary>
    /// Integer division: with 6 per page, index 7 falls on page 1.
    /// </summary>
    int indexToPage(int index) => index / itemsPerPage;

    /// <summary>
    /// Clicking a car on another page only scrolls to that page. A click on the active page selects
    /// the car. All clicks are ignored during animations.
    /// </summary>
    void buttonClicked(int index) {
      if (isAnimating.value) {
        return;
      }

      var targetPage = indexToPage(index);
      if (targetPage == carousel.page.value) {
        carSelected(cars[index], pageInstantiator.buttons[index]._1);
      } else
        carousel.setPage(targetPage);
    }

    /// <summary>
    /// Releases the press scale first. Only unlocked cars become the remembered selection, but
    /// every click is published on _carClick.
    /// </summary>
    void carSelected(CarsSkinModel car, CarButton button) {
      button.uiDownScale.pointerUp();

      if (car.isUnlocked.value)
        saveLastCar(car);

      _carClick.push(car);
    }

    public void saveLastCar(string sku) => lastSku.value = sku;

    public void saveLastCar(CarsSkinModel model) => lastSku.value = model.prefab.iapData.androidSku;
  }
}
}
