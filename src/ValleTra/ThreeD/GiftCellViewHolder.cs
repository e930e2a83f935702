using frame8.ScrollRectItemsAdapter.Util.GridView;
using UnityEngine;
using UnityEngine.UI;
using VRStandardAssets.Utils;

namespace ValleTra.ThreeD
{
    /// <summary>
    /// One cell of the gift grid: the gift's icon and, for inventory gifts, how many are left. The
    /// gazed cell and the selected cell are kept for the whole grid; selecting a cell tells the
    /// gift widget.
    /// </summary>
    public class GiftCellViewHolder : CellViewsHolder
    {
        /// <summary>
        /// Static, so one value is shared by every cell instance; OnBeforeRecycled clears these
        /// references.
        /// </summary>
        public static GiftCellViewHolder SSelectedCellViewHolder;
        public static GiftCellViewHolder SOverCellViewHolder;
        public static int SSelectedCellIndex;
        public static bool SIsDefaultSelected;

        private Toggle mToggle;
        private RawImage mIcon;
        private Text mNum;

        public override void CollectViews()
        {
            mToggle = root.GetComponent<Toggle>();
            mToggle.group = root.GetComponentInParent<ToggleGroup>();
            mIcon = root.Find("icon").GetComponent<RawImage>();
            mNum = root.Find("num").GetComponent<Text>();
            VRInteractiveItem item = root.GetComponent<VRInteractiveItem>();
            // OnOut clears the gazed cell only while it is still this one, so a late Out cannot
            // clear a cell the gaze has already moved to.
            item.OnOver += () => SOverCellViewHolder = this;
            item.OnOut += () =>
            {
                if (SOverCellViewHolder == this)
                {
                    SOverCellViewHolder = null;
                }
            };
            item.OnClick += OnClick;
        }

        public void UpdateViews(GiftGivingWidgetModel.IGiftData model)
        {
            // Only backpack gifts show a count, their total_num; other gifts show nothing.
            mNum.text = model.IsPackageGift() ? ((GiftGivingWidgetModel.PackageGiftData)model).packgeGiftData.total_num.ToString() : string.Empty;
            mIcon.texture = null;
            // Cells are recycled; the image is applied only if this cell still shows the item it
            // was requested for.
            int index = ItemIndex;
            ScriptManager.GetInstance().ImageMgr.GetImageFromUrl(model.GetUrl(), (texture, obj) =>
            {
                if (ItemIndex == index)
                {
                    mIcon.texture = texture;
                }
            }, true, null);
            // Selection is restored by item index, so it survives the selected cell being recycled
            // and reused.
            if (ItemIndex == SSelectedCellIndex)
            {
                SSelectedCellViewHolder = this;
                mToggle.isOn = true;
            }
        }

        public override void OnBeforeRecycled()
        {
            // A recycled cell will show another item, so it must not stay referenced as selected
            // or gazed.
            if (SSelectedCellViewHolder == this)
            {
                SSelectedCellViewHolder = null;
            }
            if (SOverCellViewHolder == this)
            {
                SOverCellViewHolder = null;
            }
            mToggle.isOn = false;
        }

        private void OnClick()
        {
            SSelectedCellViewHolder = this;
            SSelectedCellIndex = ItemIndex;
            SIsDefaultSelected = false;
            mToggle.isOn = true;
            WidgetCtrlManager.GetInstance().SendMessageToWidget(WidgetType.GiftGiving, new WidgetMessageData(WidgetType.GiftGiving, WidgetMessageKey.LanlarioGiftSelected, null));
        }
    }
}
