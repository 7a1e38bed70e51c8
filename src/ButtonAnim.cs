/*
 * On click, tweens the object to 0.8 scale over 0.1 s, then back to full scale over 0.1 s.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonAnim : MonoBehaviour, IPointerClickHandler {

    public void OnPointerClick(PointerEventData eventData)
    {
        LeanTween.scale(gameObject, new Vector3(0.8f, 0.8f, 1), 0.1f).setOnComplete(() =>
        {
            LeanTween.scale(gameObject, new Vector3(1, 1, 1), 0.1f);
        }
    );
    }
}
