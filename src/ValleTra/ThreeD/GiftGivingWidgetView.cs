/*
 * Holds references to the gift widget's UI parts, which Awake resolves by fixed child paths under
 * this object's transform. The tabs, paging buttons, count list, money text, recharge panel and
 * effect image are exposed as public fields for other code to use. The six count toggles and six
 * count labels go into two lists in the same order, so an index in one list names the matching
 * entry in the other. OnDestroy empties and drops both lists.
 */
using UnityEngine;
using UnityEngine.UI;

using VRStandardAssets.Menu;
using VRStandardAssets.Utils;
using System.Collections.Generic;


namespace ValleTra.ThreeD
{
	public class GiftGivingWidgetView : MonoBehaviour
	{
        public GiftItemsGridAdapter CellGridAdapter;
        public Toggle RoutineTab;
        public Toggle ExclusiveTab;
        public Toggle LuxuryTab;
        public Toggle KnapsackTab;
        public TextureButton UpTurnBtn;
        public TextureButton DownTurnBtn;
        public MenuButton CloseBtn;
        public MenuButton GiveBtn;
        public MenuButton ListBtn;
        public VRInteractiveItem NumberListPanel;
        public GameObject NumList;
        public Text SelectedNum;
        public Text MoneyLeft;
        public GameObject ItemDesc;
        public Text ItemCost;
        public Text ItemName;
        public GameObject NumberList;
        public GameObject UserMoney;
        public MenuButton RechargeBtn;
        public MenuButton RechargeCloseBtn;
        public GameObject GiftPanel;
        public GameObject RechargePanel;

        public List<Toggle> NumberListToggleList = new List<Toggle>();
        public List<Text> NumberListTextList = new List<Text>();
        public RawImage GiftEffect;
		public Text MoneyRemainder;
       

        /// <summary>
        /// Overwrites any values assigned in the inspector. Every path must exist, because Find
        /// returns null for a missing child, and the following GetComponent call then throws a
        /// NullReferenceException that leaves the later fields unset.
        /// </summary>
        private void Awake()
        {
            CellGridAdapter = transform.Find("giftPanel/bg/CellGrid").GetComponent<GiftItemsGridAdapter>();
            NumberListPanel = transform.Find("giftPanel/ListNumberBg").GetComponent<VRInteractiveItem>();
            RoutineTab = transform.Find("giftPanel/TabRoutine").GetComponent<Toggle>();
            ExclusiveTab = transform.Find("giftPanel/TabExclusive").GetComponent<Toggle>();
            LuxuryTab = transform.Find("giftPanel/TabLuxury").GetComponent<Toggle>();
            KnapsackTab = transform.Find("giftPanel/TabKnapsack").GetComponent<Toggle>();
            UpTurnBtn = transform.Find("giftPanel/BtnUpturn").GetComponent<TextureButton>();
            DownTurnBtn = transform.Find("giftPanel/BtnDownturn").GetComponent<TextureButton>();
            CloseBtn = transform.Find("giftPanel/BtnClose").GetComponent<MenuButton>();
            GiveBtn = transform.Find("giftPanel/BtnGive").GetComponent<MenuButton>();
            ListBtn = transform.Find("giftPanel/ListNumber/BtnSign").GetComponent<MenuButton>();
            // NumberList and NumberListPanel both point at ListNumberBg, one as its GameObject and
            // one as its VRInteractiveItem component.
            NumberList = transform.Find("giftPanel/ListNumberBg").gameObject;
            SelectedNum = transform.Find("giftPanel/ListNumber/Text").GetComponent<Text>();
            // The recharge panel sits at the root, not under giftPanel, so deactivating GiftPanel
            // does not hide it.
            RechargePanel = transform.Find("beautyLiveRechargeBg").gameObject;
            GiftPanel = transform.Find("giftPanel").gameObject;
			// MoneyRemainder is the number text inside the money group that UserMoney activates or
			// hides as a whole.
			MoneyRemainder = transform.Find("giftPanel/money/numberText").GetComponent<Text>();
			UserMoney = transform.Find("giftPanel/money").gameObject;
            RechargeBtn = transform.Find("giftPanel/BtnRecharge").GetComponent<MenuButton>();
            RechargeCloseBtn = transform.Find("beautyLiveRechargeBg/beautyLiveRechargeIcon").GetComponent<MenuButton>();
            // The effect image also lives outside giftPanel and stays visible when the gift panel
            // is hidden.
            GiftEffect = transform.Find("GiftEffect").GetComponent<RawImage>();

            // Toggles are appended in the order 1, 10, 66, 188, 520, 1314, and that order sets
            // their indexes in NumberListToggleList.
            Toggle numberListToggle = transform.Find("giftPanel/ListNumberBg/Toggle1").GetComponent<Toggle>();
            NumberListToggleList.Add(numberListToggle);
            numberListToggle = transform.Find("giftPanel/ListNumberBg/Toggle10").GetComponent<Toggle>();
            NumberListToggleList.Add(numberListToggle);
            numberListToggle = transform.Find("giftPanel/ListNumberBg/Toggle66").GetComponent<Toggle>();
            NumberListToggleList.Add(numberListToggle);
            numberListToggle = transform.Find("giftPanel/ListNumberBg/Toggle188").GetComponent<Toggle>();
            NumberListToggleList.Add(numberListToggle);
            numberListToggle = transform.Find("giftPanel/ListNumberBg/Toggle520").GetComponent<Toggle>();
            NumberListToggleList.Add(numberListToggle);
            numberListToggle = transform.Find("giftPanel/ListNumberBg/Toggle1314").GetComponent<Toggle>();
            NumberListToggleList.Add(numberListToggle);

            // Labels are appended in the same order as the toggles, so label i belongs to toggle
            // i.
            Text numberListtext = transform.Find("giftPanel/ListNumberBg/Text1").GetComponent<Text>();
            NumberListTextList.Add(numberListtext);
            numberListtext = transform.Find("giftPanel/ListNumberBg/Text10").GetComponent<Text>();
            NumberListTextList.Add(numberListtext);
            numberListtext = transform.Find("giftPanel/ListNumberBg/Text66").GetComponent<Text>();
            NumberListTextList.Add(numberListtext);
            numberListtext = transform.Find("giftPanel/ListNumberBg/Text188").GetComponent<Text>();
            NumberListTextList.Add(numberListtext);
            numberListtext = transform.Find("giftPanel/ListNumberBg/Text520").GetComponent<Text>();
            NumberListTextList.Add(numberListtext);
            numberListtext = transform.Find("giftPanel/ListNumberBg/Text1314").GetComponent<Text>();
            NumberListTextList.Add(numberListtext);
        }

        /// <summary>
        /// The null checks let this run safely even when Awake failed before filling the lists.
        /// </summary>
        private void OnDestroy()
        {
            if (NumberListTextList != null)
            {
                NumberListTextList.Clear();
                NumberListTextList = null;
            }

            if (NumberListToggleList != null)
            {
                NumberListToggleList.Clear();
                NumberListToggleList = null;
            }
        }
	}
}
