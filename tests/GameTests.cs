/*
 * Tests drive the game through Program.BuildScene and Program.Step, as the console start does, and
 * then check scene objects and saved values. The scene, PlayerPrefs and Input are static, so each
 * test rebuilds them, and the assembly attribute keeps tests from running at the same time. The
 * store tests edit the listing or owned products after BuildScene but before the first frame, when
 * GameManager starts the store.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test builds the scene that the start builds, and runs frames through the start's input lines.
public class GameTests {

	/// <summary>
	/// These are read on each use, because every BuildScene replaces the instances.
	/// </summary>
	static GUIManager gui => GUIManager.Instance;
	static GameObject adsButton => GUIManager.Instance.AdsButtons[0];
	static AndroidInventory store => AndroidInAppPurchaseManager.instance.inventory;
	static float playerY => PlayerManager.Instance.transform.position.y;

	static void Run(bool touch, params string[] lines) {
		Program.BuildScene(touch);
		Then(lines);
	}

	/// <summary>
	/// Continues in the current scene and ignores Step's printed output.
	/// </summary>
	static void Then(params string[] lines) {
		foreach (string line in lines) {
			Program.Step(line);
		}
	}

	[Fact]
	public void CameraFollowsPlayer() {
		// One press and two held frames give three frames of lift; the camera is expected 30.8
		// left of and 1 below the player, at z -10.
		Run(false, "down 300 60", "", "");
		Vector3 camera = Camera.main.transform.position, player = PlayerManager.Instance.transform.position;
		Assert.True(player.y > 0);
		Assert.Equal(player.x - 30.8f, camera.x, 3);
		Assert.Equal(player.y - 1, camera.y, 3);
		Assert.Equal(-10, camera.z);
	}

	[Fact]
	public void LaserScrollsAlongX() {
		Run(false, "", "", "");
		Vector2 offset = Program.laser.renderer.material.mainTextureOffset;
		// Three frames at a scroll speed of 0.5 and 0.02 s each give an x offset of 0.03.
		Assert.Equal(3 * Program.laser.scrollSpeed * Program.deltaTime, offset.x, 4);
		Assert.Equal(0, offset.y);
	}

	[Fact]
	public void PressOnEmptySpaceLiftsPlayerUntilRelease() {
		Run(false, "down 300 60", "", "");
		// Lift is 6; falling at 2 per frame, the frames after up cover it, so the clamp at the
		// ground gives exactly 0.
		Assert.Equal(3 * PlayerManager.Instance.speed * Program.deltaTime, playerY, 3);
		Then("up", "", "", "", "");
		Assert.Equal(0, playerY);
	}

	[Fact]
	public void ButtonsToggleShopAndPauseScreen() {
		Run(false, "down 740 440", "up");
		Assert.True(!gui.shopHidden && gui.menuShopBars.activeSelf);
		Then("down 740 440", "up");
		Assert.True(gui.shopHidden && !gui.menuShopBars.activeSelf);
		Then("down 740 380", "up");
		Assert.True(GameManager.Instance.existScreen);
		// While the pause screen is open, a press on empty space lifts nothing and Shop does not
		// toggle; only Resume closes the screen.
		Then("down 300 60", "", "up", "down 740 440", "up");
		Assert.Equal(0, playerY);
		Assert.True(gui.shopHidden);
		Then("down 740 320", "up");
		Assert.False(GameManager.Instance.existScreen);
	}

	[Fact]
	public void VerticalDragFromShopSwipeMovesShop() {
		// The press at y 250 is 10 above the bars' centre at 240, so moving to y 300 puts them at
		// 290; the later (60, 5) move leaves them there.
		Run(false, "down 740 440", "up", "down 400 250", "move 400 300");
		Assert.Equal(290, gui.menuShopBars.transform.localPosition.y);
		Then("move 460 305", "up");
		Assert.Equal(290, gui.menuShopBars.transform.localPosition.y);
	}

	[Fact]
	public void TouchLiftsPlayerAndTapsButtons() {
		Run(true, "down 300 60", "");
		Assert.True(playerY > 0);
		Then("up", "down 740 380", "up");
		Assert.True(GameManager.Instance.existScreen);
		Then("down 740 320", "up");
		Assert.False(GameManager.Instance.existScreen);
	}

	[Fact]
	public void StoreConnectsAtStartAndShowsListedPrices() {
		// Two empty frames let the store's queued answers arrive, since each comes on an Update
		// after the call that asked.
		Program.BuildScene(false);
		store.prices.Remove(GameBillingManager.COINS_ITEM_4);
		SaveManager.SetHasAds(0);
		adsButton.SetActive(false);
		Then("", "");
		Assert.True(GameBillingManager.isInited);
		// Slot 14, for the removed COINS_ITEM_4, stays "-"; ads were not bought, so HasAds returns
		// to 1 and the button shows.
		Assert.Equal(new[] { "$0.99", "$2.99", "$6.99", "-", "$1.99" }, gui.shopTexts.Skip(11).Select(t => t.text));
		Assert.Equal(1, SaveManager.GetHasAds());
		Assert.True(adsButton.activeSelf);
	}

	[Fact]
	public void ProductsOwnedAtConnectionAreTaken() {
		Program.BuildScene(false);
		// Products owned when the store connects are expected to be taken: COINS_ITEM_2 gives 5000
		// coins, and REMOVE_ADS clears HasAds.
		store.purchased.Add(GameBillingManager.COINS_ITEM_2);
		store.purchased.Add(GameBillingManager.REMOVE_ADS_ITEM);
		Then("", "");
		Assert.Equal("5000", gui.shopTexts[0].text);
		Assert.Equal(0, SaveManager.GetHasAds());
		Assert.False(adsButton.activeSelf);
	}

	[Fact]
	public void CoinPackAddsCoinsOnlyWhenPaid() {
		// Purchases start unpaid, so the first Coins1 press (60, 380) adds nothing; once paid, the
		// same press adds 1000.
		Run(false, "", "down 60 380", "up", "");
		Assert.Equal(0, SaveManager.GetCoins());
		Assert.Equal("-", gui.shopTexts[0].text);
		AndroidInAppPurchaseManager.instance.purchasesPaid = true;
		Then("down 60 380", "up", "");
		Assert.Equal(1000, SaveManager.GetCoins());
		Assert.Equal("1000", gui.shopTexts[0].text);
	}

	[Fact]
	public void PaidAdRemovalHidesAdButtons() {
		Program.BuildScene(false);
		AndroidInAppPurchaseManager.instance.purchasesPaid = true;
		// RemoveAds sits at (60, 440).
		Then("", "down 60 440", "up");
		Assert.Equal(0, SaveManager.GetHasAds());
		Assert.False(adsButton.activeSelf);
	}
}
