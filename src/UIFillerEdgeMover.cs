/*
 * Keeps this image at the moving edge of a horizontally filled source image, updating after each
 * frame's Update and also in edit mode.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class UIFillerEdgeMover : MonoBehaviour {

  [SerializeField]
  Image fillerSource;

  [SerializeField]
  float targetOffset;

  Image targetImage;

  void Awake() {
    targetImage = GetComponent<Image>();
  }

  void LateUpdate() {
    UpdatePosition();
  }

  void UpdatePosition() {
    // Does nothing unless the source is a Filled image with the Horizontal method.
    if (targetImage != null && fillerSource != null && fillerSource.type == Image.Type.Filled && fillerSource.fillMethod == Image.FillMethod.Horizontal) {
      // Source xMin -100, width 200 and fill 0.25 put the edge at -50. A target 20 wide with
      // offset 0 then gets x = -50 - 10 = -60.
      float offsetTotal = fillerSource.rectTransform.rect.xMin + (fillerSource.rectTransform.rect.width * fillerSource.fillAmount);
      float offset = (-targetImage.rectTransform.rect.width / 2) + targetOffset;
      Vector2 pos = targetImage.rectTransform.anchoredPosition;
      pos.x = offsetTotal + offset;
      targetImage.rectTransform.anchoredPosition = pos;
    }
  }
}
