/*
 * Buys the game's products through the platform's billing service and grants each with the game's
 * own handlers: "500" and "2000" add the two candy packs, "noads" removes the ads and "World2" to
 * "World5" open a tale. RestorePurchases asks the store for what was bought for good, which comes
 * back through ProcessPurchase.
 */
using UnityEngine;
using UnityEngine.Purchasing;

// Universe imports this namespace; the store's code is StoreManager below.
namespace Stores { }

public class StoreManager : MonoBehaviour, IStoreListener
{
    public static StoreManager instance;

    IStoreController controller;
    IExtensionProvider extensions;

    void Awake()
    {
        instance = this;
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct("500", ProductType.Consumable);
        builder.AddProduct("2000", ProductType.Consumable);
        builder.AddProduct("noads", ProductType.NonConsumable);
        for (int i = 2; i <= 5; i++)
        {
            builder.AddProduct("World" + i, ProductType.NonConsumable);
        }
        UnityPurchasing.Initialize(this, builder);
    }

    public void Buy(string productId)
    {
        if (controller == null)
        {
            Debug.Log("Store is not ready: " + productId);
            return;
        }
        controller.InitiatePurchase(productId);
    }

    public void RestorePurchases()
    {
        if (extensions == null)
            return;
        extensions.GetExtension<IGooglePlayStoreExtensions>().RestoreTransactions(result => Debug.Log("Restore purchases: " + result));
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        this.controller = controller;
        this.extensions = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("Store failed to initialize: " + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        string id = e.purchasedProduct.definition.id;
        if (id == "500")
            Progress.Coins += GameManager.instance.packOfCoins1;
        else if (id == "2000")
            Progress.Coins += GameManager.instance.packOfCoins2;
        else if (id == "noads")
            GameManager.instance.BT_Buy_Ads();
        else if (id == "World2")
            GameManager.instance.BT_Buy_World2();
        else if (id == "World3")
            GameManager.instance.BT_Buy_World3();
        else if (id == "World4")
            GameManager.instance.BT_Buy_World4();
        else if (id == "World5")
            GameManager.instance.BT_Buy_World5();
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        Debug.Log("Purchase of " + product.definition.id + " failed: " + reason);
    }
}
