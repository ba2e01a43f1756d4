/*
 * Reports the target platform as Android in every case, whatever the actual runtime platform.
 */
using System;
using com.beltelor.LORVARELLib.Reactive;
using UnityEngine;
using Object = UnityEngine.Object;

namespace com.beltelor.LORVARELLib.Utilities {
	public static class AppUtils {
    public static AppTargetPlatform targetPlatform { get { return AppTargetPlatform.Android; } }
  }
}
