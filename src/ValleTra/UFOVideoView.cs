/*
 * Gives other code typed access to parts of a UI hierarchy: the UFO object and its display, the
 * prompt texts, the barrage panel with its input, voice, clear and close controls, ten shortcut
 * slots, and a login mask. Each property finds its child by a fixed path under this component's
 * transform on first use and caches it in a private field, so the hierarchy is searched once
 * rather than on every access. The paths must match the child names exactly, including case and
 * spaces. OnDestroy drops the cached references when the component is destroyed.
 */
using UnityEngine;
using System.Collections;
using VRStandardAssets.Menu;
using UnityEngine.UI;
using ValleTra.Utils;

/// <summary>
/// 赭石界面
/// </summary>
namespace ValleTra
{
	/// <summary>
	/// Cached fields are tested with == null. For Unity objects this test is also true once the
	/// object has been destroyed, so a destroyed child is looked up again on the next access.
	/// </summary>
	public class UFOVideoView : MonoBehaviour
	{
		private Text mNumberBgText;
		/// <summary>
		/// A plain ArrayList rather than a Unity object, so once it is built it is not rebuilt,
		/// even if the slot objects inside it are destroyed.
		/// </summary>
		private ArrayList mShortMsgObjects;
		private GameObject mUfoXianshiqi;
		private GameObject mUfoPromptBgUp;
		private GameObject mUfoPromptBgUpText1;
		private GameObject mUfoPromptBgUpText2;
		private GameObject mUfoPromptBgUpText3;
		private GameObject mAnthologyListLoading;
		private GameObject mVoiceRecognition;
		private GameObject mNumberBg;
		private GameObject mSquareBgThreesides2;
		private GameObject mSquareBgThreesides2Text;
		private GameObject mSquareBgThreesides1;
		private GameObject mSquareBgThreesides1Text;
		private GameObject mBarrageVoiceSend;
		private GameObject mBg1;
		private GameObject mBg1WarnImage;
		private GameObject mBg2;
		private GameObject mBarrageVoiceBtn;
		private GameObject mBarrageVoiceBtnText;
		private GameObject mBarrageVoiceEmptied;
		private GameObject mClose;
		private GameObject mCloseText;
		private GameObject mBarragePanel;
		private GameObject mBarrageSwitch;
		private GameObject mUFOMesh;
		private GameObject mInteractivityLive;
		private MenuButtonNoMouseEvent mMeshResponse;
		private MenuButtonNoMouseEvent mBarrageResponse;

		/// <summary>
		/// Caches a component rather than a GameObject, and stays null if the Mask child has no
		/// UILayerMask.
		/// </summary>
		private UILayerMask mLoginMask;


		private InputFieldThreeD mBg1InputField;

		/// <summary>
		/// 快捷弹幕资源对象
		/// </summary>
		public ArrayList ShortMsgObjects
		{
			get
			{
				if (mShortMsgObjects == null)
				{
					// The field is assigned before the ten adds, so if one lookup throws, the
					// partly filled list stays cached and is returned by later calls. Index i
					// holds barrageShortcutFocused(i+1); for example, index 0 is
					// barrageShortcutFocused1 and index 9 is barrageShortcutFocused10.
					mShortMsgObjects = new ArrayList();
					// FindChild returns null for a missing path, and .gameObject then throws a
					// NullReferenceException; every GameObject getter here behaves the same way.
					mShortMsgObjects.Add(transform.FindChild("InteractivityLive/barragePanel/Bg2/barrageShortcutFocused1").gameObject);
					mShortMsgObjects.Add(transform.FindChild("InteractivityLive/barragePanel/Bg2/barrageShortcutFocused2").gameObject);
					mShortMsgObjects.Add(transform.FindChild("InteractivityLive/barragePanel/Bg2/barrageShortcutFocused3").gameObject);
					mShortMsgObjects.Add(transform.FindChild("InteractivityLive/barragePanel/Bg2/barrageShortcutFocused4").gameObject);
					mShortMsgObjects.Add(transform.FindChild("InteractivityLive/barragePanel/Bg2/barrageShortcutFocused5").gameObject);
					mShortMsgObjects.Add(transform.FindChild("InteractivityLive/barragePanel/Bg2/barrageShortcutFocused6").gameObject);
					mShortMsgObjects.Add(transform.FindChild("InteractivityLive/barragePanel/Bg2/barrageShortcutFocused7").gameObject);
					mShortMsgObjects.Add(transform.FindChild("InteractivityLive/barragePanel/Bg2/barrageShortcutFocused8").gameObject);
					mShortMsgObjects.Add(transform.FindChild("InteractivityLive/barragePanel/Bg2/barrageShortcutFocused9").gameObject);
					mShortMsgObjects.Add(transform.FindChild("InteractivityLive/barragePanel/Bg2/barrageShortcutFocused10").gameObject);
				}
				return mShortMsgObjects;
			}
		}

