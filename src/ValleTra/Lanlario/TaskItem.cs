/*
 * Shows one task row (description, credit count and a claim button) and forwards a select on the
 * button to the callback given in Init. Awake finds the three child widgets by name and wires the
 * button's select, over and out events. Init supplies the sprite table and the callback, and it
 * must run before UpdateUI draws anything. UpdateUIData stores a task and redraws, and OnEnable
 * redraws the stored task. A task that is not completed shows TaskCanntGet, one with rewardStatus
 * 1 is claimable, and any other status shows TaskGoted.
 */
using System;
using ValleTra;
using ValleTra.Lanlario;
using UnityEngine;
using UnityEngine.UI;
using VRStandardAssets.Menu;

namespace ValleTra.Lanlario
{
    public class TaskItem : MonoBehaviour
    {
        private Text mTaskDesc;
        private Text mTaskCredits;
        private Image mBtn;
        private GiftBagSpriteTable mSpriteConfig;
        private qv_lanlario_task_info mTaskInfo;
        private Action<qv_lanlario_task_info> mItemSelectCall;
        private bool mIsInit;

        void Awake()
        {
            mTaskDesc = transform.FindChild("beautyliveText").GetComponent<Text>();
            mBtn = transform.FindChild("beautyliveChangeBtn").GetComponent<Image>();
            mTaskCredits = transform.FindChild("beautylivecostText").GetComponent<Text>();

            var btn = mBtn.GetComponent<MenuButton>();
            // null is passed as the event parameter, so the handlers ignore param and read
            // mTaskInfo instead.
            btn.SetOnSelected(null, OnItemSelect);
            btn.SetOnOver(null, OnItemOver);
            btn.SetOnOut(null, OnItemOut);
        }

        public void Init(GiftBagSpriteTable spriteConfig, Action<qv_lanlario_task_info> taskSelectCall)
        {
            mSpriteConfig = spriteConfig;
            mItemSelectCall = taskSelectCall;
            mIsInit = true;
        }

        private void OnItemOver(object param)
        {
            // Hover highlighting applies only to a claimable reward. Other states keep the sprite
            // set in UpdateUI.
            if (mTaskInfo.rewardStatus == 1)
            {
                mBtn.sprite = mSpriteConfig.TaskFocus;
            }
        }

        private void OnItemOut(object param)
        {
            if (mTaskInfo.rewardStatus == 1)
            {
                mBtn.sprite = mSpriteConfig.TaskNormal;
            }
        }

        private void OnItemSelect(object param)
        {
            if (null != mItemSelectCall)
            {
                // Hands back the whole stored task, not just its id.
                mItemSelectCall(mTaskInfo);
            }
        }

        public void UpdateUIData(qv_lanlario_task_info taskInfo)
        {
            mTaskInfo = taskInfo;
            UpdateUI();
        }

        void OnEnable()
        {
            UpdateUI();
        }

        void UpdateUI()
        {
            // Before Init there is no sprite table, so drawing is skipped. OnEnable can fire
            // before Init.
            if (!mIsInit)
            {
                return;
            }
            // An empty or "0" taskId marks a blank slot, so the row hides itself.
            if (string.IsNullOrEmpty(mTaskInfo.taskId) || mTaskInfo.taskId == "0")
            {
                gameObject.SetActive(false);
                return;
            }
            // Activating an inactive row fires OnEnable, which runs UpdateUI once more with the
            // same data before this call continues.
            gameObject.SetActive(true);

            mTaskDesc.text = mTaskInfo.desc;
            mTaskCredits.text = mTaskInfo.credits.ToString();

            if (mTaskInfo.isCompleted == 0)
            {
                // The collider is on only in the claimable state, so locked and already-claimed
                // buttons take no gaze.
                mBtn.GetComponent<BoxCollider>().enabled = false;
                mBtn.sprite = mSpriteConfig.TaskCanntGet;
            }
            else
            {
                if (mTaskInfo.rewardStatus == 1)
                {
                    mBtn.GetComponent<BoxCollider>().enabled = true;
                    mBtn.sprite = mSpriteConfig.TaskNormal;
                }
                else
                {
                    mBtn.GetComponent<BoxCollider>().enabled = false;
                    mBtn.sprite = mSpriteConfig.TaskGoted;
                }
            }
        }

        public void ClearItem()
        {
            if (mSpriteConfig == null)
            {
                return;
            }
        }

        /// <summary>
        /// Clearing mIsInit makes any later UpdateUI call return early.
        /// </summary>
        void OnDestroy()
        {
            mTaskDesc = null;
            mTaskCredits = null;
            mBtn = null;
            mSpriteConfig = null;
            mItemSelectCall = null;
            mIsInit = false;
        }
    }
}
