/*
 * Handles in-app coin purchases through the native billing plugin and registers itself as
 * Global.IAPMgr. The product array starts from the plugin settings and is replaced by the store's
 * response. BuyProductIdx values index into that array, so the enum order must match the
 * configured products. Purchase and restore events go through SetItem, which finds the product's
 * position by identifier. PlayItem then grants the matching coin amount, saves, refreshes the play
 * window and shows a message. Only verified purchases in the PURCHASED state are granted, and
 * restores skip consumables.
 */
using UnityEngine;
using VoxelBusters.NativePlugins;

public class IAPManager : MonoBehaviour
{
    public enum BuyProductIdx
    {
        coin_1,
        coin_2,
        coin_3,
    }

    private BillingProduct[] m_products;

    void Awake()
    {
        Global.IAPMgr = this;
    }

	// Use this for initialization
	void Start ()
    {
        // Seeded from settings so Buy and GetPrice have an array even before the store answers or
        // when billing is unavailable.
        m_products = NPSettings.Billing.Products;
        if (NPBinding.Billing.IsAvailable())
        {
            RequestBillingProducts();
        }
    }

    public void RequestBillingProducts()
    {
        NPBinding.Billing.RequestForBillingProducts(NPSettings.Billing.Products);
    }

    /// <summary>
    /// The billing events are static, so handlers are added on enable and removed on disable to
    /// keep them from reaching a disabled or destroyed manager.
    /// </summary>
    private void OnEnable()
    {
        // Register for events
        Billing.DidFinishRequestForBillingProductsEvent += OnDidFinishRequestForBillingProducts;
        Billing.DidFinishProductPurchaseEvent += OnDidFinishProductPurchase;
        Billing.DidFinishRestoringPurchasesEvent += OnDidFinishRestoringPurchases;
    }

    private void OnDisable()
    {
        // Deregister for events
        Billing.DidFinishRequestForBillingProductsEvent -= OnDidFinishRequestForBillingProducts;
        Billing.DidFinishProductPurchaseEvent -= OnDidFinishProductPurchase;
        Billing.DidFinishRestoringPurchasesEvent -= OnDidFinishRestoringPurchases;
    }
    private void OnDidFinishRequestForBillingProducts(BillingProduct[] _products, string _error)
    {
        // A null response keeps the previous array.
        if (_products != null)
        {
            m_products = _products;
        }
    }

    private void OnDidFinishProductPurchase(BillingTransaction _transaction)
    {
        if (_transaction == null)
        {
            Debug.LogWarning("_transaction is null");
            return;
        }

        // Check if valid. Used when verification at Native Billing Services settings is checked.
        if (_transaction.VerificationState == eBillingTransactionVerificationState.SUCCESS)
        {
            //Check purchase state
            if (_transaction.TransactionState == eBillingTransactionState.PURCHASED)
            {
                SetItem(_transaction.ProductIdentifier);
            }
        }
        else 
        {
            // Any verification state other than SUCCESS shows this failure text; verified
            // transactions in a state other than PURCHASED are ignored without a message.
            string msg = Global.DataMgr.GetInterFaceText(213);
            Global.WindowMgr.CreateMsgBox(msg, EMSG_BOX_STYLE.OK, null);
        }
    }

    private void OnDidFinishRestoringPurchases(BillingTransaction[] _transactions, string _error)
    {
        if (_transactions != null && _transactions.Length > 0)
        {
            foreach (BillingTransaction transaction in _transactions)
            {
                if (transaction == null)
                    continue;

                if (transaction.VerificationState != eBillingTransactionVerificationState.SUCCESS)
                    continue;

                // Consumable products are granted once on purchase and are never restored.
                if (IsConsumableProduct(transaction.ProductIdentifier))
                    continue;

                SetItem(transaction.ProductIdentifier);
            }
        }
    }

    public void RestorePurchases()
    {
        NPBinding.Billing.RestorePurchases();
    }

    /// <summary>
    /// Unknown identifiers count as consumable, so a restore never grants a product missing from
    /// the array.
    /// </summary>
    private bool IsConsumableProduct(string ProductIdentifier)
    {
        for (int i = 0; i < m_products.Length; ++i)
        {
            if (ProductIdentifier == m_products[i].ProductIdentifier)
                return m_products[i].IsConsumable;
        }
        return true;
    }

    public void Buy(BuyProductIdx idx)
    {
        Global.GameMgr.PassADPause = true;
        // idx is used directly as an array position, so it must be within the length of
        // m_products.
        NPBinding.Billing.BuyProduct(m_products[(int)idx]);
    }

    public string GetPrice(BuyProductIdx idx)
    {
        return m_products[(int)idx].LocalizedPrice;
    }

    public void SetItem(string ProductIdentifier)
    {
       
        // Linear search: the first matching identifier wins, and its position is cast to
        // BuyProductIdx.
        int iIdx = -1;
        for (int i = 0; i < m_products.Length; ++i)
        {
            if (ProductIdentifier == m_products[i].ProductIdentifier)
            {
                iIdx = i;
                break;
            }
        }

        if (iIdx == -1)
        {
            Debug.LogWarningFormat("Search Not Found ->  ProductIdentifier: {0}", ProductIdentifier);
            return;
        }

        // A position past coin_3 reaches PlayItem's default branch and only logs an error.
        PlayItem((BuyProductIdx)iIdx);
    }

    public void PlayItem(BuyProductIdx idx)
    {
        switch (idx)
        {
            // Each pack adds its coins, saves, refreshes the coin display if the play window is
            // open, and shows the amount: 1500, 6000 or 24000.
            case BuyProductIdx.coin_1:
            {
                    Global.userDataMgr.userSaveData.AddCoin(1500);
                    Global.userDataMgr.SaveFromUserData(true, false);

                    CPlayGameWindow Window = Global.WindowMgr.GetActiveWindow<CPlayGameWindow>(EWINDOW_ID.PlayGameWindow);
                    if (Window != null)
                    {
                        Window.UpdateDataCoin();
                    }
                    string msg = Global.DataMgr.GetInterFaceText(700);
                    Global.WindowMgr.CreateMsgBoxCash(msg, CMsgBoxCash.ECASH_TYPE.Coin, 1500, null);
                }
                break;
            case BuyProductIdx.coin_2:
                {
                    Global.userDataMgr.userSaveData.AddCoin(6000);
                    Global.userDataMgr.SaveFromUserData(true, false);

                    CPlayGameWindow Window = Global.WindowMgr.GetActiveWindow<CPlayGameWindow>(EWINDOW_ID.PlayGameWindow);
                    if (Window != null)
                    {
                        Window.UpdateDataCoin();
                    }
                    string msg = Global.DataMgr.GetInterFaceText(700);
                    Global.WindowMgr.CreateMsgBoxCash(msg, CMsgBoxCash.ECASH_TYPE.Coin, 6000, null);
                }
                break;
            case BuyProductIdx.coin_3:
                {
                    Global.userDataMgr.userSaveData.AddCoin(24000);
                    Global.userDataMgr.SaveFromUserData(true, false);

                    CPlayGameWindow Window = Global.WindowMgr.GetActiveWindow<CPlayGameWindow>(EWINDOW_ID.PlayGameWindow);
                    if (Window != null)
                    {
                        Window.UpdateDataCoin();
                    }
                    string msg = Global.DataMgr.GetInterFaceText(700);
                    Global.WindowMgr.CreateMsgBoxCash(msg, CMsgBoxCash.ECASH_TYPE.Coin, 24000, null);
                }
                break;
            default:
                Debug.LogErrorFormat("out of range... {0}", idx);
                break;
        }   
    }
}
