/*
 * Reads device input as text lines from standard input and prints, for each line, what the scene
 * shows after one frame. Main builds the scene once, with touches reported as well when "--touch"
 * is passed, then hands every line to Step. Step sets Input's pointer and touches, runs
 * PlayerLoop.Frame, and reads back the player, camera, laser, shop, screen, coins and ads state.
 * BuildScene resets the player loop, so it must run before any Step and can run again to start
 * over.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Does Unity's part: builds the game's scene in code, then runs one frame for each line read, as the device.
/// </summary>
public static class Program {

	/// <summary>
	/// Fixed frame time passed to every frame; at speed 100, three frames move the player 3 * 100 *
	/// 0.02 = 6.
	/// </summary>
	public const float deltaTime = 0.02f;

	public static LaserBeam laser;

	/// <summary>
	/// Set by BuildScene; when true, Step also reports the pointer as a touch.
	/// </summary>
	private static bool useTouch;
	/// <summary>
	/// Lets the store's price line print only once per scene.
	/// </summary>
	private static bool pricesShown;

	public static void Main(string[] args) {
		// With the invariant culture, inputs such as "12.5" parse, and numbers print, with a dot
		// whatever the machine's locale.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		BuildScene(args.Contains("--touch"));
		string line;
		while((line = Console.ReadLine()) != null) {
			Console.WriteLine(Step(line));
		}
	}

	/// <summary>
	/// The scene that Unity would load, on a screen of 800 x 480 pixels.
	/// </summary>
	public static void BuildScene(bool touch) {
		// Empties the objects, saved values and input, so every build starts fresh;
		// AndroidInAppPurchaseManager.instance then makes a new store, because its old object is
		// gone.
		PlayerLoop.NewScene();
		useTouch = touch;
		pricesShown = false;

		new GameObject("InputManager").AddComponent<InputManager>().useTouch = touch;
		GameObject player = New("Player", 40, 0);
		player.AddComponent<PlayerManager>().speed = 100;
		GameObject camera = New("Camera", 0, 0, -10);
		camera.AddComponent<Camera>();
		camera.AddComponent<Follow>().target = player.transform;
		GameObject laserBeam = New("Laser", 400, 100);
		laserBeam.AddComponent<Renderer>();
		laser = laserBeam.AddComponent<LaserBeam>();
		laser.scrollSpeed = 0.5f;

		GUIManager gui = new GameObject("GUIManager").AddComponent<GUIManager>();
		// All sixteen texts start as "-", which is what an unlisted product's price slot still
		// shows after the store connects.
		gui.shopTexts = new TextMesh[16];
		for(int i = 0; i < gui.shopTexts.Length; i++) {
			gui.shopTexts[i] = new GameObject("ShopText" + i).AddComponent<TextMesh>();
			gui.shopTexts[i].text = "-";
		}
		// Hidden until Shop toggles it; as a 200-wide button, it catches points within 100 across
		// and 50 up or down of (400, 240).
		gui.menuShopBars = Button("ShopSwipe", 400, 240, 200);
		gui.menuShopBars.SetActive(false);
		Button("Shop", 740, 440, 80);
		Button("Pause", 740, 380, 80);
		Button("Resume", 740, 320, 80);
		// Only RemoveAds is in AdsButtons, so only it is hidden when ads are removed.
		gui.AdsButtons = new GameObject[] { Button("RemoveAds", 60, 440, 80) };
		for(int i = 1; i <= 4; i++) {
			// Coins1 to Coins4 stack below RemoveAds at y = 380, 320, 260 and 200.
			Button("Coins" + i, 60, 440 - 60 * i, 80);
		}
		new GameObject("GameManager").AddComponent<GameManager>();

		// The store's product listing.
		AndroidInventory store = AndroidInAppPurchaseManager.instance.inventory;
		// Prices are keyed by the game's product ids, and a test may remove a key before the first
		// frame.
		store.prices[GameBillingManager.COINS_ITEM_1] = "$0.99";
		store.prices[GameBillingManager.COINS_ITEM_2] = "$2.99";
		store.prices[GameBillingManager.COINS_ITEM_3] = "$6.99";
		store.prices[GameBillingManager.COINS_ITEM_4] = "$14.99";
		store.prices[GameBillingManager.REMOVE_ADS_ITEM] = "$1.99";
	}

	static GameObject New(string name, float x, float y, float z = 0) {
		GameObject go = new GameObject(name);
		go.transform.position = new Vector3(x, y, z);
		return go;
	}

	static GameObject Button(string name, float x, float y, float size) {
		GameObject go = New(name, x, y);
		// The box is size wide and half as tall, so an 80 button catches points within 40 across
		// and 20 up or down of its centre.
		go.AddComponent<BoxCollider>().size = new Vector3(size, size / 2, 1);
		return go;
	}

	/// <summary>
	/// Reads one line as the device ("down X Y", "move X Y", "up", or empty), runs a frame and tells what is seen.
	/// </summary>
	public static string Step(string line) {
		// Empty entries are dropped, so " up " reads as "up" and a blank line as no words.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string word = words.Length > 0 ? words[0] : "";
		// The pointer keeps its last position unless the line gives one.
		Vector3 last = Input.mousePosition, position = last;
		// Down and move need 3 words and up needs 1; any other first word needs 0 words, so it
		// always fails. On failure, nothing changes and no frame runs.
		if(words.Length != (word == "down" || word == "move" ? 3 : word == "up" ? 1 : 0)
			|| words.Length == 3 && !(float.TryParse(words[1], out position.x) && float.TryParse(words[2], out position.y))) {
			return "can't read: " + line;
		}

		bool wasHeld = Input.mouseHeld;
		// Down holds the pointer, and move or an empty line keep it held; only up releases it.
		Input.mouseHeld = word == "down" || wasHeld && word != "up";
		Input.mousePosition = position;
		TouchPhase phase = word == "down" ? TouchPhase.Began : word == "move" ? TouchPhase.Moved : word == "up" ? TouchPhase.Ended : TouchPhase.Stationary;
		// The touch delta is measured from the last pointer position: "down 400 250" then "move
		// 400 300" gives (0, 50).
		Touch touch = new Touch { position = new Vector2(position.x, position.y), deltaPosition = new Vector2(position.x - last.x, position.y - last.y), phase = phase };
		// A touch is reported while held and on the release frame too, through wasHeld, so Ended
		// reaches the game once.
		Input.touches = useTouch && (wasHeld || Input.mouseHeld) ? new Touch[] { touch } : new Touch[0];
		PlayerLoop.Frame(deltaTime);

		GUIManager gui = GUIManager.Instance;
		Vector3 camera = Camera.main.transform.position;
		Vector2 offset = laser.renderer.material.mainTextureOffset;
		string seen = $"player y={PlayerManager.Instance.transform.position.y:0.##} camera=({camera.x:0.##}, {camera.y:0.##}, {camera.z})"
			+ $" laser=({offset.x:0.###}, {offset.y:0.###}) shop={(gui.shopHidden ? "hidden" : "shown")} y={gui.menuShopBars.transform.position.y:0.##}"
			+ $" screen={(GameManager.Instance.existScreen ? "open" : "closed")} coins={SaveManager.GetCoins()} shopTexts[0]={gui.shopTexts[0].text}"
			+ $" ads={(gui.AdsButtons[0].activeSelf ? "shown" : "hidden")}";
		if(GameBillingManager.isInited && !pricesShown) {
			pricesShown = true;
			seen += "\nstore connected, prices 11-15: " + string.Join(" ", gui.shopTexts.Skip(11).Select(t => t.text));
		}
		return seen;
	}
}
