/*
 * Caches references to the child objects of a middle button panel. Awake resolves each one once by
 * a fixed path below this object's transform, and other code reads them through the properties.
 * Before Awake runs, every property is null.
 */
using UnityEngine;
using UnityEngine.UI;

using VRStandardAssets.Menu;

namespace ValleTra.Lanlario
{
    public class LanlarioMiddleButtonView : MonoBehaviour
    {
        /// <summary>
        /// The gift members can be set only in Awake, while the task and star members have public
        /// setters, so other code may replace them after Awake.
        /// </summary>
        public GameObject GiftMark
        {
            get;
            private set;
        }

        public ImageButton GiftButton
        {
            get;
            private set;
        }

        public GameObject GiftButtonNode
        {
            get;
            private set;
        }

        public GameObject TaskMark
        {
            get;
            set;
        }

        public ImageButton TaskButton
        {
            get;
            set;
        }

        public GameObject TaskButtonNode
        {
            get;
            set;
        }

        public ImageButton StarButton
        {
            get;
            set;
        }

        public GameObject StarButtonNode
        {
            get;
            set;
        }

        public Image StarIconImage
        {
            get;
            set;
        }

        public Image StarEffectImage
        {
            get;
            set;
        }

        public Text StarCountText
        {
            get;
            set;
        }

        public GameObject StarTip
        {
            get;
            set;
        }

        public Text StarTipText
        {
            get;
            set;
        }

        public Utils.UILayerMask Mask
        {
            get;
            set;
        }

        void Awake()
        {
            // Transform.Find returns null when a path does not exist, so renaming a node in the
            // prefab makes the following .gameObject or GetComponent call throw when the object
            // wakes.
            TaskMark = transform.Find("offset/beautyliveBtnTask/mark").gameObject;
            TaskButton = transform.Find("offset/beautyliveBtnTask/beautyliveBtnTask").GetComponent<ImageButton>();
            // This must follow the TaskButton lookup, because the node is the button's parent: the
            // beautyliveBtnTask container that also holds the mark.
            TaskButtonNode = TaskButton.transform.parent.gameObject;

            GiftMark = transform.Find("offset/beautyliveBtnGift/beautyliveBtnGiftMark").gameObject;
            GiftButton = transform.Find("offset/beautyliveBtnGift").GetComponent<ImageButton>();
            // Unlike the task pair, the gift node is the button object itself, and the gift mark
            // is its child.
            GiftButtonNode = GiftButton.gameObject;
            
            StarButton = transform.Find("offset/beautyliveBtnLightLight/beautyliveBtnLightFocused").GetComponent<ImageButton>();
            // The star node is the container holding the button, icon and effect image, and the
            // count text sits under the icon.
            StarButtonNode = transform.Find("offset/beautyliveBtnLightLight").gameObject;
            StarIconImage = transform.Find("offset/beautyliveBtnLightLight/beautyliveBtnLightIcon").GetComponent<Image>();
            StarEffectImage = transform.Find("offset/beautyliveBtnLightLight/beautyliveBtnLight").GetComponent<Image>();
            StarCountText = transform.Find("offset/beautyliveBtnLightLight/beautyliveBtnLightIcon/Text").GetComponent<Text>();

            StarTip = transform.Find("offset/beautyliveBtnTextBg").gameObject;
            StarTipText = transform.Find("offset/beautyliveBtnTextBg/Text").GetComponent<Text>();

            Mask = transform.Find("Mask").GetComponent<Utils.UILayerMask>();
        }
    }
}
