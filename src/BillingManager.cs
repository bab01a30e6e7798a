/*
 * Wraps Unity IAP as a lazily created singleton that also acts as the store listener.
 * OnInitialized stores the controller and replaces the fallback prices with the store's localized
 * strings. BuyItem starts a purchase and remembers a callback for that product, and
 * ProcessPurchase runs the callback when the store reports the purchase. Purchases are ignored
 * until OnInitialized has run.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System.Collections.Generic;
using System;

public class BillingManager : IStoreListener
{
    private static BillingManager g_instance;

    private IStoreController storeController;
    private IExtensionProvider storeExtensionProvider;

    private Dictionary<string, string> localizedPrices;
    private Dictionary<string, Action> productToAction;

    public BillingManager()
    {
        // Fallback price strings shown until the store reports localized ones. GetProductPrice
        // throws KeyNotFoundException for an id found neither here nor in the store's product
        // list.
        localizedPrices = new Dictionary<string, string>
        {
            { "com.talrinix.game.free.gibbets3.remove_ads", "$1.99" },
            { "com.talrinix.game.free.gibbets3.stars1", "$0.99" },
            { "com.talrinix.game.free.gibbets3.stars2", "$1.99" },
            { "com.talrinix.game.free.gibbets3.stars3", "$4.99" },
            { "com.talrinix.game.free.gibbets3.stars4", "$9.99" },
        };
        productToAction = new Dictionary<string, Action>();
    }

    public static BillingManager GetInstance()
    {
        if (g_instance == null)
        {
            g_instance = new BillingManager();
        }
        return g_instance;
    }

    private bool IsInitialized()
    {
        return this.storeController != null && this.storeExtensionProvider != null;
    }

    /// <summary>
    /// Does nothing when the store isn't initialized or the product is unknown or unavailable, and
    /// on_success is then never called.
    /// </summary>
    public void BuyItem(string product_id_common, Action on_success)
    {
        if (this.IsInitialized())
        {
            var product = storeController.products.WithID(product_id_common);
            if (product != null && product.availableToPurchase)
			{
				storeController.InitiatePurchase(product);
                // A later BuyItem for the same id replaces the stored callback.
                productToAction[product_id_common] = on_success;
			}
        }
    }

    public string GetProductPrice(string product_id_common)
    {
        return localizedPrices[product_id_common];
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        storeController = controller;
        storeExtensionProvider = extensions;

        foreach (var product in storeController.products.all)
        {
            localizedPrices[product.definition.id] = product.metadata.localizedPriceString;
        }
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
    }

    /// <summary>
    /// Only products started through BuyItem in this session run their callback and RemoveAds. The
    /// purchase is marked Complete in every case.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) {
        if (productToAction.ContainsKey(args.purchasedProduct.definition.id))
        {
            productToAction[args.purchasedProduct.definition.id]();
            GameData.GetInstance().RemoveAds();
        }
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log("purchase failed:" + failureReason);
    }
}
