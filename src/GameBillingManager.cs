using UnityEngine;

public class GameBillingManager : MonoBehaviour
{
    // Google billing products

    public const string REMOVE_ADS_ITEM = "infinitron_bs_remove_ads"; 
    
    public const string COINS_ITEM_1 = "infinitron_bs_1000"; 
    public const int COINS_ITEM_1_Amount = 1000;

    public const string COINS_ITEM_2 = "infinitron_bs_5000"; 
    public const int COINS_ITEM_2_Amount = 5000;

    public const string COINS_ITEM_3 = "infinitron_bs_15000"; 
    public const int COINS_ITEM_3_Amount = 15000;

    public const string COINS_ITEM_4 = "infinitron_bs_50000"; 
    public const int COINS_ITEM_4_Amount = 50000;

    public const string base64EncodedPublicKey = "YOUR_BASE64_ENCODED_PUBLIC_KEY";
    private static bool _isInited = false;

    public static void init()
    {
        #if UNITY_ANDROID
        AndroidInAppPurchaseManager.instance.addProduct(REMOVE_ADS_ITEM);
        AndroidInAppPurchaseManager.instance.addProduct(COINS_ITEM_1);
        AndroidInAppPurchaseManager.instance.addProduct(COINS_ITEM_2);
        AndroidInAppPurchaseManager.instance.addProduct(COINS_ITEM_3);
        AndroidInAppPurchaseManager.instance.addProduct(COINS_ITEM_4);

        AndroidInAppPurchaseManager.instance.addEventListener("on_product_purchased", OnProductPurchased);
        AndroidInAppPurchaseManager.instance.addEventListener("on_product_consumed", OnProductConsumed);
        AndroidInAppPurchaseManager.instance.addEventListener("on_billing_setup_finished", OnBillingConnected);

        AndroidInAppPurchaseManager.instance.loadStore(base64EncodedPublicKey);
        #endif

    }

    public static void purchase(string SKU)
    {
        AndroidInAppPurchaseManager.instance.purchase(SKU);
    }

    public static void consume(string SKU)
    {
        AndroidInAppPurchaseManager.instance.consume(SKU);
    }

    
    public static bool isInited {
        get {
            return _isInited;
        }
    }

    private static void OnProcessingPurchasedProduct(GooglePurchaseTemplate purchase)
    {
        #if UNITY_ANDROID
        switch(purchase.SKU)
        {
            case COINS_ITEM_1:
                GameBillingManager.consume(COINS_ITEM_1);
                break;
            case COINS_ITEM_2:
                GameBillingManager.consume(COINS_ITEM_2);
                break;
            case COINS_ITEM_3:
                GameBillingManager.consume(COINS_ITEM_3);
                break;
            case COINS_ITEM_4:
                GameBillingManager.consume(COINS_ITEM_4);
                break;
            case REMOVE_ADS_ITEM:
                SaveManager.SetHasAds(0);
                GameManager.Instance.RemoveAds();
                break;
                
            default :
                break;
        }
        #endif
    }

    private static void OnProcessingConsumeProduct(GooglePurchaseTemplate purchase)
    {
        #if UNITY_ANDROID
        switch (purchase.SKU) {
            case COINS_ITEM_1: SaveManager.SetCoins(SaveManager.GetCoins() + COINS_ITEM_1_Amount);break;
            case COINS_ITEM_2: SaveManager.SetCoins(SaveManager.GetCoins() + COINS_ITEM_2_Amount);break;
            case COINS_ITEM_3: SaveManager.SetCoins(SaveManager.GetCoins() + COINS_ITEM_3_Amount);break;
            case COINS_ITEM_4: SaveManager.SetCoins(SaveManager.GetCoins() + COINS_ITEM_4_Amount);break;
            default:break;
        }
        GUIManager.Instance.shopTexts[0].text = SaveManager.GetCoins().ToString();
        #endif
    }
    
    private static void OnProductPurchased(CEvent e)
    {
        #if UNITY_ANDROID
        BillingResult result = e.data as BillingResult;
        
        if(result.isSuccess) {
            OnProcessingPurchasedProduct(result.purchase);
        } else {
           
        }
        #endif
    }

