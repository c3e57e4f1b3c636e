using UnityEngine;

/// <summary>
/// Starts the store and takes the presses while a screen is open over the game.
/// </summary>
public class GameManager : MonoBehaviour {

	public static GameManager Instance;

	public bool existScreen;

	private Transform pressedButton;

	void Awake () {
		Instance = this;
	}

	void Start () {
		GameBillingManager.init();
	}

	public void ButtonDown(Transform button) {
		pressedButton = button;
	}

	public void ButtonUp(Transform button) {
		if(button == pressedButton && button.name == "Resume") {
			existScreen = false;
		}
		pressedButton = null;
	}

	public void RemoveAds() {
		foreach (GameObject go in GUIManager.Instance.AdsButtons) {
			go.SetActive(false);
		}
	}
}
