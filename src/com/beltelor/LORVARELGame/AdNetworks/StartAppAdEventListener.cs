/*
 * Turns StartApp ad-load callbacks into two events, one for a received ad and one for a failed
 * load; an event with no subscribers is skipped.
 */
using System;
using System.Runtime.CompilerServices;
using StartApp;
using UnityEngine;

namespace com.beltelor.LORVARELGame.AdNetworks {
  public class StartAppAdEventListener : StartAppWrapper.AdEventListener {
    public event Action receiveAd;
    public event Action failedToReceiveAd;

    public void onReceiveAd() { if (receiveAd != null) receiveAd(); }
    public void onFailedToReceiveAd() { if (failedToReceiveAd != null) failedToReceiveAd(); }
  }
}
