/*
 * Rate prompt panel. Both buttons store 1 under "RateUs" followed by distance and then hide the
 * panel, so either answer sets the same flag.
 */
using UnityEngine;

public class RatePanelHandler : MonoBehaviour
{
    public UILabel label;

    public int distance = 3;

    private void OnEnable() {
        this.label.text = Localization.instance.Get("ratepanel_appstore");
    }

    void OnOkClick() {
        PlayerPrefs.SetInt("RateUs" + this.distance, 1);
        this.CloseWindow();
    }

    void OnNoThanksClick() {
        PlayerPrefs.SetInt("RateUs" + this.distance, 1);
        this.CloseWindow();
    }

    private void CloseWindow() {
        this.gameObject.SetActive(false);
    }
}
