using UnityEngine;
using UnityEngine.UI;

namespace ValleTra.ThreeD
{
    /// <summary>
    /// Nodes of the detail page: the poster and, once the "LocalVideoDetails" child is there,
    /// the local video's title, duration, size and change date.
    /// </summary>
    public class DetailPageViewer : MonoBehaviour
    {
        public RawImage mImage;
        public Text mTextTitle;
        public Text mTextTime;
        public Text mTextFileSize;
        public Text mTextChangeTime;
        public Transform mDetailsTrans;
        public Transform mDetailsLocalVideoTrans;

        void Awake()
        {
            mImage = transform.FindChild("image").GetComponent<RawImage>();
            mDetailsTrans = transform.FindChild("Details");
        }

        public void InitLocalVideoDetails()
        {
            mDetailsLocalVideoTrans = transform.FindChild("LocalVideoDetails");
            mTextTitle = mDetailsLocalVideoTrans.FindChild("title").GetComponent<Text>();
            mTextTime = mDetailsLocalVideoTrans.FindChild("time").GetComponent<Text>();
            mTextFileSize = mDetailsLocalVideoTrans.FindChild("fileSize").GetComponent<Text>();
            mTextChangeTime = mDetailsLocalVideoTrans.FindChild("changeTime").GetComponent<Text>();
        }
    }
}