		/// <summary>
		/// 赭石播放器显示期对象
		/// </summary>
		public GameObject UfoXianshiqi
		{
			get
			{
				if (mUfoXianshiqi == null)
				{
					// The path is relative to this transform: UFO_xianshiqi is a child of the same
					// UFO object that UFOMesh returns.
					mUfoXianshiqi = transform.FindChild("UFO/UFO_xianshiqi").gameObject;
				}
				return mUfoXianshiqi;
			}
		}
		/// <summary>
		/// 主界面触发时提示段落对象
		/// </summary>
		public GameObject UfoPromptBgUp
		{
			get
			{
				if (mUfoPromptBgUp == null)
				{
					mUfoPromptBgUp = transform.FindChild("InteractivityLive/ufoPromptBgUp").gameObject;
				}
				return mUfoPromptBgUp;
			}
		}

		public UILayerMask LoginMask
		{
			get
			{
				if (mLoginMask == null)
				{
					// A missing Mask child throws here. If Mask exists but lacks the component,
					// GetComponent gives null without throwing, and the lookup is repeated on each
					// access.
					mLoginMask = transform.FindChild("Mask").GetComponent<UILayerMask>();
				}
				return mLoginMask;
			}
		}

		/// <summary>
		/// 主界面触发时提示段落文字1
		/// </summary>
		public GameObject UfoPromptBgUpText1
		{
			get
			{
				if (mUfoPromptBgUpText1 == null)
				{
					// Looked up from the root by its full path rather than through UfoPromptBgUp,
					// so it does not depend on that getter having been called first.
					mUfoPromptBgUpText1 = transform.FindChild("InteractivityLive/ufoPromptBgUp/Text1").gameObject;
				}
				return mUfoPromptBgUpText1;
			}
		}

		public GameObject UfoPromptBgUpText2
		{
			get
			{
				if (mUfoPromptBgUpText2 == null)
				{
					mUfoPromptBgUpText2 = transform.FindChild("InteractivityLive/ufoPromptBgUp/Text2").gameObject;
				}
				return mUfoPromptBgUpText2;
			}
		}
		public GameObject UfoPromptBgUpText3
		{
			get
			{
				if (mUfoPromptBgUpText3 == null)
				{
					mUfoPromptBgUpText3 = transform.FindChild("InteractivityLive/ufoPromptBgUp/Text3").gameObject;
				}
				return mUfoPromptBgUpText3;
			}
		}
		/// <summary>
		/// 主界面触发时合集列表信息提示模块
		/// </summary>
		public GameObject AnthologyListLoading
		{
			get
			{
				if (mAnthologyListLoading == null)
				{
					mAnthologyListLoading = transform.FindChild("InteractivityLive/anthologyListLoading").gameObject;
				}
				return mAnthologyListLoading;
			}
		}
		/// <summary>
		/// 语音识别界面
		/// </summary>
		public GameObject VoiceRecognition
		{
			get
			{
				if (mVoiceRecognition == null)
				{
					// The child name contains a space, which the path must keep.
					mVoiceRecognition = transform.FindChild("InteractivityLive/Voice Recognition").gameObject;
				}
				return mVoiceRecognition;
			}
		}

		public GameObject NumberBg
		{
			get
			{
				if (mNumberBg == null)
				{
					mNumberBg = transform.FindChild("InteractivityLive/barragePanel/numberBg").gameObject;
				}
				return mNumberBg;
			}
		}

		public Text NumberBgText
		{
			get
			{
				if (mNumberBgText == null)
				{
					// Caches the Text component of numberBg/number, so callers get it without a
					// further GetComponent; a null result leaves the field empty and the search
					// runs again next time.
					mNumberBgText = transform.FindChild("InteractivityLive/barragePanel/numberBg/number").gameObject.GetComponent<Text>();
				}
				return mNumberBgText;
			}
		}

