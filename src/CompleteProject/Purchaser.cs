namespace CompleteProject
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.Purchasing;
    using UnityEngine.UI;

    /// <summary>
    /// Unity IAP listener for three products. The store references are static, so they are shared
    /// by every Purchaser and outlive this component.
    /// </summary>
    public class Purchaser : MonoBehaviour, IStoreListener
    {

        public Text metalModePriceText;
        public Text gem10PriceText;
        public Text gem30PriceText;

        /// <summary>
        /// Both are set together in OnInitialized and are never cleared, so once set, later
        /// Purchaser instances skip initialization.
        /// </summary>
        private static IStoreController m_StoreController;
        private static IExtensionProvider m_StoreExtensionProvider;

        /// <summary>
        /// The kProductID values are the cross-store ids used by BuyProductID, ProcessPurchase and
        /// the builder. The kProductName values are the store-specific ids they map to.
        /// </summary>
        private static string kProductIDGem10 = "gem10";
        private static string kProductIDGem30 = "gem30";
        private static string kProductIDMetalMode = "metalMode";

        private static string kProductNameGem10 = "jp.co.telbedex.splitcircle.gem10";
        private static string kProductNameGem30 = "jp.co.telbedex.splitcircle.gem30";
        private static string kProductNameMetalMode = "jp.co.telbedex.splitcircle.metalmode";


        void Start()
        {
           
            // If we haven't set up the Unity Purchasing reference
            if (m_StoreController == null)
            {
                // Begin to configure our connection to Purchasing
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
            // (x3) Register a product with the store   
            var configurationBuilder = builder.Configure<IGooglePlayConfiguration>();
            configurationBuilder.SetPublicKey("YOUR_GOOGLE_PLAY_PUBLIC_KEY");

            // Each product is mapped to the same store-specific id on both the Apple and Google
            // stores.
            builder.AddProduct(kProductIDGem10, ProductType.Consumable, new IDs
            {
                {kProductNameGem10, AppleAppStore.Name},
                {kProductNameGem10, GooglePlay.Name}
            });

            builder.AddProduct(kProductIDGem30, ProductType.Consumable, new IDs
            {
                {kProductNameGem30,AppleAppStore.Name},
                {kProductNameGem30, GooglePlay.Name}
            });

            // Registered as Consumable like the gems, so every completed purchase reaches
            // ProcessPurchase and increments metalFlg again.
            builder.AddProduct(kProductIDMetalMode, ProductType.Consumable, new IDs
            {
                {kProductNameMetalMode, AppleAppStore.Name},
                {kProductNameMetalMode, GooglePlay.Name}
            });
            
            // Initialization is asynchronous and ends in OnInitialized or OnInitializeFailed.
            // Until then, IsInitialized is false and the Buy methods only log.
            UnityPurchasing.Initialize(this, builder);
        }


        private bool IsInitialized()
        {
            // Only say we are initialized if both the Purchasing references are set.
            return m_StoreController != null && m_StoreExtensionProvider != null;
        }


        public void   BuyGem10()
        {
            
            BuyProductID(kProductIDGem10);
           
        }

        public void BuyGem30()
        {
            BuyProductID(kProductIDGem30);

        }

        public void BuyMetalMode()
        {
            BuyProductID(kProductIDMetalMode);

        }


        /// <summary>
        /// productId must be one of the kProductID values. An unknown or unavailable id is logged
        /// and not thrown. Any exception is caught, so UI button handlers never see one.
        /// </summary>
        private void BuyProductID(string productId)
        {
            try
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
                        Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id)); // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed asynchronously.
                        // Purchasable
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
            // Complete the unexpected exception handling ...
            catch (Exception e)
            {
                // ... by reporting any unexpected exception for later diagnosis.
                Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
            }
        }

        // Appから商品情報を取得する前に実行
        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            // Purchasing has succeeded initializing. Collect our Purchasing references.
            Debug.Log("OnInitialized: PASS");

            // Overall Purchasing system, configured with products for this application.
            m_StoreController = controller;
            // Store specific subsystem, for accessing device-specific store features.
            m_StoreExtensionProvider = extensions;


        }

        //OnInitializeに失敗した時に実行
        public void OnInitializeFailed(InitializationFailureReason error)
        {
            // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
            Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
        }

        //購入処理を行った時に実行
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
         
            // Compares ordinally against the cross-store id, not the store-specific name.
            if (String.Equals(args.purchasedProduct.definition.id, kProductIDGem10, StringComparison.Ordinal))
            {
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
                // The balance is written to PlayerPrefs immediately, so the grant survives a
                // restart.
                Database.gemNum += 10;
                PlayerPrefs.SetInt("gemNum", Database.gemNum);

                // A mode button stays enabled if its flag is nonzero or the balance reaches its
                // threshold: 10 for KantuuSelectButton, 30 for 3waySelectButton. Example: 5 gems
                // plus 10 gives 15, which enables Kantuu; 3way stays disabled unless 3way is
                // already unlocked. GameObject.Find only finds active objects, so both buttons
                // must be active in the loaded scene.
                if (Database.kantuuFlg == 0 && Database.gemNum < 10) {
                    GameObject.Find("KantuuSelectButton").GetComponent<Button>().interactable = false;
                }
                else {
                    GameObject.Find("KantuuSelectButton").GetComponent<Button>().interactable = true;
                }
                if (Database.threewayFlg == 0 && Database.gemNum < 30) {
                    GameObject.Find("3waySelectButton").GetComponent<Button>().interactable = false;
                }
                else {
                    GameObject.Find("3waySelectButton").GetComponent<Button>().interactable = true;
                }
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductIDGem30, StringComparison.Ordinal))
            {
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
                Database.gemNum += 30;
                PlayerPrefs.SetInt("gemNum", Database.gemNum);
                // Same thresholds after adding 30. Starting from 0, both buttons become enabled.
                if (Database.kantuuFlg == 0 && Database.gemNum < 10) {
                    GameObject.Find("KantuuSelectButton").GetComponent<Button>().interactable = false;
                }
                else {
                    GameObject.Find("KantuuSelectButton").GetComponent<Button>().interactable = true;
                }
                if (Database.threewayFlg == 0 && Database.gemNum < 30) {
                    GameObject.Find("3waySelectButton").GetComponent<Button>().interactable = false;
                }
                else {
                    GameObject.Find("3waySelectButton").GetComponent<Button>().interactable = true;
                }
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductIDMetalMode, StringComparison.Ordinal))
            {
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
                // metalFlg counts completed metal mode purchases. It is saved under the "metalFlg"
                // key.
                Database.metalFlg++;
                PlayerPrefs.SetInt("metalFlg", Database.metalFlg);
               
            }
            else {
                Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
            }

           
                // Complete is returned for every product, including unrecognized ones, so the
                // store treats each transaction as finished and does not deliver it again.
                return PurchaseProcessingResult.Complete;
           
           
        }

        
        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            // A product purchase attempt did not succeed. Check failureReason for more detail.
            Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
        }

        /// <summary>
        /// Does nothing before initialization. Prices are assigned by position: entries 0, 1 and 2
        /// are taken to be gem10, gem30 and metalMode. Fewer than three products throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public void PriceCheck()
        {

            if (m_StoreController != null) {
                List<string> priceList = new List<string>();
                foreach (Product product in m_StoreController.products.all) {

                    priceList.Add(product.metadata.localizedPriceString);

                    Debug.Log(product.metadata.localizedPriceString);

                }

                gem10PriceText.text = priceList[0];
                gem30PriceText.text = priceList[1];
                metalModePriceText.text = priceList[2];
            }
        }
    }
   
}
