using UnityEngine;

/// <summary>
/// Keeps the player's progress in PlayerPrefs. HasAds is 1 while the game shows ads and 0 once they are bought off.
/// </summary>
public static class SaveManager {

	public static int GetCoins() {
		return PlayerPrefs.GetInt("Coins", 0);
	}

	public static void SetCoins(int coins) {
		PlayerPrefs.SetInt("Coins", coins);
	}

	public static int GetHasAds() {
		return PlayerPrefs.GetInt("HasAds", 1);
	}

	public static void SetHasAds(int hasAds) {
		PlayerPrefs.SetInt("HasAds", hasAds);
	}
}
