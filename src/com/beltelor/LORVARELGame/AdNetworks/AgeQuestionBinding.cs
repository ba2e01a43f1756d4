/*
 * Holds the scene references of the age question dialog prefab. The ad network code clones
 * itemTemplate into content once per option and toggles the other parts.
 */
namespace com.beltelor.LORVARELGame.AdNetworks {
  using UnityEngine;
  using UnityEngine.UI;

  public class AgeQuestionBinding : MonoBehaviour {
    public Text questionText;
    public Button submit;
    public DG.Tweening.DOTweenAnimation animation;
    public RectTransform dropDown;
    public RectTransform selectionTransform;
    public Text selectionText;
    public RectTransform template;
    public RectTransform content;
    public Button itemTemplate;
    public Text itemTemplateText;
    public Text disclaimerText;
  }
}
