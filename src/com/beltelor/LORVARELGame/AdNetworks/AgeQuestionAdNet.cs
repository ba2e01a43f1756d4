/*
 * Shows an age question dialog in place of an interstitial ad. The factory clones the prefab once
 * at init and builds one button per configured option. It wires the dropdown, selection and submit
 * handlers. Showing the interstitial opens the dialog only when the saved nextShowAt state says it
 * is due. Submitting writes a new state and closes the dialog. The closures and ShouldShow share
 * the static fields enableClick, selectedIndex and shownThisSession.
 */
using System;
using com.beltelor.GoogleAnalytics;
using com.beltelor.LORVARELGame.Configuration;
using com.beltelor.LORVARELLib.Components.DebugConsole;
using com.beltelor.LORVARELLib.Concurrent;
using com.beltelor.LORVARELLib.Data;
using com.beltelor.LORVARELLib.Extensions;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Logger;
using com.beltelor.LORVARELLib.Platform;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using static com.beltelor.LORVARELLib.Extensions.DateTimeExts;

namespace com.beltelor.LORVARELGame.AdNetworks {
  partial class AgeQuestionAdNet : AdNetworkProviderHelpers {
    /// <summary>
    /// Must be set before the factory's init runs; if it is None, no dialog is built and an error
    /// is logged.
    /// </summary>
    public static Option<AgeQuestionBinding> prefab = Option<AgeQuestionBinding>.None;
    /// <summary>
    /// Set each time the dialog is shown; a NextSession state is due only while this is false, so
    /// the dialog shows at most once per session unless the debug console resets it.
    /// </summary>
    static bool shownThisSession;
    /// <summary>
    /// Cleared on submit so taps during the closing animation are ignored; set again when the
    /// dialog is next shown.
    /// </summary>
    static bool enableClick = true;
    /// <summary>
    /// Index into cfg.options of the current choice; it is kept across showings and read by the
    /// selection, submit and show code.
    /// </summary>
    static int selectedIndex;

    const AdNetwork NETWORK = AdNetwork.AgeQuestion;
    public static AdNetworkProvider.IFactory factory =
      new AdNetworkProvider.Factory<Option<FactoryData>>(
        NETWORK,
        RuntimePlatform2.all,
        initData => {
          var config = initData.cfg;
          // Builds the dialog only if a prefab was set; the clone survives scene loads.
          var dataOpt = prefab.map(_prefab => {
            var cfg = config.ageQuestion;
            var instance = _prefab.clone();
            UnityEngine.Object.DontDestroyOnLoad(instance);

            // Tapping the dropdown swaps the selection display for the option list and hides the
            // submit button's parent until an option is picked.
            instance.dropDown.gameObject.uiClick().subscribe(_ => {
              if (!enableClick) return;
              instance.selectionTransform.gameObject.SetActive(false);
              instance.template.gameObject.SetActive(true);
              instance.submit.transform.parent.gameObject.SetActive(false);
            });

            // An option whose details hold the notNow case can hide submit through allowSubmit;
            // options of any other case keep submit visible.
            Action<int> onSelectionButtonPress = idx => {
              var submitButtonEnabled = cfg.options[idx].details.aValue.fold(
                true, notNow => notNow.allowSubmit
              );
              instance.submit.transform.parent.gameObject.SetActive(submitButtonEnabled);
              selectedIndex = idx;
              instance.selectionText.text = cfg.options[idx].text;

              instance.selectionTransform.gameObject.SetActive(true);
              instance.template.gameObject.SetActive(false);
            };

            // Copying i into idx gives each listener its own index; the template's text is set
            // before each clone, so every clone carries its own option's text.
            for (var i = 0 ; i < cfg.options.Count ; i++) {
              var idx = i;
              instance.itemTemplateText.text = cfg.options[i].text;
              var newItem = instance.itemTemplate.clone();
              newItem.onClick.AddListener(() => onSelectionButtonPress(idx));
              newItem.transform.SetParent(instance.content, false);
            }
            // The template and the whole dialog start hidden; only showInterstitial makes the
            // dialog visible.
            instance.itemTemplate.gameObject.SetActive(false);
            instance.gameObject.SetActive(false);

            instance.questionText.text = cfg.questionText;
            instance.disclaimerText.text = cfg.disclaimerText;

            // Preselects the first option, so cfg.options needs at least one entry.
            onSelectionButtonPress(0);

            instance.submit.onClick.AddListener(() => {
              if (!enableClick) return;
              // The option's kind decides when the dialog may return: notNow saves NextSession, or
              // a time nextShowAfter seconds from now. The other two kinds save Shown, which is
              // never due again. An answer also sends its value as an analytics event.
              cfg.options[selectedIndex].details.voidFold(
                notNow => {
                  nextShowAt.write(new ShouldShow(notNow.nextShowAfter.fold(
                    _ => new OneOf<ShouldShow.Shown, ShouldShow.NextSession, DateTime>(new ShouldShow.NextSession()),
                    afterS => new OneOf<ShouldShow.Shown, ShouldShow.NextSession, DateTime>(DateTime.Now.AddSeconds(afterS))
                  )));
                },
                _ => nextShowAt.write(new ShouldShow(
                  new OneOf<ShouldShow.Shown, ShouldShow.NextSession, DateTime>(new ShouldShow.Shown())
                )),
                answer => {
                  initData.analytics.Event(new GAEvent("AgeQuestionaire", "answer", answer.value));
                  nextShowAt.write(new ShouldShow(
                    new OneOf<ShouldShow.Shown, ShouldShow.NextSession, DateTime>(new ShouldShow.Shown())
                  ));
                }
              );

              // Reverses the opening animation and deactivates the dialog once that animation's
              // duration has passed.
              instance.animation.DOPlayBackwards();
              enableClick = false;
              ASync.WithDelay(instance.animation.duration, () => instance.gameObject.SetActive(false));
            });

            return new FactoryData(instance, cfg);
          });
          if (dataOpt.isEmpty)
            Log.error($"Initializing {nameof(AgeQuestionAdNet)}, however prefab is not set!");

          // Debug console entries: reset clears the session flag and makes the dialog due now;
          // show logs which saved state is set.
          DConsole.instance.onShow += dc => {
            var registrar = dc.registrarFor(NETWORK.ToString());
            registrar.register("Reset saved settings", () => {
              shownThisSession = false;
              nextShowAt.write(new ShouldShow(
                new OneOf<ShouldShow.Shown, ShouldShow.NextSession, DateTime>(DateTime.Now)
              ));
            });
            registrar.register("Show save", () => {
              var saved = nextShowAt.read;
              Log.info(
                saved.showOn.aValue.isDefined
                  ? "Show never " + saved.showOn.aValue.isDefined + " and value: " + saved.showOn.aValue
                : saved.showOn.bValue.isDefined
                  ? "Show next session " + saved.showOn.bValue.isDefined + " and value: " + saved.showOn.bValue
                : saved.showOn.cValue.isDefined
                  ? "Show next on datetime " + saved.showOn.cValue.isDefined + " and value: " + saved.showOn.cValue
                : ""
              );
            });
          };

          return createData(dataOpt);
        },
        null,
        dataOpt => new InterstitialFns(
          NETWORK, refreshInterstitial: () => { },
          showInterstitial: () =>
            Future.successful(dataOpt.fold(
              false, data => {
                // Returns false without showing when the saved state is not due; the future is
                // completed immediately in both cases.
                if (!nextShowAt.read.shouldShow) return false;
                
                data.instance.gameObject.SetActive(true);
                // Reapplies submit visibility for the kept selection, since a dropdown tap may
                // have hidden it before the last close.
                var isSubmitButtonEnabled = data.config.options[selectedIndex].details.aValue.fold(
                  true, notNow => notNow.allowSubmit
                );
                data.instance.submit.transform.parent.gameObject.SetActive(isSubmitButtonEnabled);
                enableClick = true;
                data.instance.animation.DORestart();
                shownThisSession = true;
                return true;
              }
            ))
        ),
        null,
        null
      );

