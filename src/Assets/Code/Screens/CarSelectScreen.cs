/*
 * Builds a car selection carousel with one button per car skin model, grouped into pages of
 * ItemsPerPage buttons, each page a copy of a grid template. When the game config is an
 * FKRsGameConfig, it supplies the carousel spacing, scales, wrapping and page size. The start page
 * is the one stored in a player preference; with none stored, it is the first page holding an
 * unlocked car. A click on a button on another page scrolls there, and a click on the current page
 * pushes the car into carClick. The random car button picks an unlocked car, scrolls to it, then
 * selects it after a delay.
 */
using DG.Tweening;
using game_general.Utils.Behaviours;
using Assets.Code.Models;
using Assets.Code.UI;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using com.beltelor.LORVARELLib.Concurrent;
using com.beltelor.LORVARELLib.Config;
using com.beltelor.LORVARELLib.Components;
using com.beltelor.LORVARELLib.Data;
using com.beltelor.LORVARELLib.Extensions;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Logger;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using Assets.Code.Configuration;
using Object = UnityEngine.Object;
using Range = com.beltelor.LORVARELLib.Data.Range;

namespace Assets.Code.Screens
{
  public class CarSelectScreen : CarSelectScreenBase
  {
    [SerializeField] GameObject grid;
    [SerializeField, FormerlySerializedAs("button")] CarButtonLockable buttonPrefab;
    [SerializeField] UIClickForwarder nextButton;
    [SerializeField] UIClickForwarder prevButton;
    [SerializeField] Carousel carousel;
    [SerializeField] BlockBar pagination;
    /// <summary>
    /// Default page size; init replaces it with the config value when the config is an
    /// FKRsGameConfig.
    /// </summary>
    [SerializeField] int ItemsPerPage = 4;
    [SerializeField] PlayRandomCarButton playRandomCarButton;

    [Serializable]
    struct PlayRandomCarButton
    {
      public Button button;
      public DOTweenAnimation popUpAnimation;
      public float carSelectedAnimationDurationSec;
    }

    /// <summary>
    /// Player preference key for the last shown page; a missing value reads as -1.
    /// </summary>
    const string LAST_SELECTED_PAGE = "last-selected-page";

    /// <summary>
    /// Tracks the carousel's page stream; buttonClicked compares click targets against it.
    /// </summary>
    int currentPage;
    List<CarButtonLockable> buttons;
    ImmutableArray<CarsSkinModel> cars;

    protected override void init() {
      // Iterating the Option runs the body at most once, and only when a config is present.
      foreach (var cfg in gameConfig) {
        if (cfg is FKRsGameConfig fkCfg) {
          carousel.SpaceBetweenSelectedAndAdjacentPages =
            fkCfg.carSelectCfg.SpaceBetweenSelectedAndAdjacentPages;
          carousel.SpaceBetweenOtherPages = fkCfg.carSelectCfg.SpaceBetweenOtherPages;
          carousel.SelectedPageItemsScale = fkCfg.carSelectCfg.SelectedPageItemsScale;
          carousel.OtherPagesItemsScale = fkCfg.carSelectCfg.OtherPagesItemsScale;
          carousel.AdjacentToSelectedPageItemsScale =
            fkCfg.carSelectCfg.AdjacentToSelectedPageItemsScale;
          carousel.wrapCarouselAround = fkCfg.carSelectCfg.wrapCarouselAround;
          ItemsPerPage = Convert.ToInt32(fkCfg.carSelectCfg.ItemsPerPage);
        }
      }
      var firstPage = PrefVal.player.integer(LAST_SELECTED_PAGE, -1);
      // Instantiate copies the active state, so copies start inactive until switched on below.
      buttonPrefab.gameObject.SetActive(false);
      // Container being filled; a fresh template copy replaces it each time a page is closed.
      var grd = Object.Instantiate(grid);
      currentPage = firstPage.read;
      cars = world.carsSkinModels;
      var pages = new List<GameObject>();
      buttons = new List<CarButtonLockable>();
      for (var i = 0; i < cars.Length; i++) {
        var element = Object.Instantiate(buttonPrefab);
        element.transform.SetParent(grd.transform, false);
        element.gameObject.SetActive(true);
        // Copies the loop variable so each click handler keeps its own car index.
        var index = i;
        element.gameObject.uiClick().subscribe(_ => buttonClicked(index));
        element.gameObject.SetActive(true);
        element.setModel(cars[i]);
        // With no stored page, the page being filled at the first unlocked car becomes the start
        // page; with 4 per page and the first unlocked car at index 5, pages.Count is 1.
        if (world.carsSkinModels[i].isUnlocked.value && currentPage == -1) {
          currentPage = pages.Count;
        }
        buttons.Add(element);
        // A page is closed after every ItemsPerPage-th button and after the last one; with 4 per
        // page and 6 cars that happens at indexes 3 and 5.
        if (i % ItemsPerPage == (ItemsPerPage - 1) || i == cars.Length - 1) {
          // Collect page when it's finished.
          pages.Add(grd);
          grd.transform.SetParent(carousel.transform, false);
          grd = Object.Instantiate(grid);
        }
      }
      // Hiding the template after copying leaves the page copies active.
      grid.SetActive(false);

      carousel.elements = pages;

      prevButton.onClick.subscribe(_ => {
        analytics.buttonEvent("Car prev button");
        carousel.prevPage();
      });

      nextButton.onClick.subscribe(_ => {
        analytics.buttonEvent("Car next button");
        carousel.nextPage();
      });

      var pageCount = pages.Count;
      // Pagination blocks are used only for up to 10 pages, otherwise the bar is hidden; blocks
      // count from 1 and carousel pages from 0, hence the plus and minus one.
      if (pageCount < 11) {
        if (pagination) {
          pagination.click.subscribe(number => carousel.setPage(number - 1));
          pagination.maxActions = (uint) pageCount;
          carousel.page.subscribe(index => pagination.activeActions = index + 1);
        }
      }
      else if (pagination) {
        pagination.gameObject.SetActive(false);
      }

      // Pulls a stored page past the end, or a -1 left when no car is unlocked, into range; with 3
      // pages a stored 5 becomes 2.
      currentPage = Mathf.Clamp(currentPage, 0, pages.Count - 1);
      carousel.setPage(currentPage, true);
      // Each page change is saved to the preference, tracked in currentPage and checked for
      // unlocked cars.
      carousel.page.subscribe(p => {
        firstPage.write(p);
        currentPage = p;
        checkIfAllCarsLocked(p);
      });
      carousel.movementComplete.subscribe(_ => Log.rdebug("Carousel movement complete"));
      playRandomCarButton.button.uiClick().subscribe(_ => playRandomCar());
    }