		public GameObject SquareBgThreesides2
		{
			get
			{
				if (mSquareBgThreesides2 == null)
				{
					mSquareBgThreesides2 = transform.FindChild("InteractivityLive/barragePanel/squareBgThreesides2").gameObject;
				}
				return mSquareBgThreesides2;
			}
		}

		public GameObject SquareBgThreesides2Text
		{
			get
			{
				if (mSquareBgThreesides2Text == null)
				{
					// Several children are named Text under different parents, so only the full
					// path decides which one is returned.
					mSquareBgThreesides2Text = transform.FindChild("InteractivityLive/barragePanel/squareBgThreesides2/Text").gameObject;
				}
				return mSquareBgThreesides2Text;
			}
		}

		public GameObject SquareBgThreesides1
		{
			get
			{
				if (mSquareBgThreesides1 == null)
				{
					mSquareBgThreesides1 = transform.FindChild("InteractivityLive/barragePanel/squareBgThreesides1").gameObject;
				}
				return mSquareBgThreesides1;
			}
		}
		public GameObject SquareBgThreesides1Text
		{
			get
			{
				if (mSquareBgThreesides1Text == null)
				{
					mSquareBgThreesides1Text = transform.FindChild("InteractivityLive/barragePanel/squareBgThreesides1/Text").gameObject;
				}
				return mSquareBgThreesides1Text;
			}
		}
		/// <summary>
		/// 弹幕语音发送界面
		/// </summary>
		public GameObject BarrageVoiceSend
		{
			get
			{
				if (mBarrageVoiceSend == null)
				{
					// barrageVoiceSend sits under Bg1, while barrageVoiceBtn and
					// barrageVoiceEmptied sit directly under barragePanel, so hiding Bg1 hides
					// only the first of these.
					mBarrageVoiceSend = transform.FindChild("InteractivityLive/barragePanel/Bg1/barrageVoiceSend").gameObject;
				}
				return mBarrageVoiceSend;
			}
		}

		/// <summary>
		/// 弹幕窗口背景1
		/// </summary>
		public GameObject Bg1
		{
			get
			{
				if (mBg1 == null)
				{
					mBg1 = transform.FindChild("InteractivityLive/barragePanel/Bg1").gameObject;
				}
				return mBg1;
			}
		}

		public GameObject Bg1WarnImage
		{
			get
			{
				if (mBg1WarnImage == null)
				{
					// WarnImage and InputField are children of Bg1, so deactivating Bg1 also takes
					// them out of the active hierarchy.
					mBg1WarnImage = transform.FindChild("InteractivityLive/barragePanel/Bg1/WarnImage").gameObject;

				}
				return mBg1WarnImage;
			}
		}
		public InputFieldThreeD Bg1InputField
		{
			get
			{
				if (mBg1InputField == null)
				{
					// If InputField lacks an InputFieldThreeD, the field stays null and the search
					// is repeated on each access.
					mBg1InputField = transform.FindChild("InteractivityLive/barragePanel/Bg1/InputField").gameObject.GetComponent<InputFieldThreeD>();
				}
				return mBg1InputField;
			}
		}

		/// <summary>
		/// 弹幕窗口背景2
		/// </summary>
		public GameObject Bg2
		{
			get
			{
				if (mBg2 == null)
				{
					// Bg2 is also the parent of the ten shortcut slots that ShortMsgObjects
					// returns.
					mBg2 = transform.FindChild("InteractivityLive/barragePanel/Bg2").gameObject;
				}
				return mBg2;
			}
		}
		/// <summary>
		/// 弹幕声音发送按钮
		/// </summary>
		public GameObject BarrageVoiceBtn
		{
			get
			{
				if (mBarrageVoiceBtn == null)
				{
					mBarrageVoiceBtn = transform.FindChild("InteractivityLive/barragePanel/barrageVoiceBtn").gameObject;
				}
				return mBarrageVoiceBtn;
			}
		}

		public GameObject BarrageVoiceBtnText
		{
			get
			{
				if (mBarrageVoiceBtnText == null)
				{
					mBarrageVoiceBtnText = transform.FindChild("InteractivityLive/barragePanel/barrageVoiceBtn/Text").gameObject;
				}
				return mBarrageVoiceBtnText;
			}
		}
		/// <summary>
		/// 清空按钮
		/// </summary>
		public GameObject BarrageVoiceEmptied
		{
			get
			{
				if (mBarrageVoiceEmptied == null)
				{
					mBarrageVoiceEmptied = transform.FindChild("InteractivityLive/barragePanel/barrageVoiceEmptied").gameObject;
				}
				return mBarrageVoiceEmptied;
			}
		}

