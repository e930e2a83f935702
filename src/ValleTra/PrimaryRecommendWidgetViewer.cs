/*
 * Looks up the child objects of a recommendation panel by fixed hierarchy paths on first access
 * and caches each reference in a field. The preview object anchors the poster material, title,
 * subtitle, corner badges and the play and download objects. The list object holds the button,
 * arrows and poster items. Nothing is looked up until a property is read.
 */
namespace ValleTra
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;
    public class PrimaryRecommendWidgetViewer : MonoBehaviour
    {
        private GameObject mPreview = null;
        private Material mPosterMaterial = null;
        private GameObject mButton = null;

        private Text mTitle;
        private Text mSubTitle;
        private GameObject mCornerPayType;
        private GameObject mCorner3DType;
        private GameObject cornerLiveTime;
        private GameObject cornerSpecial;
        private GameObject play;
        private GameObject download;
        private GameObject list;
        private GameObject up;
        private GameObject down;
        private GameObject[] listItems;

        public Material PosterMaterial {
          get{
                // Reading FiledPreview may fill mPosterMaterial as a side effect, and the
                // assignment here then sets it again from the same RawImage.
                if (mPosterMaterial == null)
                {
                    mPosterMaterial = FiledPreview.GetComponent<RawImage>().material;
                }
                return mPosterMaterial;
          }
        }

        public GameObject FiledPreview
        {
            get
            {
                if (mPreview == null)
                {
                    // FindChild returns null when the path is missing, and '.gameObject' on that
                    // null throws NullReferenceException; every lookup in this class behaves the
                    // same way. Unity's == treats a destroyed object as null, so a destroyed child
                    // is looked up again on the next read.
                    mPreview = gameObject.transform.FindChild("preview").gameObject;
                    mPosterMaterial = mPreview.GetComponent<RawImage>().material;
                }
                return mPreview;
            }
        }

        public GameObject Button
        {
            get
            {
                if (mButton == null)
                {
                    // A path with a slash descends through named children, so this expects a
                    // 'button' child under 'list'; the arrows below use the same form.
                    mButton = gameObject.transform.FindChild("list/button").gameObject;
                }
                return mButton;
            }
        }

        private Text FiledTitle
        {
            get
            {
                if (mTitle == null)
                {
                    // These children sit under the preview rather than this object, so the first
                    // read of any of them also caches the preview and its material.
                    mTitle = FiledPreview.transform.FindChild("nameText").GetComponent<Text>();
                }
                return mTitle;
            }
        }

        public Text FiledSubTitle
        {
            get
            {
                if (mSubTitle == null)
                {
                    mSubTitle = FiledPreview.transform.FindChild("tipText").GetComponent<Text>();
                }
                return mSubTitle;
            }
        }

        private GameObject FiledCornerPayType
        {
            get
            {
                if (mCornerPayType == null)
                {
                    mCornerPayType = FiledPreview.transform.FindChild("cornerPayType").gameObject;
                }
                return mCornerPayType;
            }
        }

        private GameObject FiledCorner3DType
        {
            get
            {
                if (mCorner3DType == null)
                {
                    mCorner3DType = FiledPreview.transform.FindChild("corner3DType").gameObject;
                }
                return mCorner3DType;
            }
        }

        private GameObject FiledCornerLiveTime
        {
            get
            {
                if (cornerLiveTime == null)
                {
                    cornerLiveTime = FiledPreview.transform.FindChild("cornerLiveTime").gameObject;
                }
                return cornerLiveTime;
            }
        }

        private GameObject FiledCornerSpecial
        {
            get
            {
                if (cornerSpecial == null)
                {
                    cornerSpecial = FiledPreview.transform.FindChild("cornerSpecial").gameObject;
                }
                return cornerSpecial;
            }
        }

        public GameObject FiledPlay
        {
            get
            {
                if (play == null)
                {
                    play = FiledPreview.transform.FindChild("play").gameObject;
                }
                return play;
            }
        }

        public GameObject FiledDownload
        {
            get
            {
                if (download == null)
                {
                    download = FiledPreview.transform.FindChild("download").gameObject;
                }
                return download;
            }
        }

        public GameObject ListSwither
        {
            get
            {
                if (list == null)
                {
                    list = gameObject.transform.FindChild("list").gameObject;
                }
                return list;
            }
        }

        public GameObject UpArrow
        {
            get
            {
                if (up == null)
                {
                    up = gameObject.transform.FindChild("list/up").gameObject;
                }
                return up;
            }
        }

        public GameObject DownArrow
        {
            get
            {
                if (down == null)
                {
                    down = gameObject.transform.FindChild("list/down").gameObject;
                }
                return down;
            }
        }

        public GameObject[] ListItems
        {
            get
            {
                if (listItems == null)
                {
                    // GetComponentsInChildren includes the list object itself and by default skips
                    // inactive objects, so posters that are inactive at the first read are never
                    // collected.
                    Transform[] all = ListSwither.transform.GetComponentsInChildren<Transform>();
                    List<GameObject> items = new List<GameObject>();
                    foreach (var obj in all)
                    {
                        // The match ignores case and accepts the substring anywhere. Children
                        // named 'Poster1', 'poster_2' and 'up' give two items, in hierarchy order.
                        if (obj.name.ToLower().Contains("poster"))
                        {
                            items.Add(obj.gameObject);
                        }
                    }

                    // The array is cached even when empty, so later reads never rescan.
                    listItems = items.ToArray();
                }
                return listItems;
            }
        }
    }


}
