/*
 * Shows a value out of 100 as a fill and text, hiding itself at zero or below.
 */
using UnityEngine;
using UnityEngine.UI;

public class uiSlider : MonoBehaviour {
    public Image _slider;
    public Text _txtDesc;

    public void updateAmount(float amount) {
        if (amount > 0) {
            amount = amount > 100 ? 100 : amount;
            this.gameObject.SetActive(true);
            _txtDesc.text = Tools.formatFloat(amount, 2) + "/100";
            // Values above 100 are clamped first, so 150 fills fully and 25 fills 0.25.
            _slider.fillAmount = amount / 100;
        }
        else {
            this.gameObject.SetActive(false);
        }
    }
}
