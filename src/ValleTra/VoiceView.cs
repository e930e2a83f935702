/*
 * Exposes the voice-comment widget's button, recognized-text area, delete button, login mask and
 * animation objects to other code. Each one is looked up under this transform the first time it is
 * read. Every getter caches its result in a field and repeats the lookup while that field is null.
 * The text-area children are found beneath TextView, so reading them resolves TextView first.
 * OnDestroy drops all cached references.
 */
using UnityEngine;
using UnityEngine.UI;
using VRStandardAssets.Menu;
using ValleTra.Utils;

namespace ValleTra {
    public class VoiceView : MonoBehaviour {

		private VRStandardAssets.Menu.MenuButton mVocieBtn; // 点击后发送弹幕
		public VRStandardAssets.Menu.MenuButton VoiceBtn {
			get {
				// Unity's == null is also true for a destroyed component, so a stale cached
				// reference triggers a fresh lookup. If the path is missing, FindChild returns
				// null and the chained GetComponent call throws.
				if (mVocieBtn == null)
				{
					mVocieBtn = transform.FindChild("layout/beautyliveBtnVoice").GetComponent<VRStandardAssets.Menu.MenuButton>();
				}
				return mVocieBtn;
			}
		}

        /*! TextInput
         * 
        */
        private GameObject mTextView;
        public GameObject TextView {
            get {
                if (mTextView == null) {
                    mTextView = transform.FindChild("layout/beautyliveVoiceTextBg").gameObject;
                }
                return mTextView;
            }
        }
		private Text mVoiceText; // 语音识别文字
		public Text VoiceText {
            get {
                if (mVoiceText == null) {
                    // Goes through the TextView property rather than mTextView, so the parent is
                    // looked up first when it is not yet cached.
                    mVoiceText = TextView.transform.FindChild("Text").GetComponent<Text>();
				}
				return mVoiceText;
            }
        }
        private GameObject mArrowView;
        public GameObject ArrowView
        {
            get
            {
                if (mArrowView == null)
                {
                    mArrowView = TextView.transform.FindChild("beautyliveBtnTextArrow").gameObject;
                }
                return mArrowView;
            }
        }

        private GameObject mDeleteBtn;
        public GameObject DeleteBtn {
            get {
                if (mDeleteBtn == null) {
                    mDeleteBtn = TextView.transform.FindChild("beautyliveVoiceDelete").gameObject;
                }
                return mDeleteBtn;
            }
        }

		/*! 登录页面对应Mask遮罩
		* 
		*/

		private ValleTra.Utils.UILayerMask mLoginMask;
		public ValleTra.Utils.UILayerMask LoginMask {
			get {
				if (mLoginMask == null)
				{
					// GetComponent returns null when Mask has no UILayerMask. That null is stored,
					// and the lookup runs again on the next read.
					mLoginMask = transform.FindChild("Mask").GetComponent<ValleTra.Utils.UILayerMask>();
				}
				return mLoginMask;
			}
		}


		/*! 动画对应界面组件
		* 
		*/
		private GameObject mVoiceAnimationCBCK;
		public GameObject VoiceAnimationCBCK {
			get {
				if (mVoiceAnimationCBCK == null)
				{
					mVoiceAnimationCBCK = transform.FindChild("layout/beautyliveVoiceAnimationCBCK").gameObject;
				}
				return mVoiceAnimationCBCK;
			}
		}

		private GameObject mVoiceAnimationYK;
		public GameObject VoiceAnimationYK {
			get {
				if (mVoiceAnimationYK == null)
				{
					mVoiceAnimationYK = transform.FindChild("layout/beautyliveVoiceAnimationYK").gameObject;
				}
				return mVoiceAnimationYK;
			}
		}

		private GameObject mBeforeListenVoiceAnimationCBCK;
		public GameObject BeforeListenVoiceAnimationCBCK {
			get {
				if (mBeforeListenVoiceAnimationCBCK == null)
				{
					mBeforeListenVoiceAnimationCBCK = transform.FindChild("layout/beforeListenVoiceAnimationCBCK").gameObject;
				}
				return mBeforeListenVoiceAnimationCBCK;
			}
		}

		/// <summary>
		/// Clears every cached reference, including those never read, so none of them outlives this
		/// component.
		/// </summary>
		void OnDestroy() {
			mVocieBtn = null;

			mVoiceText = null;
			mTextView = null;
			mArrowView = null;
			mDeleteBtn = null;

			mLoginMask = null;

			mVoiceAnimationCBCK = null;
			mVoiceAnimationYK = null;
			mBeforeListenVoiceAnimationCBCK = null;
		}

    }
}
