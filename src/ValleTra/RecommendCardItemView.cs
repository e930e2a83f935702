/*
 * Gives card controllers cached access to the parts of one poster item. These are the poster image
 * and button on the object itself, the title under posterMask, the play and download buttons, the
 * corner badges under 'corner', and an optional stage label. Each property looks its part up on
 * first read and keeps it in a field. Some parts are optional and return null when missing, while
 * the rest assume their child exists.
 */
namespace ValleTra
{
    using UnityEngine;
    using UnityEngine.UI;
    using ValleTra.ThreeD;
    using VRStandardAssets.Menu;

    public class RecommendCardItemView : MonoBehaviour
    {
        private RawImage mPosterImg;
        private Image mPosterTextBg;
        private Text mTitle;
        private ImageButton mPlayBtn;
        private ImageButton mPlayLiveBtn;
        private ImageButton mDownloadBtn;
        private MenuButtonNoMouseEvent mPosterBtn;
        private Transform mCornerGO;
        private Image mCornerVIPBg;
        private Text mCornerVIPText;
        private Image mCorner3603DBg;
        private Text mCorner3603DText;
        private Image mCornerLiveBg;
        private Image mCornerContentBg;
        private Text mCornerContentText;

        private Image mStageBg;
        private Text mStageText;
        public RawImage PosterImg
        {
            get
            {
                if (mPosterImg == null)
                {
                    // GetComponent returns null when the component is absent, and a null field
                    // makes the next read try again.
                    mPosterImg = transform.GetComponent<RawImage>();
                }
                return mPosterImg;
            }
        }

        public Image PosterTextBg
        {
            get
            {
                if (mPosterTextBg == null)
                {
                    mPosterTextBg = transform.FindChild("posterMask").GetComponent<Image>();
                }
                return mPosterTextBg;
            }
        }
        public Text Title
        {
            get
            {
                if (mTitle == null)
                {
                    // Both FindChild steps must succeed; a missing 'posterMask' or 'Text' throws
                    // NullReferenceException instead of returning null.
                    mTitle = transform.FindChild("posterMask").FindChild("Text").GetComponent<Text>();
                }
                return mTitle;
            }
        }
        public ImageButton PlayBtn
        {
            get
            {
                if (mPlayBtn == null)
                {
                    mPlayBtn = transform.FindChild("postPlay").GetComponent<ImageButton>();
                }
                return mPlayBtn;
            }
        }

        public ImageButton PlayLiveBtn
        {
            get
            {
                if (mPlayLiveBtn == null )
                {
                    // The live play button is optional. The child is first tested through Unity's
                    // bool conversion, so a missing 'postPlayLive' gives null, and the lookup
                    // repeats on every read while the child stays missing.
                    if (transform.FindChild("postPlayLive") )
                        mPlayLiveBtn = transform.FindChild("postPlayLive").GetComponent<ImageButton>();
                }
                return mPlayLiveBtn;
            }
        }

        public ImageButton DownloadBtn
        {
            get
            {
                if (mDownloadBtn == null)
                {
                    mDownloadBtn = transform.FindChild("postDownload").GetComponent<ImageButton>();
                }
                return mDownloadBtn;
            }
        }
        public MenuButtonNoMouseEvent PosterBtn
        {
            get
            {
                if (mPosterBtn == null)
                {
                    mPosterBtn = transform.GetComponent<MenuButtonNoMouseEvent>();
                }
                return mPosterBtn;
            }
        }

        private Transform CornerGO
        {
            get
            {
                if(mCornerGO == null)
                {
                    // This is null when 'corner' is missing, and every corner getter then throws
                    // when it calls FindChild on it.
                    mCornerGO = transform.FindChild("corner");
                }
                return mCornerGO;
            }
        }
        public Image CornerVIPBg
        {
            get
            {
                if(mCornerVIPBg == null)
                {
                    // CornerVIPText reads this getter's transform without a check, so it fails
                    // when this returns null.
                    mCornerVIPBg = CornerGO.FindChild("cornerVip").GetComponent<Image>();
                }
                return mCornerVIPBg;
            }
        }

        public Text CornerVIPText
        {
            get
            {
                if(mCornerVIPText == null)
                {
                    mCornerVIPText = CornerVIPBg.transform.FindChild("Text").GetComponent<Text>();
                }
                return mCornerVIPText;
            }
        }
        public Image Corner3603DBg
        {
            get
            {
                if(mCorner3603DBg == null)
                {
                    mCorner3603DBg = CornerGO.FindChild("corner3D").GetComponent<Image>();
                }
                return mCorner3603DBg;
            }
        }
        public Text Corner3603DText
        {
            get
            {
                if(mCorner3603DText == null)
                {
                    // The check covers a 'corner3D' child without an Image, where Corner3603DBg
                    // returns null; a missing 'corner3D' child already throws inside
                    // Corner3603DBg.
                    if (Corner3603DBg)
                        mCorner3603DText = Corner3603DBg.transform.FindChild("Text").GetComponent<Text>();
                }
                return mCorner3603DText;
            }
        }

        public Image CornerLiveBg
        {
            get
            {
                if (mCornerLiveBg == null )
                {
                    // 'cornerLive' may be absent, unlike the other badges, but CornerGO must still
                    // exist because FindChild is called on it.
                    if (CornerGO.FindChild("cornerLive") )
                        mCornerLiveBg = CornerGO.FindChild("cornerLive").GetComponent<Image>();
                }
                return mCornerLiveBg;
            }
        }

        public Image CornerContentBg
        {
            get
            {
                if (mCornerContentBg == null)
                {
                    mCornerContentBg = CornerGO.FindChild("cornerContent").GetComponent<Image>();
                }
                return mCornerContentBg;
            }
        }
        public Text CornerContentText
        {
            get
            {
                if (mCornerContentText == null)
                {
                    // This uses the same guard as the 3D text: the text is looked up only when the
                    // content badge Image was found.
                    if (CornerContentBg)
                        mCornerContentText = CornerContentBg.transform.FindChild("Text").GetComponent<Text>();
                }
                return mCornerContentText;
            }
        }

        public Image StageBg
        {
            get
            {
                if(mStageBg == null)
                {
                    // The stage label is optional. A missing 'stage' child leaves both StageBg and
                    // StageText null, and both are looked up again on later reads.
                    if(transform.FindChild("stage") != null)
                    {
                        mStageBg = transform.FindChild("stage").GetComponent<Image>();
                    }
                }
                return mStageBg;
            }
        }

        public Text StageText
        {
            get
            {
                if(mStageText == null)
                {
                    if(StageBg!= null)
                    {
                        // The guard covers only the 'stage' background. Its 'Text' child is still
                        // required; without it, FindChild returns null and GetComponent throws.
                        mStageText = StageBg.transform.FindChild("Text").GetComponent<Text>();
                    }
                }
                return mStageText;
            }
        }
       
    }
}