		public GameObject Close
		{
			get
			{
				if (mClose == null)
				{
					// Close and its Text child sit directly under barragePanel, so they share the
					// panel's active state.
					mClose = transform.FindChild("InteractivityLive/barragePanel/Close").gameObject;
				}
				return mClose;
			}
		}

		public GameObject CloseText
		{
			get
			{
				if (mCloseText == null)
				{
					mCloseText = transform.FindChild("InteractivityLive/barragePanel/Close/Text").gameObject;
				}
				return mCloseText;
			}
		}

		/// <summary>
		/// 弹幕窗口
		/// </summary>
		public GameObject BarragePanel
		{
			get
			{
				if (mBarragePanel == null)
				{
					mBarragePanel = transform.FindChild("InteractivityLive/barragePanel").gameObject;
				}
				return mBarragePanel;
			}
		}
		/// <summary>
		/// 弹幕闭合按钮
		/// </summary>
		public GameObject BarrageSwitch
		{
			get
			{
				if (mBarrageSwitch == null)
				{
					// barrageSwitch is a sibling of barragePanel under InteractivityLive, so
					// deactivating the panel does not hide the switch.
					mBarrageSwitch = transform.FindChild("InteractivityLive/barrageSwitch").gameObject;
				}
				return mBarrageSwitch;
			}
		}
		/// <summary>
		/// 赭石对象
		/// </summary>
		public GameObject UFOMesh
		{
			get
			{
				if (mUFOMesh == null)
				{
					mUFOMesh = transform.FindChild("UFO").gameObject;
				}
				return mUFOMesh;
			}
		}
		/// <summary>
		/// 赭石对象上的按钮响应组件，当指针指向赭石对象时，激活播放视频
		/// </summary>
		public MenuButtonNoMouseEvent MeshResponse
		{
			get
			{
				if (mMeshResponse == null)
				{
					// Goes through UFOMesh, so the UFO object is found and cached first; the
					// result is null if UFO has no MenuButtonNoMouseEvent.
					mMeshResponse = UFOMesh.GetComponent<MenuButtonNoMouseEvent>();
				}
				return mMeshResponse;
			}
		}
		/// <summary>
		/// 赭石界面组合对象
		/// </summary>
		public GameObject InteractivityLive
		{
			get
			{
				if (mInteractivityLive == null)
				{
					mInteractivityLive = transform.FindChild("InteractivityLive").gameObject;
				}
				return mInteractivityLive;
			}
		}
		/// <summary>
		/// 赭石界面按钮响应组件，参与赭石界面总体按钮逻辑处理
		/// </summary>
		public MenuButtonNoMouseEvent BarrageResponse
		{
			get
			{
				if (mBarrageResponse == null)
				{
					// Goes through InteractivityLive, so that object is cached first; this is a
					// different component instance from MeshResponse, which sits on the UFO
					// object.
					mBarrageResponse = InteractivityLive.GetComponent<MenuButtonNoMouseEvent>();
				}
				return mBarrageResponse;
			}
		}

		/// <summary>
		/// 析构方法
		/// </summary>
		private void OnDestroy()
		{
			// Clears the lookup caches set below so that the destroyed component holds no
			// references to the child objects or their components.
			mShortMsgObjects = null;
			mUfoXianshiqi = null;
			mUfoPromptBgUp = null;
			mUfoPromptBgUpText1 = null;
			mUfoPromptBgUpText2 = null;
			mUfoPromptBgUpText3 = null;
			mAnthologyListLoading = null;
			mVoiceRecognition = null;
			mNumberBg = null;
			mNumberBgText = null;
			mSquareBgThreesides2 = null;
			mSquareBgThreesides2Text = null;
			mSquareBgThreesides1 = null;
			mSquareBgThreesides1Text = null;
			mBarrageVoiceSend = null;
			mBg1 = null;
			mBg1WarnImage = null;
			mBg1InputField = null;
			mBg2 = null;
			mBarrageVoiceBtn = null;
			mBarrageVoiceBtnText = null;
			mBarrageVoiceEmptied = null;
			mClose = null;
			mCloseText = null;
			mBarragePanel = null;
			mBarrageSwitch = null;
			mUFOMesh = null;
			mMeshResponse = null;
			mInteractivityLive = null;
			mBarrageResponse = null;
		}
	}
}
