/*
 * One purchasable tile in a Store, identified by its GameObject name, which is used as the
 * StoreTemplate key. Start finds its sprite, label and button, hooks the click, and registers with
 * the parent Store so the item is marked dirty after purchases. Refresh redraws the icon and
 * either the price or the purchased badge from that key's ownership flag. A purchase sends its
 * result back through the Store.
 */
using UnityEngine;

public class StoreItem : DirtyObject
{
    protected UISprite mBackground;
    protected UILabel mPrice;
    protected UISprite mPurchased;

    protected UIButton mButton;

    public Store TargetStore;

    private void Start()
    {
        // A Store must exist among the parents; otherwise registering at the end of Start fails.
        TargetStore = NGUITools.FindInParents<Store>(gameObject);

        mBackground = GetComponent<UISprite>();
        mPrice = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "Price").GetComponent<UILabel>();
        mPurchased = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "Purchased").GetComponent<UISprite>();
        mButton = GetComponent<UIButton>();

        mButton.onClick.Add(new EventDelegate(this, "OnClickBuy"));
        TargetStore.StoreItems.Add(this);
    }

    protected void OnClickBuy()
    {
        StoreTemplate tem = StoreTemplate.Tem(gameObject.name);

        WJUtils.InAppPurchase(Store.PURCHASED_TAG, tem.IapId, (callbackTag, callbackValue) => 
        {
            // The name is read again when the result arrives, to pick a sound per product. The
            // result is then forwarded to the store, which handles dirty marking and the
            // auto-close.
            string key = gameObject.name;
            if (key == "GetAll")
            {
                Common.PlaySoundEffect("Common:018");
            }
            else if (key == "Dogs")
            {
                Common.PlaySoundEffect("Common:017");
            }
            else if (key == "Games")
            {
                Common.PlaySoundEffect("Common:014");
            }
            else if (key == "Dresses")
            {
                Common.PlaySoundEffect("Common:016");
            }
            else if (key == "Items")
            {
                Common.PlaySoundEffect("Common:015");
            }

            TargetStore.OnNotifyIapCallback(callbackTag, callbackValue);
        });
    }

    protected override void Refresh()
    {
        base.Refresh();

        StoreTemplate tem = StoreTemplate.Tem(gameObject.name);
        mBackground.spriteName = tem.Icon;
        mBackground.MakePixelPerfect();

        // Every button state uses the same icon, so hovering or pressing does not swap the sprite.
        mButton.disabledSprite = tem.Icon;
        mButton.normalSprite = tem.Icon;
        mButton.hoverSprite = tem.Icon;
        mButton.pressedSprite = tem.Icon;

        bool purchase = false;

        // Each known key maps to its own ownership flag. An unknown key logs an error and is
        // treated as not purchased, so the price shows.
        if(tem.key == "GetAll")
        {
            purchase = Common.IsInAppPurchased();
        }
        else if(tem.key == "Games")
        {
            purchase = Common.IsGamesPurchased();
        }
        else if(tem.key == "Items")
        {
            purchase = Common.IsItemsPurchased();
        }
        else if (tem.key == "NoAds")
        {
            purchase = Common.IsAdsRemoved();
        }
        else if (tem.key == "Dresses")
        {
            purchase = Common.IsDressesPurchased();
        }
        else if (tem.key == "Dogs")
        {
            purchase = Common.IsDogsPurchased();
        }
        else
        {
            Debug.LogError("商店项名字错误，不是一个商店项！！！");
        }

        if(purchase)
        {
            // Turning the collider off stops further purchase clicks on an item that is already
            // owned.
            collider.enabled = false;
            mPurchased.gameObject.SetActive(true);
            mPrice.gameObject.SetActive(false);
        }
        else
        {
            collider.enabled = true;
            mPurchased.gameObject.SetActive(false);
            mPrice.gameObject.SetActive(true);

            // The price text is fetched by the product's IAP id on every Refresh.
            mPrice.text = Common.GetProductPriceByIapId(tem.IapId);
        }
    }
}
