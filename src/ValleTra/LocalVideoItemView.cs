/*
 * Gives lazy access to the parts of one local video cell. Each getter returns its field if it is
 * already set, for example in the inspector. Otherwise it finds the named child on first access
 * and caches it. LocalVideoItemCtrl reaches the play button, mask, collider, title, time and
 * poster through these getters.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ValleTra
{
    public class LocalVideoItemView : MonoBehaviour
    {
        public MeshRenderer mPlayBtn;
        public GameObject mPlayMask;

        public GameObject mCollider;
        public Text mTitle;
        public GameObject mTitleMask;
        public Text mTime;
        public GameObject mTimeMask;
        public MeshRenderer mPoster;

        /// <summary>
        /// A missing child makes FindChild return null, so the getter throws instead of returning
        /// null. The child also needs a MeshRenderer.
        /// </summary>
        public MeshRenderer PlayBtn
        {
            get
            {
                if (mPlayBtn == null)
                {
                    mPlayBtn = transform.FindChild("localPlay").GetComponent<MeshRenderer>();
                }
                return mPlayBtn;
            }
        }

        public GameObject PlayMask
        {
            get
            {
                if (mPlayMask == null)
                {
                    mPlayMask = transform.FindChild("localCheckboxBg").gameObject;
                }
                return mPlayMask;
            }
        }

        public GameObject Collider
        {
            get
            {
                if (mCollider == null)
                {
                    mCollider = transform.FindChild("collider").gameObject;
                }
                return mCollider;
            }
        }

        public Text Title
        {
            get
            {
                if (mTitle == null)
                {
                    mTitle = transform.FindChild("title").GetComponent<Text>();
                }
                return mTitle;
            }
        }

        public GameObject TitleMask
        {
            get
            {
                if (mTitleMask == null)
                {
                    mTitleMask = transform.FindChild("titleBg").gameObject;
                }
                return mTitleMask;
            }
        }

        public Text Time
        {
            get
            {
                if (mTime == null)
                {
                    mTime = transform.FindChild("timeLocal").GetComponent<Text>();
                }
                return mTime;
            }
        }

        public GameObject TimeMask
        {
            get
            {
                if (mTimeMask == null)
                {
                    mTimeMask = transform.FindChild("timemask").gameObject;
                }
                return mTimeMask;
            }
        }

        /// <summary>
        /// Unlike the other getters, this looks on the cell object itself, so the poster is the
        /// cell's own renderer rather than a child's.
        /// </summary>
        public MeshRenderer Poster
        {
            get
            {
                if (mPoster == null)
                {
                    mPoster = this.GetComponent<MeshRenderer>();
                }
                return mPoster;
            }
        }

    }
}
