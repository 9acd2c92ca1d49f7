/*
 * Options screen whose sound and vibration toggles flip the global flags, refresh the checkmarks
 * and save the settings through Rennotra.Prefs; opening the screen refreshes too.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionsMenu : MenuScreen {

  [Header("Options menu")]
  public Button soundButton;
  public Button vibrationButton;
  public GameObject soundCheckmark;
  public GameObject vibrationCheckmark;
  public Button removeAdsButton;

  public override void Awake() {
    base.Awake();
    The.optionsMenu = this;
  }

  public override void Open(bool useAnimation = true, bool setPreviousMenu = true) {
    base.Open(useAnimation, setPreviousMenu);
    Refresh();
  }

  public void ToggleSound() {
    Audio.enabled = !Audio.enabled;
    Refresh();
    Rennotra.Prefs.SaveGameSettings();
  }

  public void ToggleVibration() {
    Vibration.isEnabled = !Vibration.isEnabled;
    Refresh();
    Rennotra.Prefs.SaveGameSettings();
    // Runs after the flag change, so it sees the new setting.
    Vibration.Vibrate();
  }

  public void RestorePurchasesButton() {
  }

  public void PrivacyButton() {
    SayKit.revokeGdprConsent();
  }

  public void NoAdsButton() {
  }

  public void Refresh() {
    soundCheckmark.SetActive(Audio.enabled);
    vibrationCheckmark.SetActive(Vibration.isEnabled);
    // Clickable only while Var.adsEnabled is true.
    removeAdsButton.interactable = Var.adsEnabled;
  }

}