    /// <summary>
    /// Stored as "shown", "next-session" or a Unix timestamp string. The default NextSession lets a
    /// new player see the dialog once in the first session. Any other string that is not an
    /// unsigned integer throws while parsing.
    /// </summary>
    static readonly PrefVal<ShouldShow> nextShowAt = PrefVal.player.custom(
      "AgeQuestion_NextShowAt",
      new ShouldShow(new OneOf<ShouldShow.Shown, ShouldShow.NextSession, DateTime>(new ShouldShow.NextSession())),
      v => v.showOn.fold(
        _ => "shown",
        _ => "next-session",
        dt => dt.toUnixTimestamp().ToString()
      ),
      s => new ShouldShow(
        s == "shown"
          ? new OneOf<ShouldShow.Shown, ShouldShow.NextSession, DateTime>(new ShouldShow.Shown())
        : s == "next-session"
          ? new OneOf<ShouldShow.Shown, ShouldShow.NextSession, DateTime>(new ShouldShow.NextSession())
        : new OneOf<ShouldShow.Shown, ShouldShow.NextSession, DateTime>(fromUnixTimestamp(s.parseUInt().rightOrThrow))
      ),
      true
    );

    partial struct ShouldShow {
      public readonly OneOf<Shown, NextSession, DateTime> showOn;

      public ShouldShow(OneOf<Shown, NextSession, DateTime> showOn) {
        this.showOn = showOn;
      }

      /// <summary>
      /// Shown is never due; NextSession is due only if not yet shown this session; a time is due
      /// once the clock reaches it, e.g. a saved 10:00 is false at 9:59 and true at 10:00.
      /// </summary>
      public bool shouldShow => showOn.fold(
        _ => false,
        _ => !shownThisSession,
        showAt => DateTime.Now >= showAt
      );
    }

    /// <summary>
    /// Pairs the built dialog with the config its options came from, so showing can read the
    /// selected option's details again.
    /// </summary>
    struct FactoryData {
      public readonly AgeQuestionBinding instance;
      public readonly AgeQuestionCfg config;

      public FactoryData(AgeQuestionBinding instance, AgeQuestionCfg config) {
        this.instance = instance;
        this.config = config;
      }
    }
  }
}
