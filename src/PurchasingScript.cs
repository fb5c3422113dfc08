using System;
using UnityEngine.Purchasing;
using UnityEngine;
using UnityEngine.Purchasing.Extension;


/// <summary>
/// Unity IAP listener for this game's store. The controller and extension provider are static, so
/// one initialization serves every instance of this component, and Start skips setup while they are
/// set.
/// </summary>
public class PurchasingScript : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// These three ids are registered in InitializePurchasing, but ProcessPurchase only logs for
    /// them and grants nothing.
    /// </summary>
    public static string kProductIDConsumable = "consumable";
    public static string kProductIDNonConsumable = "nonconsumable";
    public static string kProductIDSubscription = "subscription";


    // adding new packages (provide id's for every package to add new package along with that id)
    public static string MyProduct1 = "noads_pack"; // remove ads
    /// <summary>
    /// Each MyProduct string, including the one above, is used unchanged as the general id, as the
    /// Apple and Google Play store id, and as the key ProcessPurchase compares ordinally
    /// (case-sensitive). A rename has to match the store listing exactly.
    /// </summary>
    public static string MyProduct2 = "unlockall_pack"; // unlock all skins
    public static string MyProduct3 = "500_pack"; // 500 coins
    public static string MyProduct4 = "1500_pack"; // 1500 coins
    public static string MyProduct5 = "5000_pack"; // 5000 coins
    public static string MyProduct6 = "15000_pack"; // 15000 coins
    public static string MyProduct7 = "2_xp"; // 2 xp
    public static string MyProduct8 = "10_xp"; // 10 xp
    public static string MyProduct9 = "unlimited_stamina"; // unlimited stamina
    public static string MyProduct10 = "special_offer"; // special offer


    /// <summary>
    /// Only referenced in the subscription IDs map; the game always buys through
    /// kProductIDSubscription.
    /// </summary>
    private static string kProductNameAppleSubscription = "com.unity3d.subscription.new";
    private static string kProductNameGooglePlaySubscription = "com.unity3d.subscription.original";

    /// <summary>
    /// Both are set only in OnInitialized and never cleared, so once initialization succeeds
    /// IsInitialized stays true for the rest of the run.
    /// </summary>
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    private static Action<bool> ec;


    void Start()
    {
        // If we haven't set up the Unity Purchasing reference
        if (m_StoreController == null)
        {
            // Begin to configure our connection to Purchasing
            InitializePurchasing();
        }
    }


    /// <summary>
    /// Builds the catalogue and starts asynchronous initialization. The early return happens only
    /// after OnInitialized has stored both references; each call made before that callback submits
    /// a new configuration.
    /// </summary>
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

        // Add a product to sell / restore by way of its identifier, associating the general identifier
        // with its store-specific identifiers.
        builder.AddProduct(kProductIDConsumable, ProductType.Consumable);
        // Continue adding the non-consumable product.
        builder.AddProduct(kProductIDNonConsumable, ProductType.NonConsumable);
        // And finish adding the subscription product. Notice this uses store-specific IDs, illustrating
        // if the Product ID was configured differently between Apple and Google stores. Also note that
        // one uses the general kProductIDSubscription handle inside the game - the store-specific IDs 
        // must only be referenced here. 
        builder.AddProduct(kProductIDSubscription, ProductType.Subscription, new IDs()
        {
            { kProductNameAppleSubscription, AppleAppStore.Name },
            { kProductNameGooglePlaySubscription, GooglePlay.Name },
        });



        // adding new products
        builder.AddProduct(MyProduct1, ProductType.Consumable, new IDs
        {
            { MyProduct1, AppleAppStore.Name},
            {MyProduct1, GooglePlay.Name }
        });


        // Every MyProduct is registered as Consumable, so after ProcessPurchase returns Complete
        // the store allows the same product to be bought again. The grant is kept only in
        // PlayerPrefs and StatesManager.
        builder.AddProduct(MyProduct2, ProductType.Consumable, new IDs
        {
            { MyProduct2, AppleAppStore.Name},
            {MyProduct2, GooglePlay.Name }
        });


        builder.AddProduct(MyProduct3, ProductType.Consumable, new IDs
        {
            { MyProduct3, AppleAppStore.Name},
            {MyProduct3, GooglePlay.Name }
        });


        builder.AddProduct(MyProduct4, ProductType.Consumable, new IDs
        {
            { MyProduct4, AppleAppStore.Name},
            {MyProduct4, GooglePlay.Name }
        });


        builder.AddProduct(MyProduct5, ProductType.Consumable, new IDs
        {
            { MyProduct5, AppleAppStore.Name},
            {MyProduct5, GooglePlay.Name }
        });


        builder.AddProduct(MyProduct6, ProductType.Consumable, new IDs
        {
            { MyProduct6, AppleAppStore.Name},
            {MyProduct6, GooglePlay.Name }
        });


        builder.AddProduct(MyProduct7, ProductType.Consumable, new IDs
        {
            { MyProduct7, AppleAppStore.Name},
            {MyProduct7, GooglePlay.Name }
        });


        builder.AddProduct(MyProduct8, ProductType.Consumable, new IDs
        {
            { MyProduct8, AppleAppStore.Name},
            {MyProduct8, GooglePlay.Name }
        });


        builder.AddProduct(MyProduct9, ProductType.Consumable, new IDs
        {
            { MyProduct9, AppleAppStore.Name},
            {MyProduct9, GooglePlay.Name }
        });


        builder.AddProduct(MyProduct10, ProductType.Consumable, new IDs
        {
            { MyProduct10, AppleAppStore.Name},
            {MyProduct10, GooglePlay.Name }
        });



        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }


    /// <summary>
    /// Both references arrive in the same OnInitialized call; checking both keeps BuyProductID and
    /// RestorePurchases from dereferencing either while it is null.
    /// </summary>
    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }



    public void BuyConsumable()
    {
        // Buy the consumable product using its general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(kProductIDConsumable);
    }


    /// <summary>
    /// Passes the general id. If purchasing is not ready or the product is unavailable,
    /// BuyProductID only logs and no purchase callback follows.
    /// </summary>
    public void BuyMyProduct1()
    {
        BuyProductID(MyProduct1);
    }


    public void BuyMyProduct2()
    {
        BuyProductID(MyProduct2);
    }


    public void BuyMyProduct3()
    {
        BuyProductID(MyProduct3);
    }

    public void BuyMyProduct4()
    {
        BuyProductID(MyProduct4);
    }


    public void BuyMyProduct5()
    {
        BuyProductID(MyProduct5);
    }


    public void BuyMyProduct6()
    {
        BuyProductID(MyProduct6);
    }


    public void BuyMyProduct7()
    {
        BuyProductID(MyProduct7);
    }


    public void BuyMyProduct8()
    {
        BuyProductID(MyProduct8);
    }


    public void BuyMyProduct9()
    {
        BuyProductID(MyProduct9);
    }


    public void BuyMyProduct10()
    {
        BuyProductID(MyProduct10);
    }



    public void BuyNonConsumable()
    {
        // Buy the non-consumable product using its general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(kProductIDNonConsumable);
    }


    public void BuySubscription()
    {
        // Buy the subscription product using its the general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        // Notice how we use the general product identifier in spite of this ID being mapped to
        // custom store-specific identifiers above.
        BuyProductID(kProductIDSubscription);
    }



    /// <summary>
    /// Both failure paths end in a log line only. Neither OnPurchaseFailed nor ProcessPurchase is
    /// invoked for them, so callers cannot observe the failure.
    /// </summary>
    void BuyProductID(string productId)
    {
        // If Purchasing has been initialized ...


        if (IsInitialized())
        {
            // ... look up the Product reference with the general product identifier and the Purchasing 
            // system's products collection.
            Product product = m_StoreController.products.WithID(productId);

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
            // retrying initialization.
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
            apple.RestoreTransactions((result) =>
            {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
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
    }


    /// <summary>
    /// The static references stay null after this, so every later Buy and RestorePurchases call
    /// logs Not initialized until InitializePurchasing runs again and succeeds.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    /// <summary>
    /// Grants the reward for the delivered product, matching ids ordinally and case-sensitively.
    /// Every branch, including an unrecognized id, ends in the Complete return, which tells the
    /// store the transaction is finished.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // A consumable product has been purchased by this user.
        if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        // Or ... a non-consumable product has been purchased by this user.
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDNonConsumable, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }

        else if (String.Equals(args.purchasedProduct.definition.id, MyProduct1, StringComparison.Ordinal))
        {
            print("my product1 is purchased");
            // The whole grant is these two PlayerPrefs flags; nothing further is kept with the
            // store.
            PlayerPrefs.SetInt("Purchasing", 1);
            PlayerPrefs.SetInt("isAdsoff", 1);
            // Puts time back to normal speed, ending any pause that was active when the purchase
            // began.
            Time.timeScale = 1;
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }


        else if (String.Equals(args.purchasedProduct.definition.id, MyProduct2, StringComparison.Ordinal))
        {
            print("my product2 is purchased");
            PlayerPrefs.SetInt("isAdsoff", 1);

            // This replaces any stored Point value with 250 rather than adding to it.
            PlayerPrefs.SetInt("Point", 250);
            // Marks indices 0 to 6 owned for both the male and female skin objects. It uses the
            // same "UnlockSkin" + object name + index key that SkinManager reads, and 7 matches
            // the length of the default SkinCost array.
            for (int i = 0; i < 7; i++)
            {
                PlayerPrefs.SetInt("UnlockSkin" + GameManager.Instance.MaleHeroSkin.name + i, 1);
                PlayerPrefs.SetInt("UnlockSkin" + GameManager.Instance.FemaleHeroSkin.name + i, 1);
            }

            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }


        else if (String.Equals(args.purchasedProduct.definition.id, MyProduct3, StringComparison.Ordinal))
        {
            print("my product3 is purchased");
            StatesManager.Instance.Money(500);
            // This runs after the coins are added. GameObject.Find returns null when no active
            // object is named IAP, and the .gameObject access then throws, so the time-scale reset
            // and log below are skipped while the coins stay granted.
            GameObject.Find("IAP").gameObject.SetActive(false);
            Time.timeScale = 1;
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }

        else if (String.Equals(args.purchasedProduct.definition.id, MyProduct4, StringComparison.Ordinal))
        {
            print("my product4 is purchased");
            StatesManager.Instance.Money(1500);
            GameObject.Find("IAP").gameObject.SetActive(false);
            Time.timeScale = 1;
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }

        else if (String.Equals(args.purchasedProduct.definition.id, MyProduct5, StringComparison.Ordinal))
        {
            print("my product5 is purchased");
            StatesManager.Instance.Money(5000);
            GameObject.Find("IAP").gameObject.SetActive(false);
            Time.timeScale = 1;
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }

        else if (String.Equals(args.purchasedProduct.definition.id, MyProduct6, StringComparison.Ordinal))
        {
            print("my product6 is purchased");
            StatesManager.Instance.Money(15000);
            GameObject.Find("IAP").gameObject.SetActive(false);
            Time.timeScale = 1;
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }

        else if (String.Equals(args.purchasedProduct.definition.id, MyProduct7, StringComparison.Ordinal))
        {
            print("my product7 is purchased");
            StatesManager.Instance.PointsUpdate(3);
            GameObject.Find("IAP").gameObject.SetActive(false);
            Time.timeScale = 1;
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }

        else if (String.Equals(args.purchasedProduct.definition.id, MyProduct8, StringComparison.Ordinal))
        {
            print("my product8 is purchased");
            StatesManager.Instance.PointsUpdate(10);
            GameObject.Find("IAP").gameObject.SetActive(false);
            Time.timeScale = 1;
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }

        else if (String.Equals(args.purchasedProduct.definition.id, MyProduct9, StringComparison.Ordinal))
        {
            print("my product9 is purchased");
            StatesManager.Instance.UnlimitedStamina();
            GameObject.Find("IAP").gameObject.SetActive(false);
            Time.timeScale = 1;
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }


        else if (String.Equals(args.purchasedProduct.definition.id, MyProduct10, StringComparison.Ordinal))
        {
            print("my product10 is purchased");
            PlayerPrefs.SetInt("isAdsoff", 1);
            StatesManager.Instance.PointsUpdate(19);
            StatesManager.Instance.Money(5000);
            StatesManager.Instance.UnlimitedStamina();
            // When no active object is named IAP, the null access throws and the catch hides
            // SpecialOfferPanel instead. If that lookup also fails, the exception leaves this
            // method.
            try { GameObject.Find("IAP").gameObject.SetActive(false); } catch { GameObject.Find("SpecialOfferPanel").gameObject.SetActive(false); }
            Time.timeScale = 1;
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }

        // Or ... a subscription product has been purchased by this user.
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDSubscription, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        // Or ... an unknown product has been purchased by this user. Fill in additional products here....
        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        // Return a flag indicating wither this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // saving purchased products to the cloud, and when that save is delayed. 
        return PurchaseProcessingResult.Complete;
    }


    /// <summary>
    /// Logs the store-specific id, which for the subscription differs from the general id used
    /// elsewhere in this class.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
}
