using System.Collections.Generic;
using UnityEngine;
using VRStandardAssets.Utils;

namespace ValleTra
{
    /// <summary>
    /// Focus effect of a poster: while the gaze is on it the background grows, the fade nodes
    /// (its buttons) show and a long title's drop-down node opens; all of it goes back on out.
    /// </summary>
    public class PosterEffect : MonoBehaviour
    {
        private const float mFocusScale = 1.08f;
        private GameObject mBackgroundNode;
        /// <summary>
        /// Unfocused scale, read from the node in SetBackgroundNode; focus multiplies it and out
        /// restores it.
        /// </summary>
        private Vector3 mBackgroundScale = Vector3.one;
        private readonly List<GameObject> mFadeNodes = new List<GameObject>();
        private GameObject mDropDownNode;
        private bool mDropDown;
        private VRInteractiveItem mInteractiveItem;

        void Start()
        {
            // Without a VRInteractiveItem on this object the effect never runs.
            mInteractiveItem = GetComponent<VRInteractiveItem>();
            if (mInteractiveItem != null)
            {
                mInteractiveItem.OnOver += OnOver;
                mInteractiveItem.OnOut += OnOut;
            }
        }

        void OnDestroy()
        {
            // Unsubscribes so an item that outlives this component stops calling into it.
            if (mInteractiveItem != null)
            {
                mInteractiveItem.OnOver -= OnOver;
                mInteractiveItem.OnOut -= OnOut;
            }
        }

        public void SetBackgroundNode(GameObject node)
        {
            mBackgroundNode = node;
            // Call this while unfocused: the scale read here becomes the rest scale. With (1,1,1),
            // focus gives (1.08,1.08,1.08).
            mBackgroundScale = node.transform.localScale;
        }

        public void AddFadeNode(GameObject node)
        {
            // Duplicates are skipped so each node is toggled once per focus change.
            if (!mFadeNodes.Contains(node))
            {
                mFadeNodes.Add(node);
            }
        }

        public void SetDropDownNode(GameObject node, bool dropDown)
        {
            mDropDownNode = node;
            mDropDown = dropDown;
        }

        /// <summary>
        /// Gives the background the rounded-corner alpha mask of a poster of that size.
        /// </summary>
        public void SetBackGroundAlphaTex(int width, int height, ImageMaskType maskType)
        {
            if (mBackgroundNode == null)
            {
                return;
            }
            Renderer render = mBackgroundNode.GetComponent<Renderer>();
            Texture mask = ScriptManager.GetInstance().TextureCacheMgr.GetTexture2D(width, height, Color.white, maskType);
            if (render != null && render.material != null)
            {
                render.material.SetTexture("_AlphaTex", mask);
            }
        }

        private void OnOver()
        {
            SetFocus(true);
        }

        private void OnOut()
        {
            SetFocus(false);
        }

        private void SetFocus(bool focus)
        {
            if (mBackgroundNode != null)
            {
                mBackgroundNode.transform.localScale = focus ? mBackgroundScale * mFocusScale : mBackgroundScale;
            }
            foreach (GameObject node in mFadeNodes)
            {
                // Destroyed nodes compare equal to null in Unity and are skipped.
                if (node != null)
                {
                    node.SetActive(focus);
                }
            }
            // Stretches only when SetDropDownNode was given true. On out it goes to one, whatever
            // its scale was before.
            if (mDropDownNode != null && mDropDown)
            {
                mDropDownNode.transform.localScale = focus ? new Vector3(1, 1.6f, 1) : Vector3.one;
            }
        }
    }
}
