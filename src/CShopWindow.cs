/*
 * Runs the shop popup. It shows the prices of three coin products and turns button presses into
 * purchases through Global.IAPMgr. It also sells three item bundles for coins. While the shop is
 * open, board input is locked and the theme window is hidden. Each coin purchase saves the user
 * data and refreshes the play window's counters if that window is active.
 */
using UnityEngine;

public class CShopWindow : CWindow
{
    public UILabel[] CoinPrices;

    /// <summary>
    /// Tracks whether this window has an entry on the display stack, so that pushes and pops stay
    /// paired across repeated OnActive calls.
    /// </summary>
    bool isOpenPopup = false;

    public override bool AndroidBackBtn()
    {
        // The flag is cleared before hiding, so the hide does not pop the display stack a second
        // time.
        if(isOpenPopup)
            isOpenPopup = false;

        Global.WindowMgr.HideWindow(EWINDOW_ID.ShopWindow);

        return true;
    }

    protected override void InitWindow()
    {
        // Fills CoinPrices indices 0 to 2 with the store prices of coin_1 to coin_3, so the array
        // needs at least three labels.
        CoinPrices[0].text = Global.IAPMgr.GetPrice(IAPManager.BuyProductIdx.coin_1);
        CoinPrices[1].text = Global.IAPMgr.GetPrice(IAPManager.BuyProductIdx.coin_2);
        CoinPrices[2].text = Global.IAPMgr.GetPrice(IAPManager.BuyProductIdx.coin_3);
    }

    public override void OnActive(bool bActive)
    {
        if(bActive)
        {
            // Locks board input and hides the theme window while the shop is up. Deactivation
            // undoes both and re-shows the theme window.
            Global.PanMgr.LockInputPass();
            Global.WindowMgr.HideWindow(EWINDOW_ID.ThemaWindow);
            if(!isOpenPopup) {
                isOpenPopup = true;
                Global.WindowMgr.AddDisplayWindow(EWINDOW_ID.ShopWindow, this);
            }
        }
        else
        {
            Global.PanMgr.UnlockInputPass();
            Global.WindowMgr.ShowWindow(EWINDOW_ID.ThemaWindow, true);
            if(isOpenPopup) {
                isOpenPopup = false;
                Global.WindowMgr.PopDisplayStack(false, EWINDOW_ID.NONE);
            }
        }
    }

    //-------------
    //코인
    //-------------
    public void OnBtnCoin0()
    {
        Global.IAPMgr.Buy(IAPManager.BuyProductIdx.coin_1);
    }

    public void OnBtnCoin1()
    {
        Global.IAPMgr.Buy(IAPManager.BuyProductIdx.coin_2);
    }

    public void OnBtnCoin2()
    {
        Global.IAPMgr.Buy(IAPManager.BuyProductIdx.coin_3);
    }

    //-------------
    //아이템 구매
    //-------------
    public void OnBtnItemUndo()
    {
        // SubCoin deducts 1500 coins only when it returns true. On success, 5 undo charges are
        // added and everything is saved. On failure, the not-enough-coins message is shown.
        if(Global.userDataMgr.userSaveData.SubCoin(1500))
        {
            Global.userDataMgr.userSaveData.AddItem(EITEM_TYPE.Undo, 5);
            Global.userDataMgr.SaveAll();
            
            // The play window is refreshed only if it is currently active, which keeps its item
            // and coin labels in sync with the save data.
            CPlayGameWindow playGameWindow = Global.WindowMgr.GetActiveWindow<CPlayGameWindow>(EWINDOW_ID.PlayGameWindow);
            if(playGameWindow != null)
            {
                playGameWindow.UpdateItemCount();
                playGameWindow.UpdateDataCoin();
            }

            string text = Global.DataMgr.GetInterFaceText(700);
            // Text 700 is shown in a cash message box, along with the item type and the quantity
            // granted.
            Global.WindowMgr.CreateMsgBoxCash(text, CMsgBoxCash.ECASH_TYPE.ItemUndo, 5, null);
        } else {
           NeedMoneyMsg();
        }
    }

    public void OnBtnItemUpgrade()
    {        
        // The same 1500-coin price, but this bundle grants 2 upgrade charges.
        if(Global.userDataMgr.userSaveData.SubCoin(1500))
        {
            Global.userDataMgr.userSaveData.AddItem(EITEM_TYPE.Upgrade, 2);
            Global.userDataMgr.SaveAll();
            
            CPlayGameWindow playGameWindow = Global.WindowMgr.GetActiveWindow<CPlayGameWindow>(EWINDOW_ID.PlayGameWindow);
            if(playGameWindow != null)
            {
                playGameWindow.UpdateItemCount();
                playGameWindow.UpdateDataCoin();
            }

            string text = Global.DataMgr.GetInterFaceText(700);
            Global.WindowMgr.CreateMsgBoxCash(text, CMsgBoxCash.ECASH_TYPE.ItemUpgrade, 2, null);
        } else {
            NeedMoneyMsg();
        }
    }

    public void OnBtnItemClean()
    {
        // The same 1500-coin price, granting 3 clean charges.
        if(Global.userDataMgr.userSaveData.SubCoin(1500))
        {
            Global.userDataMgr.userSaveData.AddItem(EITEM_TYPE.Clean, 3);
            Global.userDataMgr.SaveAll();
            
            CPlayGameWindow playGameWindow = Global.WindowMgr.GetActiveWindow<CPlayGameWindow>(EWINDOW_ID.PlayGameWindow);
            if(playGameWindow != null)
            {
                playGameWindow.UpdateItemCount();
                playGameWindow.UpdateDataCoin();
            }

            string text = Global.DataMgr.GetInterFaceText(700);
            Global.WindowMgr.CreateMsgBoxCash(text, CMsgBoxCash.ECASH_TYPE.ItemClean, 3, null);
        } else {
            NeedMoneyMsg();
        }
    }


    private void NeedMoneyMsg()
    {
        // A single OK button shows interface text 703, with no callbacks.
        Global.WindowMgr.CreateMsgBox(Global.DataMgr.GetInterFaceText(703), EMSG_BOX_STYLE.OK, null, null);
    }

    public void OnBtnClose()
    {
        Global.WindowMgr.HideWindow(EWINDOW_ID.ShopWindow);
    }
}
