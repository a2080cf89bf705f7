using Quadavik.SaveSystem;
using System;
using UnityEngine;
using UnityEngine.Purchasing;

public class UnityIapHelper :
#if UNITY_PURCHASING
    MonoBehaviour, IStoreListener
#else
    MonoBehaviour
#endif
{
#region IAP
#if UNITY_PURCHASING
    private static IStoreController storeController;
    private static IExtensionProvider extensionProvider;

#endif

    public enum PRODUCT
    {
        buycoin1,
        buycoin2,
        buycoin3,
        removeads,
        Count
    }

    static UnityIapHelper instance;
    public static UnityIapHelper GetInstance
    {
        get { return instance; }
    }

    private void Awake()
    {
        instance = this;
    }
    private void Start()
    {
        InitIAP();
    }

    private bool IsInit()
    {
        return storeController != null && extensionProvider != null;
    }

    private void InitIAP()
    {
        if (IsInit())
            return;

        var module = StandardPurchasingModule.Instance();

        var _builder = ConfigurationBuilder.Instance(module);

        for (PRODUCT product = 0; product < PRODUCT.Count; product++)
        {
            string _product = product.ToString();
#if UNITY_PURCHASING
            _builder.AddProduct(_product, ProductType.Consumable, new IDs { { _product, AppleAppStore.Name }, { _product, GooglePlay.Name } });
#endif
        }

#if UNITY_PURCHASING
        UnityPurchasing.Initialize(this, _builder);
#endif
    }

#if UNITY_PURCHASING
    public void BuyProductID(PRODUCT id)
    {
        BuyProductID(id, (isBool)=> { });
    }

    DlCallbackBool callBuyProduct;
    public void BuyProductID(PRODUCT id, DlCallbackBool callBuyProduct)
    {
        this.callBuyProduct = callBuyProduct;
        
        this.callBuyProduct += (isTrue) =>
        {
            MainUIManager.GetInstance.OnButtonOffBuyCoin(isTrue);
        };

        try
        {
            if (IsInit())
            {
                Product product = storeController.products.WithID(id.ToString());

                if (product != null && product.availableToPurchase)
                {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                    storeController.InitiatePurchase(product);
                }
                else
                {
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                    callBuyProduct.Invoke(false);
                }
            }
            else
            {
                Debug.Log("BuyProductID FAIL. Not initialized.");
                callBuyProduct.Invoke(false);
            }
        }
        catch (Exception e)
        {
            Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
            callBuyProduct.Invoke(false);
        }
    }

#endif

    public void RestorePurchase()
    {
        if (!IsInit())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");
#if UNITY_PURCHASING
            var apple = extensionProvider.GetExtension<IAppleExtensions>();

            apple.RestoreTransactions((result) =>
            {
                Debug.Log("RestorePurchases continuing: " + result +
                    ". If no further messages, no purchases available to restore.");
            });
#endif
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }
#if UNITY_PURCHASING
    public void OnInitialized(IStoreController sc, IExtensionProvider ep)
    {
        Debug.Log("OnInitialized : PASS");
        storeController = sc;
        extensionProvider = ep;
        extensionProvider.GetExtension<IAppleExtensions>().RestoreTransactions((result) => {
            if (result)
            {
                Product product = storeController.products.WithID(PRODUCT.removeads.ToString());
                if (product != null && product.hasReceipt)
                {
                    SaveDataManager.GetInstance.SetUserData(0, UserData.DATATYPE.ETC, UserData.ETC.RemoveAds);
                    MainUIManager.GetInstance.OnRemoveADS();
                }
            }
        });
    }

    public void OnInitializeFailed(InitializationFailureReason reason)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + reason);
    }
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        var product = (PRODUCT)Enum.Parse(typeof(PRODUCT),args.purchasedProduct.definition.id);
        switch (product)
        {
            case PRODUCT.buycoin1:
                EtcUIManager.GetInstance.ShowGotCoin(SystemValues.coinToBuyer[0], callBuyProduct);
                break;
            case PRODUCT.buycoin2:
                EtcUIManager.GetInstance.ShowGotCoin(SystemValues.coinToBuyer[1], callBuyProduct);
                break;
            case PRODUCT.buycoin3:
                EtcUIManager.GetInstance.ShowGotCoin(SystemValues.coinToBuyer[2], callBuyProduct);
                break;
            case PRODUCT.removeads:
                SaveDataManager.GetInstance.SetUserData(0, UserData.DATATYPE.ETC, UserData.ETC.RemoveAds);
                MainUIManager.GetInstance.OnRemoveADS();
                callBuyProduct.Invoke(true);
                break;
        }
        SaveDataManager.GetInstance.Save();

        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
            product.definition.storeSpecificId, failureReason));
    }
#endif
#endregion
}
