/*
 * Shows one exchange product in a slot: its icon, name, credit price and an exchange button whose
 * sprite and collider depend on whether the product is open and affordable. Init must supply the
 * sprite table and the select callback before data arrives. UpdateUIData stores the product and
 * balance and redraws; if the object is inactive, OnEnable redraws later. Hover and select events
 * from the button's MenuButton use the stored product, and a select passes it to the caller's
 * callback.
 */
using UnityEngine;
using UnityEngine.UI;
using VRStandardAssets.Menu;

namespace ValleTra.Lanlario
{
    public class ChangeItem : MonoBehaviour
    {
        private Text mItemDesc;
        private Text mItemCredits;
        private RawImage mItemIcon;
        private Image mBtn;

        private GiftBagSpriteTable mSpriteConfig;
        private qv_exchange_product_info mChangeInfo;
        private System.Action<qv_exchange_product_info> mItemSelectCall;
        private qv_exchange_product_info mItemInfo;

        private long mTotalCredits;

        private bool mChangeOpended = false;
        private bool mIsInit = true;
        /// <summary>
        /// Tags each icon download so that only the newest request may set the texture.
        /// </summary>
        private int mIconRequestId = 0;


        private void Awake()
        {
            // Child widgets are found by fixed names, so renaming them in the hierarchy makes
            // Awake fail with a null reference.
            mItemDesc = transform.FindChild("beautyliveText6").GetComponent<Text>();
            mItemCredits = transform.FindChild("beautyliveText8").GetComponent<Text>();
            mItemIcon = transform.FindChild("beautyliveStarIcon").GetComponent<RawImage>();
            mBtn = transform.FindChild("beautyliveexChangeBtn").GetComponent<Image>();

            MenuButton menuBtn = mBtn.GetComponent<MenuButton>();
            menuBtn.SetOnOver(null, OnItemOver);
            menuBtn.SetOnOut(null, OnItemOut);
            menuBtn.SetOnSelected(null, OnItemSelect);
        }

        public void Init(GiftBagSpriteTable spriteConfig, System.Action<qv_exchange_product_info> itemSelectCall)
        {
            mSpriteConfig = spriteConfig;
            mItemSelectCall = itemSelectCall;
        }

        private void OnItemOver(object param)
        {
            // Unopened or unaffordable slots keep their lock or disabled sprite; only affordable
            // open slots switch between the focus and normal sprites.
            if(!mChangeOpended)
            {
                return;
            }
            if(mTotalCredits >= mItemInfo.credits)
            {
                mBtn.sprite = mSpriteConfig.ProductChangeBtnFocus;
            }
        }

        private void OnItemOut(object param)
        {
            if (!mChangeOpended)
            {
                return;
            }
            if (mTotalCredits >= mItemInfo.credits)
            {
                mBtn.sprite = mSpriteConfig.ProductChangeBtnNormal;
            }
        }

        private void OnItemSelect(object param)
        {
            if(mItemSelectCall != null)
            {
                mItemSelectCall(mItemInfo);
            }
        }

        public void UpdateUIData(qv_exchange_product_info itemInfo, long totalCredits)
        {
            mItemInfo = itemInfo;
            mTotalCredits = totalCredits;

            UpdateUI();
        }

        private void OnEnable()
        {
            if(mSpriteConfig == null)
            {
                return;
            }
            UpdateUI();
        }

        private void UpdateUI()
        {
            // While inactive, only the stored data changes and OnEnable redraws later. After
            // OnDestroy, mIsInit is false, so no redraw touches released widgets.
            if (!isActiveAndEnabled || !mIsInit )
            {
                return;
            }
            // A missing, empty or "0" product id marks the slot as not yet open.
            if (mItemInfo.productId == null || mItemInfo.productId.Length == 0 || mItemInfo.productId == "0")
            {
                mChangeOpended = false;
                SetItemUnOpened();
                return;
            }
            mChangeOpended = true;
            mItemIcon.texture = mSpriteConfig.ProductStartIcon;
            // For example, two quick updates take ids 1 and 2. If the first download finishes
            // last, 1 != 2 and its texture is dropped.
            int requestId = ++mIconRequestId;
            ScriptManager.GetInstance().ImageMgr.GetImageFromUrl(mItemInfo.icon, delegate (Texture2D texture2d, object obj)
            {
                if (mItemIcon == null || requestId != mIconRequestId)
                {
                    return;
                }
                mItemIcon.texture = texture2d;
            }, false, null);            
            
            mItemDesc.text = mItemInfo.name;
            mItemCredits.text = mItemInfo.credits.ToString();
            // With 500 credits and a price of 300 the button is enabled. With 200, it shows the
            // disabled sprite and its collider is turned off, so it cannot be selected.
            if (mTotalCredits >= mItemInfo.credits)
            {
                mBtn.sprite = mSpriteConfig.ProductChangeBtnNormal;
                mBtn.GetComponent<BoxCollider>().enabled = true;
            }
            else
            {
                mBtn.sprite = mSpriteConfig.ProductChangeDisable;
                mBtn.GetComponent<BoxCollider>().enabled = false;
            }
        }

        private void SetItemUnOpened()
        {
            // Bumping the counter discards any pending icon download, so it cannot replace the
            // unopened icon.
            mIconRequestId++;
            mBtn.GetComponent<BoxCollider>().enabled = false;
            mItemIcon.texture = mSpriteConfig.ProductUnOpenIcon;
            mItemDesc.text = "未开放";
            mItemCredits.text = string.Empty;
            mBtn.sprite = mSpriteConfig.ProductLockBtn;
        }

        public void ClearItem()
        {
            // Before Init there is no sprite table to draw with, so nothing is reset.
            if(mSpriteConfig == null)
            {
                return;
            }
            SetItemUnOpened();
        }

        private void OnDestroy()
        {
            mItemDesc = null;
            mItemCredits = null;
            mItemIcon.texture = null;
            mItemIcon = null;
            mBtn = null;
            mIsInit = false;
        }
    }
}
