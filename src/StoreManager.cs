/*
 * Runs in-app purchases and the chip and gem balance checks that can lead to them. A purchase goes
 * through the Iab wrapper. Once the store reports the matching product code, that code is looked
 * up in the current product list, its index is remembered, and a purchase request goes to the
 * server. When STORE_PURCHASE_RES arrives through the ServerManager event, OnReceive closes store
 * popups, reads the remembered product to animate or report the new balance, and fires the saved
 * callback. InitProduct must run before any purchase, because _iab is created there.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CYDARIA.Packet;

public class StoreManager : Singleton<StoreManager>, IReceive
{
    protected StoreManager() { }
    Iab _iab;

    List<PRODUCT_INFO> _storeProductList = new List<PRODUCT_INFO>();

    ChipAnimator _chipAnimator;

    /// <summary>
    /// Raised when a purchase's balance update is done: in the lobby it is handed to the chip
    /// animation, and in other scenes it is invoked directly.
    /// </summary>
    public static event Action _eOnCompletePurchase = null;

    /// <summary>
    /// Saved by the public PurchaseItem so that OnReceive can report the server-confirmed result;
    /// it stays set until the next call replaces it.
    /// </summary>
    Action<bool> _onPurchasedResult;
    /// <summary>
    /// Index into _storeProductList of the last matched product. OnReceive reads the list at this
    /// index, so the list and the index must not change between request and response.
    /// </summary>
    int _currentPurchasedIndex;

    /// <summary>
    /// Subscribes to server responses while enabled, and adds a ChipAnimator to this object the
    /// first time it is enabled.
    /// </summary>
    private void OnEnable()
    {
        ServerManager.instance._eReceiveResData += OnReceive;

        if (_chipAnimator == null)
        {
            _chipAnimator = gameObject.AddComponent<ChipAnimator>();
        }
    }

    private void OnDisable()
    {
        ServerManager.instance._eReceiveResData -= OnReceive;
    }

    public void InitProduct()
    {
        if (_iab == null)
            _iab = new Iab();
    }

    /// <summary>
    /// Reports through onPurchasedResult twice: at once with the store outcome, and again with true
    /// from OnReceive when the server answers. The product list is chosen here so that the index
    /// lookup and OnReceive read the same list.
    /// </summary>
    public void PurchaseItem(TypeProduct product, PRODUCT_TYPE producType = PRODUCT_TYPE.PRODUCT_TYPE_CHIP, Action<bool> onPurchasedResult = null)
    {
        _onPurchasedResult = onPurchasedResult;

        if (producType.Equals(PRODUCT_TYPE.PRODUCT_TYPE_SPECIALOFFER))
        {
            _storeProductList = DataManager.instance.mStoreProductSpecialOffer;
        }
        else
        {
            _storeProductList = DataManager.instance.mStoreProduct;
        }

        string convertStr = _iab.GetProductCode(product);

        _iab.BuyProduct(product, (resultCode) =>
        {
            bool isPurchased = false;
            // A purchase succeeds only if the store returns exactly the code expected for this
            // product; any other result counts as failure and no server request is sent.
            if (resultCode.Equals(convertStr))
            {
                PurchaseItem(convertStr);
                isPurchased = true;
            }
            if (onPurchasedResult != null)
                onPurchasedResult(isPurchased); //isSuccessPurchase
        });
    }

    void PurchaseItem(string productCode)
    {
        string resultCode = string.Empty;

        // Linear search by product_code. If nothing matches, resultCode stays empty and
        // _currentPurchasedIndex keeps its earlier value.
        for (int i = 0; i < _storeProductList.Count; i++)
        {
            if (_storeProductList[i].product_code.Equals(productCode))
            {
                _currentPurchasedIndex = i;
                resultCode = productCode;
                break;
            }
        }

        ServerManager.instance.PURCHASE_PRODUCT_REQ(resultCode);
    }

    /// <summary>
    /// Tm US/CN 상점 요청
    /// </summary>
    /// <param name="tmCode"></param>
    public void TmDirectInApp(int tmCode, Action<bool> onCompletedPurchased)
    {
        // Uses the regular product list and sends the request straight from the Iab product code,
        // so _currentPurchasedIndex is not updated here. The request is sent only when the store
        // result is non-empty and a callback was given.
        _storeProductList = DataManager.instance.mStoreProduct;
        _iab.BuyProduct((TypeProduct)tmCode, (result) =>
        {
            if (!string.IsNullOrEmpty(result))
            {
                if (onCompletedPurchased != null)
                {
                    ServerManager.instance.PURCHASE_PRODUCT_REQ(_iab.GetProductCode((TypeProduct)tmCode));
                    onCompletedPurchased(true);
                }
            }
        });
    }

    public void OnReceive(TypeProtocol receiveType)
    {
        if (receiveType.Equals(TypeProtocol.STORE_PURCHASE_RES))
        {
            // Popups are closed only outside AI mode. In the game scene, an open special offer
            // popup is swapped for the buy-in table.
            if (SceneLoader.Instance.AI_MODE == false)
            {
                if (Ui.IsActive<UiWindow>(TypeUiPop.STORE_ALL) == 1) Ui.HideUi<UiWindow>(TypeUiPop.STORE_ALL);

                if (GameData.CurrentScene == TypeScene.Game)
                {
                    if (Ui.IsActive<UiWindow>(TypeUiPop.STORE_GEM) == 1) Ui.HideUi<UiWindow>(TypeUiPop.STORE_GEM);

                    if (Ui.IsActive<UiWindow>(TypeUiPop.STORE_SPECIAL_OFFER) == 1)
                    {
                        Ui.ShowUi<UiWindow>(TypeUiPop.HOLDEM_TABLE_BUYIN);
                        Ui.HideUi<UiWindow>(TypeUiPop.STORE_SPECIAL_OFFER);
                    }
                }
            }

            // Reads the product remembered at request time. Chips take priority, so a product with
            // both chips and gems animates only chips.
            ulong chip = _storeProductList[_currentPurchasedIndex].chip;
            ulong gem = (ulong)_storeProductList[_currentPurchasedIndex].gem;
            ulong increaseCount = 0;

            if (chip != 0)
            {
                ulong currentChips = DataManager.instance.mMyInfo.chip;
                increaseCount = currentChips >= chip ? currentChips - chip : chip - currentChips;

                // The animation gets the current balance and that balance minus the purchased
                // amount; for example, 1500 chips after buying 1000 gives 1500 and 500.
                if (GameData.CurrentScene == TypeScene.Lobby)
                    StartCoroutine(_chipAnimator.ChipIncreaseAnimation(DataManager.instance.mMyInfo.chip, DataManager.instance.mMyInfo.chip - chip, true, _eOnCompletePurchase));
                else
                    if (_eOnCompletePurchase != null) _eOnCompletePurchase();
            }
            else if (gem != 0)
            {
                ulong currentGems = DataManager.instance.mMyInfo.gem;
                increaseCount = currentGems >= gem ? currentGems - gem : gem - currentGems;

                if (GameData.CurrentScene == TypeScene.Lobby)
                    StartCoroutine(_chipAnimator.ChipIncreaseAnimation(DataManager.instance.mMyInfo.gem, DataManager.instance.mMyInfo.gem - gem, false, _eOnCompletePurchase));
                else
                    if (_eOnCompletePurchase != null) _eOnCompletePurchase();
            }

            if (_onPurchasedResult != null) _onPurchasedResult(true);
        }
    }

    #region - 칩, 젬 확인, 변화 -
    /// <summary>
    /// Checks balances and, if they are enough, deducts locally at once. With both amounts nonzero,
    /// both must be covered; with one nonzero, that one must be covered; with both zero the result
    /// is true and nothing is spent. The callback always receives the result last.
    /// </summary>
    public void CheckUseChipAndGem(ulong reqChips = 0, ulong reqGem = 0, bool isReqBoth = false, Action<bool> onCompleteCheck = null)
    {
        bool result = false;
        bool isEnoughChips = false;
        bool isEnoughGems = false;

        if (reqChips != 0)
            isEnoughChips = DataManager.instance.mMyInfo.chip >= reqChips ? true : false;

        if (reqGem != 0)
            isEnoughGems = DataManager.instance.mMyInfo.gem >= reqGem ? true : false;

        // Replaces the caller's isReqBoth, so reqChips 100 with reqGem 0 gives false whatever was
        // passed in.
        isReqBoth = reqChips != 0 && reqGem != 0 ? true : false;

        if (isReqBoth)
        {
            if (isEnoughChips)
            {
                if (isEnoughGems)
                {
                    result = true;
                    UseChip(reqChips);
                    UseGem(reqGem);
                }
            }
        }
        else
        {
            if (reqChips == 0 && reqGem == 0)
            {
                result = true;
            }
            else
            {
                // Chips are tried before gems, and only one currency is charged in this branch.
                if (isEnoughChips)
                {
                    UseChip(reqChips);
                    result = true;
                }
                else if (isEnoughGems)
                {
                    UseGem(reqGem);
                    result = true;
                }
            }
        }

        if (result == false)
        {
            Debug.LogError(" Not Enought chip and gem!!!!!!!!!!!!!!!! ");

            // Only while one of these popups is open is the shortfall passed to
            // OpenMinimumProducts, with true for chips and false for gems, and its result handed
            // to PurchaseItem. For example, needing 500 chips while holding 200 passes 300. The
            // subtraction runs only when the balance is below the requirement, so it does not
            // wrap.
            if (Ui.IsActive<UiWindow>(TypeUiPop.TOURNAMENT_RESULT) >= 1 || Ui.IsActive<UiWindow>(TypeUiPop.EMOTICON_PANNEL) >= 1 || Ui.IsActive<UiWindow>(TypeUiPop.STORE_STRENGHT) >= 1)
            {
                if (reqChips != 0 && isEnoughChips == false)
                {
                    PurchaseItem(_iab.OpenMinimumProducts(reqChips - DataManager.instance.mMyInfo.chip, true));
                }
                else if (reqGem != 0 && isEnoughGems == false)
                {
                    PurchaseItem(_iab.OpenMinimumProducts(reqGem - DataManager.instance.mMyInfo.gem, false));
                }
            }

            // In the lobby the full store is opened on any failure, whether or not a purchase was
            // started above.
            if (GameData.CurrentScene == TypeScene.Lobby) Ui.ShowUi<UiWindow>(TypeUiPop.STORE_ALL);
        }

        if (onCompleteCheck != null) onCompleteCheck(result);
    }

    /// <summary>
    /// Deducts through the Chip and Gem members of mMyInfo. The only callers check the balance
    /// first, so the unsigned subtraction stays at or above zero.
    /// </summary>
    void UseChip(ulong useCount)
    {
        DataManager.instance.mMyInfo.Chip -= useCount;
    }

    void UseGem(ulong useCount)
    {
        DataManager.instance.mMyInfo.Gem -= useCount;
    }
    #endregion
}