    private static void OnProductConsumed(CEvent e)
    {
        #if UNITY_ANDROID
        BillingResult result = e.data as BillingResult;

        if(result.isSuccess) {
            OnProcessingConsumeProduct(result.purchase);
        } else {
          
        }
        #endif
    }


    

    private static void OnBillingConnected(CEvent e)
    {
        #if UNITY_ANDROID
        BillingResult result = e.data as BillingResult;
        AndroidInAppPurchaseManager.instance.removeEventListener("on_billing_setup_finished", OnBillingConnected);

        if(result.isSuccess) {
            
            AndroidInAppPurchaseManager.instance.retrieveProducDetails();
            AndroidInAppPurchaseManager.instance.addEventListener("on_retrieve_produc_finished", OnRetriveProductFinised);
        }
        #endif
    }

    private static void OnRetriveProductFinised(CEvent e) {
        #if UNITY_ANDROID
        BillingResult result = e.data as BillingResult;
        AndroidInAppPurchaseManager.instance.removeEventListener("on_retrieve_produc_finished", OnRetriveProductFinised);

        if(result.isSuccess) {
            UpdateStoreData();
            _isInited = true;
        } else {
           
        }

        #endif
    }

    private static void UpdateStoreData()
    {
        #if UNITY_ANDROID
        if(AndroidInAppPurchaseManager.instance.inventory.GetProductPrice(REMOVE_ADS_ITEM) != null)
        {  
            GUIManager.Instance.shopTexts[15].text = AndroidInAppPurchaseManager.instance.inventory.GetProductPrice(REMOVE_ADS_ITEM);
        }
        
        if(AndroidInAppPurchaseManager.instance.inventory.GetProductPrice(COINS_ITEM_1) != null)
        {
            GUIManager.Instance.shopTexts[11].text = AndroidInAppPurchaseManager.instance.inventory.GetProductPrice(COINS_ITEM_1);
        }
            

        
        if(AndroidInAppPurchaseManager.instance.inventory.GetProductPrice(COINS_ITEM_2) != null)
            GUIManager.Instance.shopTexts[12].text = AndroidInAppPurchaseManager.instance.inventory.GetProductPrice(COINS_ITEM_2);



        if(AndroidInAppPurchaseManager.instance.inventory.GetProductPrice(COINS_ITEM_3) != null)
            GUIManager.Instance.shopTexts[13].text = AndroidInAppPurchaseManager.instance.inventory.GetProductPrice(COINS_ITEM_3);



        if(AndroidInAppPurchaseManager.instance.inventory.GetProductPrice(COINS_ITEM_4) != null)
            GUIManager.Instance.shopTexts[14].text = AndroidInAppPurchaseManager.instance.inventory.GetProductPrice(COINS_ITEM_4);

        if(AndroidInAppPurchaseManager.instance.inventory.IsProductPurchased(REMOVE_ADS_ITEM))
        {
            GameManager.Instance.RemoveAds();
            SaveManager.SetHasAds(0);
        }
        else if (SaveManager.GetHasAds() == 0)
        {
            SaveManager.SetHasAds(1);
            foreach (GameObject go in GUIManager.Instance.AdsButtons)
            {
                go.SetActive(true);
            }
        }


        if(AndroidInAppPurchaseManager.instance.inventory.IsProductPurchased(COINS_ITEM_1)){
            consume(COINS_ITEM_1);
        }
        if(AndroidInAppPurchaseManager.instance.inventory.IsProductPurchased(COINS_ITEM_2)){
            consume(COINS_ITEM_2);
        }
        if(AndroidInAppPurchaseManager.instance.inventory.IsProductPurchased(COINS_ITEM_3)){
            consume(COINS_ITEM_3);
        }
        if(AndroidInAppPurchaseManager.instance.inventory.IsProductPurchased(COINS_ITEM_4)){
            consume(COINS_ITEM_4);
        }
        #endif
    }

}
