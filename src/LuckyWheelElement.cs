/*
 * Shows one wheel entry, a car or a power-up, with a caption and an Animator for highlighting. The
 * car Setup places a model clone under carParent and moves the whole element to layer 5, Unity's
 * UI layer; ClearModel removes the model again.
 */
using UnityEngine;
using UnityEngine.UI;

public class LuckyWheelElement : MonoBehaviour {

  public Text text;
  Animator animator;

  [HideInInspector]
  public VehicleSkin carData;

  [HideInInspector]
  public PowerUp powerUp;

  bool isCar;

  public Transform carParent;

  void Awake() {
    animator = GetComponent<Animator>();
  }

  public void Setup(VehicleSkin data) {
    isCar = true;
    carData = data;
    text.text = data.carName;

    Instantiate(carData.model, carParent);
    GameLogic.SetLayerRecursively(gameObject, 5);
  }

  public void ClearModel() {
    foreach (Transform child in carParent) {
      Destroy(child.gameObject);
    }
  }

  public void Setup(PowerUp powerUp) {
    isCar = false;
    this.powerUp = powerUp;
    text.text = powerUp.ToString();
  }

  public void Activate() {
    animator.SetTrigger("activate");
  }

  public void Deactivate() {
    animator.SetTrigger("deactivate");
  }

  void Update() {

  }

}