    /// <summary>
    /// With 4 per page, index 6 is on page 1.
    /// </summary>
    int indexToPage(int index) => index / ItemsPerPage;

    /// <summary>
    /// A click on an off-page car only scrolls; the car is selected only by a click while its page
    /// is current.
    /// </summary>
    void buttonClicked(int index) {
      var page = indexToPage(index);
      if (page != currentPage) carousel.setPage(page);
      else carSelected(cars[index], buttons[index]);
    }

    void playRandomCar() {
      analytics.buttonEvent("Random car button");
      // Pairs each model with its index so the chosen car's button and page can be found after
      // filtering.
      var unlockedCars =
        cars.Select((m, idx) => F.t(m, idx)).Where(t => t._1.isUnlocked.value).ToImmutableArray();
      // Empty when no car is unlocked, so the loop below does nothing.
      var maybeCar = unlockedCars.random();
      if (maybeCar.isEmpty && Log.isWarn)
        Log.warn($"Can't pick random car in {nameof(CarSelectScreen)}#{nameof(playRandomCar)} - no unlocked cars!");
      foreach (var picked in maybeCar) {
        var car = picked._1;
        var carIndex = picked._2;
        var button = buttons[carIndex];
        carousel.setPage(indexToPage(carIndex));
        if (Log.isDebug) Log.rdebug("Set page");
        // Waits for the next movement completion, presses the button down, and calls carSelected
        // after the configured delay, which releases the press.
        carousel.movementComplete.toFuture().onComplete(_ => {
          if (Log.isDebug) Log.rdebug("Random Car: carousel movement complete");
          button.uiDownScale.pointerDown();
          ASync.WithDelay(playRandomCarButton.carSelectedAnimationDurationSec, () => {
            carSelected(car, button);
          });
        });
      }
    }

    /// <summary>
    /// Shared by direct clicks and the random pick: releases the button's press scale, then pushes
    /// the car to carClick listeners.
    /// </summary>
    void carSelected(CarsSkinModel car, CarButton button) {
      button.uiDownScale.pointerUp();
      _carClick.push(car);
    }

    /// <summary>
    /// Inclusive range: page 2 with 4 per page gives indexes 8 to 11; a last page that is not full
    /// ends at the last car.
    /// </summary>
    Range indexesForPage(int pageNumber) {
      var start = pageNumber * ItemsPerPage;
      return new Range(start, Math.Min(start + ItemsPerPage, cars.Length) - 1);
    }

    /// <summary>
    /// Plays the random car button's pop-up forward when the page has no unlocked car and backwards
    /// otherwise, addressing the tween by its id.
    /// </summary>
    void checkIfAllCarsLocked(int pageNumber) {
      var isUnlockedCarOnCurrentPage = false;
      foreach (var carIndex in indexesForPage(pageNumber)) {
        if (cars[carIndex].isUnlocked.value) {
          isUnlockedCarOnCurrentPage = true;
          break;
        }
      }
      if (isUnlockedCarOnCurrentPage) DOTween.PlayBackwards(playRandomCarButton.popUpAnimation.id);
      else DOTween.PlayForward(playRandomCarButton.popUpAnimation.id);
    }
  }
}
