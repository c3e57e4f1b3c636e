// Stand-in for the Android in-app billing plugin, whose store can't be reached here: only the members the game
// calls. Every purchase is answered unpaid; only a test's own call may set purchasesPaid. Answers arrive after
// the call that asked, in the order asked, as the plugin's do; each new scene gets a fresh stand-in.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GooglePurchaseTemplate { public string SKU; }

public class BillingResult {
	public bool isSuccess;
	public GooglePurchaseTemplate purchase;
}

public class CEvent { public object data; }

public class AndroidInventory {
	// The prices that the store lists, and the products owned.
	public Dictionary<string, string> prices = new Dictionary<string, string>();
	public HashSet<string> purchased = new HashSet<string>();

	public string GetProductPrice(string SKU) => prices.TryGetValue(SKU, out string price) ? price : null;
	public bool IsProductPurchased(string SKU) => purchased.Contains(SKU);
}

public class AndroidInAppPurchaseManager : MonoBehaviour {
	private static AndroidInAppPurchaseManager _instance;

	public AndroidInventory inventory = new AndroidInventory();
	public bool purchasesPaid;

	private List<KeyValuePair<string, Action<CEvent>>> listeners = new List<KeyValuePair<string, Action<CEvent>>>();
	private Queue<Action> answers = new Queue<Action>();

	public static AndroidInAppPurchaseManager instance {
		get {
			if (_instance == null || !PlayerLoop.objects.Contains(_instance.gameObject)) {
				_instance = new GameObject("AndroidInAppPurchaseManager").AddComponent<AndroidInAppPurchaseManager>();
			}
			return _instance;
		}
	}

	// The store here lists its products' details whether or not they were added.
	public void addProduct(string SKU) { }

	public void addEventListener(string eventName, Action<CEvent> listener) => listeners.Add(new KeyValuePair<string, Action<CEvent>>(eventName, listener));

	public void removeEventListener(string eventName, Action<CEvent> listener) => listeners.Remove(new KeyValuePair<string, Action<CEvent>>(eventName, listener));

	public void loadStore(string base64EncodedPublicKey) => Answer("on_billing_setup_finished", true, null);

	public void retrieveProducDetails() => Answer("on_retrieve_produc_finished", true, null);

	public void purchase(string SKU) {
		if (purchasesPaid) {
			inventory.purchased.Add(SKU);
		}
		Answer("on_product_purchased", purchasesPaid, SKU);
	}

	public void consume(string SKU) => Answer("on_product_consumed", inventory.purchased.Remove(SKU), SKU);

	private void Answer(string eventName, bool isSuccess, string SKU) {
		CEvent e = new CEvent { data = new BillingResult { isSuccess = isSuccess, purchase = new GooglePurchaseTemplate { SKU = SKU } } };
		answers.Enqueue(() => {
			foreach (KeyValuePair<string, Action<CEvent>> listener in listeners.ToArray()) {
				if (listener.Key == eventName) {
					listener.Value(e);
				}
			}
		});
	}

	void Update() {
		while (answers.Count > 0) {
			answers.Dequeue()();
		}
	}
}
