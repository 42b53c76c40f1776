/*
 * Registers each id in products as a non-consumable with Unity IAP in Start, and keeps the store
 * controller once initialization succeeds. BuyProduct can start a purchase only after that.
 * ProcessPurchase records the remove-ads purchase in PlayerPrefs and completes every purchase
 * immediately.
 */
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// In-app purchases. products[0] is the remove-ads product; buying it stores "AdShower" 1, which
/// the results popup reads before it shows ads.
/// </summary>
public class Purchaser : MonoBehaviour, IStoreListener
{
    public static Purchaser instance;

    public string[] products;

    private IStoreController storeController;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        for (int i = 0; i < products.Length; i++)
        {
            builder.AddProduct(products[i], ProductType.NonConsumable);
        }
        UnityPurchasing.Initialize(this, builder);
    }

    public void BuyProduct(int index)
    {
        // A purchase asked for before OnInitialized, or after initialization failed, is only
        // logged.
        if (storeController == null)
        {
            Debug.Log("BuyProduct: the store is not initialized");
            return;
        }
        // index must lie within products, or the array access throws.
        storeController.InitiatePurchase(products[index]);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        storeController = controller;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("Store initialization failed: " + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        // Any other product is completed with no stored effect. Returning Complete tells Unity IAP
        // that nothing is pending for this purchase.
        if (e.purchasedProduct.definition.id == products[0])
        {
            PlayerPrefs.SetInt("AdShower", 1);
        }
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        Debug.Log("Purchase of " + product.definition.id + " failed: " + reason);
    }
}
