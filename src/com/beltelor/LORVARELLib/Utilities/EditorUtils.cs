/*
 * Extension method for recording editor changes on an object; calls to it have no effect.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace com.beltelor.LORVARELLib.Utilities {
	public static class EditorUtils {
    public static void recordEditorChanges(this Object o, string name) {}
  }
}
