using System;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Sets up Unity IAP and unlocks outfits or removes ads when a purchase is processed. The store
/// references are static, so one initialization serves every instance and every scene.
/// </summary>
public class Inap : MonoBehaviour, IStoreListener
{
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    /// <summary>
    /// A later instance finds the static controller already set and skips initialization.
    /// </summary>
    void Start()
    {
        if (m_StoreController == null)
        {

            InitializePurchasing();
        }
    }
    public void InitializePurchasing()
    {
        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            // ... we are done here.
            return;
        }

        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());


        
        // Only outfits 2 and 3 and the "noads" item are registered. Ids passed to BuyProductID
        // that are not registered are not found, so nothing is bought.
        InitProduct(builder, SaveGame.NAME_ERI[2],SaveGame.NAME_ERI[3],"noads");

        UnityPurchasing.Initialize(this, builder);
    }


    /// <summary>
    /// Every id is registered as NonConsumable, so the store keeps a receipt that OnInitialized can
    /// use to restore ownership.
    /// </summary>
    void InitProduct(ConfigurationBuilder builder,params string[] product)
    {
        for (int i = 0; i < product.Length; i++)
        {
            builder.AddProduct(product[i], ProductType.NonConsumable);
        }
    }

    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    //buy 
    public void BuyAds()
    {
        BuyProductID("noads");
    }

    //make sure Check buy ok when complete
    public void BuyProductID(string productId)
    {
        // If Purchasing has been initialized ...
        if (IsInitialized())
        {

            Product product = m_StoreController.products.WithID(productId);

            // ... look up the Product reference with the general product identifier and the Purchasing 
            // system's products collection.


            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                // asynchronously.
                m_StoreController.InitiatePurchase(product);
            }
            // Otherwise ...
            else
            {
                // ... report the product look-up failure situation  
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        // Otherwise ...
        else
        {
            // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
            // retrying initiailization.
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }


    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
    // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // ... begin restoring purchases
            Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) => {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.

                //call back ok
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        // Otherwise ...
        else
        {
            // We are not running on an Apple device. No work is necessary to restore purchases.
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }


    //  
    // --- IStoreListener
    //

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        Debug.Log("OnInitialized: PASS");

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;

        //restore noads it buy
        Product p = m_StoreController.products.WithID("noads");
        // A "noads" receipt turns ads off even when local save data was lost. Skipping the write
        // when already set avoids a needless save.
        if (p != null && p.hasReceipt && !SaveGame.noads)
        {
            SaveGame.noads = true;
        }
    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    static System.Action<bool> bq;
    public static OneParamMethod<string> PuchasingOK;
    /// <summary>
    /// Runs for new purchases and for restored ones. Returning Complete always tells the store the
    /// purchase is finished, so it is not delivered again.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        bool isOK = false;

        // The outfit is saved before listeners are told, so a listener that reads SaveGame already
        // sees it unlocked.
        foreach (var nameEri in SaveGame.NAME_ERI)
        {
            if (String.Equals(args.purchasedProduct.definition.id, nameEri, StringComparison.Ordinal))
            {
                SaveGame.UnlockOutfit(nameEri);
                Debug.Log("Puchasing OK " + nameEri);
                if (PuchasingOK != null)
                {
                    PuchasingOK(nameEri);
                }
                isOK = true;
            }
        }

        // "noads" is matched only when no outfit id matched. Listeners hear about it before
        // SaveGame.noads is set.
        if (!isOK)
        {
            if (String.Equals(args.purchasedProduct.definition.id, "noads", StringComparison.Ordinal))
            {
                Debug.Log("pass NOADS ");
                if (PuchasingOK != null)
                {
                    PuchasingOK("noads");
                }
                SaveGame.noads = true;
            }
        }


        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
}
