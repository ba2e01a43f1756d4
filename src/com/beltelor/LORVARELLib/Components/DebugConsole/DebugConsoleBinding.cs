/*
 * Holds the scene references the debug console UI needs: holders, labels, a button prefab and a
 * close button.
 */
using UnityEngine;
using UnityEngine.UI;

namespace com.beltelor.LORVARELLib.Components.DebugConsole {
  public class DebugConsoleBinding : MonoBehaviour {
    public GameObject commandGroupsHolder, commandsHolder, logEntriesHolder;
    public Text commandGroupLabel, logEntryPrefab;
    public ButtonBinding buttonPrefab;
    public Button closeButton;
  }
}
