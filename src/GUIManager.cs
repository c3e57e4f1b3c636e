using UnityEngine;

/// <summary>
/// Acts on the game's buttons while no screen is open, and moves the shop bars with the pointer.
/// </summary>
public class GUIManager : MonoBehaviour {

	public static GUIManager Instance;

	public GameObject menuShopBars;
	public bool shopHidden = true;
	/// <summary>0: the coins; 11-14: the coin packs' prices; 15: the ad removal's price.</summary>
	public TextMesh[] shopTexts;
	public GameObject[] AdsButtons;

	private Transform pressedButton;

	void Awake () {
		Instance = this;
	}

	public void ButtonDown(Transform button) {
		pressedButton = button;
	}

	public void ButtonUp(Transform button) {
		if(button != pressedButton) {
			return;
		}
		pressedButton = null;
		switch(button.name) {
			case "Shop":
				shopHidden = !shopHidden;
				menuShopBars.SetActive(!shopHidden);
				break;
			case "Pause": GameManager.Instance.existScreen = true; break;
			case "RemoveAds": GameBillingManager.purchase(GameBillingManager.REMOVE_ADS_ITEM); break;
			case "Coins1": GameBillingManager.purchase(GameBillingManager.COINS_ITEM_1); break;
			case "Coins2": GameBillingManager.purchase(GameBillingManager.COINS_ITEM_2); break;
			case "Coins3": GameBillingManager.purchase(GameBillingManager.COINS_ITEM_3); break;
			case "Coins4": GameBillingManager.purchase(GameBillingManager.COINS_ITEM_4); break;
			default: break;
		}
	}

	/// <summary>
	/// Moves the shop bars vertically with the pointer: the inverse of InputManager.RecalculatePoz.
	/// </summary>
	public void MoveShop(Vector3 currentPosition, Vector3 screenPoint, Vector3 offset) {
		Vector3 position = menuShopBars.transform.localPosition;
		position.y = Camera.main.ScreenToWorldPoint(new Vector3(screenPoint.x, currentPosition.y, screenPoint.z)).y + offset.y;
		menuShopBars.transform.localPosition = position;
	}
}
