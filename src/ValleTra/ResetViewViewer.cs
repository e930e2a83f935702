/*
 * Finds the reset button's scene objects by name on first access and caches them, so later reads
 * skip the search. GameObject.Find only returns active objects, and Unity's null comparison treats
 * a destroyed object as null, so a lookup repeats until it succeeds.
 */
using UnityEngine;

namespace ValleTra
{
    public class ResetViewViewer : MonoBehaviour
    {
        GameObject mResetCollider;
        public GameObject ResetCollider
        {
            get
            {
                if (mResetCollider == null)
                {
                    mResetCollider = GameObject.Find("resetCollider");
                }

                return mResetCollider;
            }
        }

        GameObject mGuideFocusLight;
        public GameObject GuideFocusLight
        {
            get
            {
                if (mGuideFocusLight == null)
                {
                    mGuideFocusLight = GameObject.Find("guideFocusLight");
                }
                return mGuideFocusLight;
            }
        }

        GameObject mResetBtn;
        public GameObject ResetBtn
        {
            get
            {
                if (mResetBtn == null)
                {
                    mResetBtn = GameObject.Find("resetButton");
                }

                return mResetBtn;
            }
        }

        GameObject mResetText;
        public GameObject ResetText
        {
            get
            {
                if (mResetText == null)
                {
                    // Searches below this component's own transform. If "resetButton/text" is
                    // missing, Find returns null and reading gameObject throws.
                    mResetText = transform.Find("resetButton/text").gameObject;
                }

                return mResetText;
            }
        }
    }
}
