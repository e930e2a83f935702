/*
 * Drives one page of list tab buttons as a slide panel. UpdateContent fills the child Text labels
 * from a list of names, hides surplus labels, sizes the page to the rows shown and turns the page
 * on. Start wires each ImageButton to OnClick with its position as the index. OnClick moves
 * selection away from the button held in the static ListTabWidget.mCurBtn, sends the chosen label
 * text through the message service and, when the text overflows, hands the offset to
 * ListTabWidget's label animation. SetAlpha, SetColliderEnable, SetPos and SetVisible let a
 * SlideView move and fade the page.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using VRStandardAssets.Menu;

namespace ValleTra
{
    public class ListTabPage : MonoBehaviour, SlideView.SlidePanel
    {
        CanvasGroup mCG;
        public int mCurrentIndex = 0;
        private List<Text> mLabels = new List<Text>();
        private List<ImageButton> mButtons = new List<ImageButton>();
        public int mDataCount = 0;

        public List<Text> Labels
        {
            get
            {
                // The list is filled only on the first access that finds labels. Inactive Text
                // children are included, and if there are none the scan repeats on every access.
                if (mLabels.Count == 0)
                {
                    foreach (Text label in gameObject.transform.GetComponentsInChildren<Text>(true))
                    {
                        mLabels.Add(label);
                    }
                }
                return mLabels;
            }
        }

        public List<ImageButton> Buttons
        {
            get
            {
                // Unlike Labels, this scan skips inactive buttons. That matters because OnClick
                // uses one index for both lists.
                if (mButtons.Count == 0)
                {
                    foreach (ImageButton button in gameObject.transform.GetComponentsInChildren<ImageButton>())
                    {
                        mButtons.Add(button);
                    }
                }
                return mButtons;
            }
        }

        public CanvasGroup CG
        {
            get
            {
                if (!mCG)
                {
                    mCG = GetComponent<CanvasGroup>();
                }
                return mCG;
            }
        }

        void Start()
        {
            int i = 0;
            // Each button's index is its position in Buttons, so the third button sends 2 to
            // OnClick.
            foreach (ImageButton button in Buttons)
            {
                button.SetOnSelected(i++, OnClick);
            }
        }

        public void OnClick(object param)
        {
            // The index picks both the button and the label, so the i-th button is taken to own
            // the i-th Text.
            mCurrentIndex = (int)param;
            // The previous button is deselected, its coroutines are stopped and its Text child is
            // put back at zero offset before the new button becomes current.
            ListTabWidget.mCurBtn.OnSelected(false);
            ListTabWidget.mCurBtn.StopAllCoroutines();
            ListTabWidget.mCurBtn.transform.FindChild("Text").GetComponent<RectTransform>().anchoredPosition = Vector2.zero;

            Buttons[mCurrentIndex].OnSelected(true);
            ListTabWidget.mCurBtn = Buttons[mCurrentIndex];
            VRServiceManager.GetMessageService().SendMessage(MessageServiceKeys.OnClickPosterListTab, Labels[mCurrentIndex].text);

            // When the generator's extent width exceeds the preferred width, the surplus becomes
            // the animation target; for example, 3.0 - 2.2 = 0.8.
            if (Labels[mCurrentIndex].cachedTextGenerator.rectExtents.width > Labels[mCurrentIndex].preferredWidth)
            {
                ListTabWidget.mDestLabelXPos = Labels[mCurrentIndex].cachedTextGenerator.rectExtents.width - Labels[mCurrentIndex].preferredWidth;
                StartLabelAnim();
            }
        }

        private void StartLabelAnim()
        {
            ListTabWidget.StartLabelAnim();
        }

        #region SlideView.SlidePanel
        public void SetAlpha(float alpha)
        {
            CG.alpha = alpha;
        }

        public void SetColliderEnable(bool enable)
        {
            if (enable)
            {
                Util.EnableCollider(gameObject);
            }
            else
            {
                Util.DisableCollider(gameObject);
            }
        }

        public void SetPos(Vector3 pos)
        {
            gameObject.GetComponent<RectTransform>().anchoredPosition = pos;
        }

        public void SetVisible(bool show)
        {
            gameObject.SetActive(show);
        }
        #endregion

        public void UpdateContent(List<string> names)
        {
            int num = 0;
            // mDataCount keeps the full count of names, even beyond the number of labels.
            mDataCount = names.Count;
            foreach (Text label in Labels)
            {
                if (names.Count > num)
                {
                    // Names longer than five characters are cut in the caller's own list, so a
                    // seven-character name keeps only its first five.
                    if (names[num].Length > 5)
                    {
                        names[num] = names[num].Substring(0, 5);
                    }
                    label.text = names[num];
                    label.gameObject.SetActive(true);
                    label.transform.parent.gameObject.SetActive(true);
                }
                else
                {
                    // Labels with no name are hidden together with their parent button.
                    label.gameObject.SetActive(false);
                    label.transform.parent.gameObject.SetActive(false);
                }
                num++;
            }

            RectTransform trans = gameObject.GetComponent<RectTransform>();
            // Height is 0.273 per shown row, capped by the label count; for example, 7 names with
            // 5 labels give 5 * 0.273 = 1.365. mLabels has already been filled by the Labels loop
            // above.
            trans.sizeDelta = new Vector2(trans.sizeDelta.x, (names.Count <= mLabels.Count ? names.Count : mLabels.Count) * 0.273f);
            CG.alpha = 1.0f;
            this.SetVisible(true);
            SetColliderEnable(true);

            // StartCoroutine needs the object to be active, and SetVisible(true) has just
            // activated this object itself.
            if (gameObject.activeSelf)
            {
                StartCoroutine(StartInitLabelAnim());
            }
        }

        IEnumerator StartInitLabelAnim()
        {
            // Waiting one frame lets the text generator lay out the new text before its extents
            // are read.
            yield return null;
            // This walks the cached mButtons, so it only considers buttons collected by an earlier
            // Buttons access, and it handles only the first selected one.
            foreach (ImageButton button in mButtons)
            {
                if (button.mIsSelected)
                {
                    Text text = button.GetComponentInChildren<Text>();
                    if (text != null)
                    {
                        if (text.cachedTextGenerator.rectExtents.width > text.preferredWidth)
                        {
                            RectTransform textTransform = text.GetComponent<RectTransform>();
                            // The overflow is scaled by the Text's local x scale; for example, 0.8
                            // * 0.5 = 0.4.
                            textTransform.anchoredPosition = new Vector2((text.cachedTextGenerator.rectExtents.width - text.preferredWidth) * textTransform.localScale.x, textTransform.anchoredPosition.y);
                        }
                    }
                    break;
                }
            }
        }
    }
}
