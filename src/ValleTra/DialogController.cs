/*
 * Keeps a stack of alert dialogs for a page controller. A caller picks a preset DialogType.
 * CreateDialogConfig turns it into a DialogConfig holding text and button actions, and
 * InvokeShowDialog puts it on mStackDialog and builds an AlertDialog for it. The top of the stack
 * counts as the current dialog. Button clicks, both CloseDialog overloads and ClearDialog remove
 * entries and then run the stored onBtnClicked or onClosed actions. mLockStackDialog guards only
 * the stack; building and hiding dialogs and running callbacks all happen after the lock is
 * released. Each show or hide reports to DialogCallback, and OnExit clears every remaining dialog.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ValleTra {
public class DialogController : VideoPageController
{
    /// <summary>
    /// Receiver supplied to the constructor. OnAllDialogClosed fires from CheckRemainingDialog when
    /// the stack is found empty. ShowBackBtnForDialog gets true only while no config is on the
    /// stack.
    /// </summary>
    public interface DialogCallback
    {
        void OnAllDialogClosed();
        void ShowBackBtnForDialog(bool isShow);
    }

    public enum DialogType
    {
        None = 0,
        OnErrorVipMultipleDevices,
        OnErrorVipMultipleDevicesiOS,
        OnErrorVipMultipleUsers,
        VideoOfflineSwitch,
        ExitVR,
        InstallLanlario,
        VideoCellular,
        VideoRetry,
        CommonTips,
        IAPConfirm,
        Consume71Credit,
        Purchase71Credit,
        LitchiUnsupported,
    }

    /// <summary>
    /// Show is set once an AlertDialog has been built for a config. Hide is the starting value, and
    /// InvokeShowDialog uses it to decide whether the top entry needs re-showing.
    /// </summary>
    public enum DialogStatus
    {
        Show,
        Hide,
    }

    /// <summary>
    /// Everything needed to rebuild one dialog: its text, button labels and callbacks, plus the
    /// live AlertDialog while it is on screen. Keeping the text and callbacks lets a config be
    /// hidden and shown again later without the caller supplying them again.
    /// </summary>
    protected class DialogConfig
    {
        public DialogType type;
        public DialogStatus status;
        public bool isRecover;
        public DialogBox.DialogBoxMode mode;
        public string title;
        public string content;
        public string[] btnText;
        public Action[] onBtnClicked;
        public Action onClosed;
        public bool needDisablePage;
        public int clickActiveTime;

        /// <summary>
        /// Set by ShowDialog(DialogConfig) and cleared by HideDialog, so it is non-null only while
        /// a dialog object exists for this config.
        /// </summary>
        public AlertDialog dialog;

        /// <summary>
        /// Always allocates two button slots. A one-button config leaves slot 1's text and action
        /// null, and ShowDialog(DialogConfig) then adds no negative button because the text is
        /// empty. Status starts as Hide.
        /// </summary>
        private DialogConfig(DialogType type, bool isRecover,
            DialogBox.DialogBoxMode mode, string title, string content,
            string btnText0, Action onBtnClicked0, string btnText1, Action onBtnClicked1,
            Action onClosed, bool needDisablePage, int clickActiveTime) {
            this.type = type;
            this.isRecover = isRecover;
            this.mode = mode;
            this.status = DialogStatus.Hide;

            this.title = title;
            this.content = content;

            this.btnText = new string[2];
            this.btnText[0] = btnText0;
            this.btnText[1] = btnText1;

            this.onBtnClicked = new Action[2];
            this.onBtnClicked[0] = onBtnClicked0;
            this.onBtnClicked[1] = onBtnClicked1;

            this.onClosed = onClosed;

            this.needDisablePage = needDisablePage;
            this.clickActiveTime = clickActiveTime;
        }

        /// <summary>
        /// Fills slot 0 only. Slot 1 stays null, so OnBtnClicked(1) can never run an action for
        /// this config.
        /// </summary>
        public static DialogConfig OneButtonConfig(DialogType type, bool isRecover,
            string title, string content, string btnText, Action onBtnClicked, Action onClosed,
            bool needDisablePage, int clickActiveTime) {
            return new DialogConfig(type, isRecover, DialogBox.DialogBoxMode.OneButton,
                title, content, btnText, onBtnClicked, null, null, onClosed,
                needDisablePage, clickActiveTime);
        }

        public static DialogConfig TwoButtonConfig(DialogType type, bool isRecover,
            string title, string content,
            string btnText0, Action onBtnClicked0, string btnText1, Action onBtnClicked1,
            Action onClosed,
            bool needDisablePage, int clickActiveTime) {
            return new DialogConfig(type, isRecover, DialogBox.DialogBoxMode.TwoButton,
                title, content, btnText0, onBtnClicked0, btnText1, onBtnClicked1, onClosed,
                needDisablePage, clickActiveTime);
        }
    }

    DialogCallback mDialogCallback;

    /// <summary>
    /// Top entry is the current dialog. Lower entries are re-shown by the CloseDialog overloads
    /// once the top is removed.
    /// </summary>
    protected Stack<DialogConfig> mStackDialog = new Stack<DialogConfig>();
    /// <summary>
    /// Held only around stack reads and writes. UI calls and callbacks run outside it, so a
    /// callback that opens or closes a dialog sees the stack already updated.
    /// </summary>
    protected System.Object mLockStackDialog = new System.Object();

    /// <summary>
    /// The callback is stored before the assert, and later code calls it without a null check.
    /// </summary>
    public DialogController(bool isEnabled, DialogCallback dialogCallback) : base(isEnabled)
    {
        mDialogCallback = dialogCallback;
        Assert(dialogCallback != null);
    }

    // ---------------------------------- 基础类型的Dialog定义方式 ----------------------------------
    protected DialogConfig CreateDialogConfig(DialogType type,
        string content, Action onBtnClicked0, Action onBtnClicked1, Action onClosed) {
        // Maps each type to fixed text, button labels and flags. DialogType.None and unlisted
        // types fall to default and return null, which makes InvokeShowDialog do nothing.
        DialogConfig config = null;
        switch (type) {
            case DialogType.OnErrorVipMultipleDevices:
                config = DialogConfig.TwoButtonConfig(type, true, string.Empty,
                    "您的账号正在被多设备同时使用，请关闭其他设备播放或立即修改密码",
                    "修改密码", onBtnClicked0, "重试", onBtnClicked1, onClosed, true, -1);
                break;
            case DialogType.OnErrorVipMultipleDevicesiOS:
                config = DialogConfig.TwoButtonConfig(type, true, string.Empty,
                    "您的账号正在被多设备同时使用，请关闭其他设备播放 或前往星河影视网页/APP修改密码",
                    "知道了", onBtnClicked0, "重试", onBtnClicked1, onClosed, true, -1);
                break;
            case DialogType.OnErrorVipMultipleUsers:
                // The platform decides the layout: two buttons on the checked phone platforms,
                // otherwise a single acknowledge button with different text.
                if (PlatformManager.CheckIfCBAndroidCellPhone() || PlatformManager.CheckIfCardboardiOS()) {
                    config = DialogConfig.TwoButtonConfig(type, true, string.Empty,
                "检测到您的账号正在被多人共享，会员服务已暂停，请立即修改密码后可正常使用。",
                "修改密码", onBtnClicked0, "取消", onClosed, onClosed, true, -1);
                }
                else {
                    config = DialogConfig.OneButtonConfig(type, true, string.Empty,
                       "请前往星河影视网页/APP修改密码",
                       "我知道了", onClosed, onClosed, true, -1);
                }
                break;
            case DialogType.VideoOfflineSwitch:
                config = DialogConfig.TwoButtonConfig(type, true, string.Empty,
                    "后续未下载完成，是否继续播放？",
                    "继续播放", onBtnClicked0, "退出", onBtnClicked1, onClosed, true, -1);
                break;
            case DialogType.ExitVR:
                config = DialogConfig.TwoButtonConfig(type, true, string.Empty,
                    "5秒将退出VR模式，请将手机拿出", "暂不退出", onBtnClicked0, "立即退出",
                    onBtnClicked1, onClosed, true, 1);
                break;
            case DialogType.InstallLanlario:
                config = DialogConfig.TwoButtonConfig(type, true, string.Empty,
                    "退出VR模式后将自动安装奇秀", "我知道了", onBtnClicked0,
                    "现在退出", onBtnClicked1, onClosed, false, -1);
                break;
            case DialogType.VideoCellular:
                config = DialogConfig.TwoButtonConfig(type, true, string.Empty,
                    "当前正使用手机流量播放，是否继续观看？",
                    "继续播放", onBtnClicked0, PlatformManager.CheckIfCardboardAndroidPlugin() ? "退出播放" : "取消", onBtnClicked1, onClosed, true, -1);
                break;
            case DialogType.VideoRetry:
                config = DialogConfig.TwoButtonConfig(type, true, string.Empty,
                    "播放失败，请重试",
                    "重试播放", onBtnClicked0, "取消", onBtnClicked1, onClosed, true, -1);
                break;
            case DialogType.CommonTips:
                config = DialogConfig.OneButtonConfig(type, true, string.Empty,
                    string.Empty,
                    "知道了", onBtnClicked0, onClosed, true, 1);
                break;
            case DialogType.IAPConfirm:
                config = DialogConfig.TwoButtonConfig(type, true, string.Empty,
                    "登录星河影视购买，可跨平台享受会员权益，直接购买，会为当前设备开通会员",
                    "登录购买", onBtnClicked0, "游客购买", onBtnClicked1, onClosed, true, -1);
                break;
            case DialogType.Consume71Credit:
                config = DialogConfig.TwoButtonConfig(type, true, string.Empty,
                    string.Empty,
                    "取消", onBtnClicked0, "确认支付", onBtnClicked1, onClosed, true, -1);
                break;
            case DialogType.Purchase71Credit:
                config = DialogConfig.TwoButtonConfig(type, true, string.Empty,
                    "奇点账户余额不足，请先充值",
                    "取消", onBtnClicked0, "充值", onBtnClicked1, onClosed, true, -1);
                break;
            case DialogType.LitchiUnsupported:
                config = DialogConfig.TwoButtonConfig(type, true, string.Empty,
                    "当前视频文件较大，播放可能出现卡顿/发热等情况",
                    "取消", onBtnClicked0, "继续播放", onBtnClicked1, onClosed, true, -1);
                break;
            default:
                break;
        }

        // A non-null content replaces the preset text, and an empty string counts as a replacement
        // too. CommonTips and Consume71Credit have empty presets, so callers are expected to pass
        // content for them.
        if(config != null && content != null) {
            config.content = content;
        }
        return config;
    }

        public override void OnAwake(MonoBehaviour monoBehaviour)
        {
            Log("OnAwake");
        }

        public override void OnUpdate(MonoBehaviour monoBehaviour)
        {
        }

        public override void OnApplicationQuit(MonoBehaviour monoBehaviour)
        {
        }

        protected override string LogTag() {
            return "DialogController";
        }

        public override void OnEnter()
        {
            Log("OnEnter");
            base.OnEnter();
        }

        public override void OnExit()
        {
            Log("OnExit");
            base.OnExit();

            // Runs after base.OnExit and closes every stacked dialog. Each onClosed action
            // therefore fires when the page is left.
            ClearDialog();
        }

        public override void OnFreeze()
        {
            Log("OnFreeze");
            base.OnFreeze();
        }

        public override void OnUnfreeze()
        {
            Log("OnUnfreeze");
            base.OnUnfreeze();
        }

        /// <summary>
        /// One-button overloads pass null for the second action. A two-button type shown through
        /// them then has a second button that only removes the dialog.
        /// </summary>
        public void ShowDialog(DialogType type,
            Action onBtnClicked, Action onClosed) {
            InvokeShowDialog(type, null, onBtnClicked, null, onClosed);
        }

        public void ShowDialog(DialogType type,
            string content, Action onBtnClicked, Action onClosed) {
            InvokeShowDialog(type, content, onBtnClicked, null, onClosed);
        }

        public void ShowDialog(DialogType type,
            Action onBtnClicked0, Action onBtnClicked1, Action onClosed) {
            InvokeShowDialog(type, null, onBtnClicked0, onBtnClicked1, onClosed);
        }

        public void ShowDialog(DialogType type,
            string content, Action onBtnClicked0, Action onBtnClicked1, Action onClosed) {
            InvokeShowDialog(type, content, onBtnClicked0, onBtnClicked1, onClosed);
        }

        /// <summary>
        /// Never grows a non-empty stack. An empty stack gets the new config pushed. A different
        /// type at the top is popped and replaced without running its onClosed. The same type keeps
        /// the existing entry.
        /// </summary>
        protected void InvokeShowDialog(DialogType type, string content,
            Action onBtnClicked0, Action onBtnClicked1, Action onClosed) {
            Log("InvokeShowDialog : " + type);

            DialogConfig config = CreateDialogConfig(type, content, onBtnClicked0, onBtnClicked1, onClosed);
            if(config == null) {
                return;
            }

            DialogConfig topConfig = null;
            lock(mLockStackDialog) {
                if(this.mStackDialog.Count > 0) {
                    topConfig = this.mStackDialog.Peek();
                    Log("ShowDialog : " + topConfig.type + ", " + topConfig.status);
                }
                if(topConfig == null) {
                    this.mStackDialog.Push(config);
                }
                else if(topConfig.type != config.type) {
                    this.mStackDialog.Pop();
                    this.mStackDialog.Push(config);
                }
            }

            if(topConfig == null) {
                ShowDialog(config);
            }
            else if(topConfig.type != config.type) {
                HideDialog(topConfig);
                ShowDialog(config);
            }
            else if(topConfig.status == DialogStatus.Hide) {
                ShowDialog(topConfig);
            }
            else {
                Log("@hh InvokeShowDialog : topConfig.type == config.type");
                ShowDialog(topConfig);
            }
        }

        /// <summary>
        /// Stores the text on the current config even when it is hidden. A later ShowDialog of that
        /// config then uses the new text, while a dialog on screen is updated at once.
        /// </summary>
        public void UpdateDialog(string content) {
            DialogConfig config = CurrentDialogConfig();
            if(config != null) {
                if(config.status == DialogStatus.Show) {
                    if(config.dialog != null) {
                        config.dialog.SetMessage(content);
                    }
                }
                config.content = content;
            }
        }

        /// <summary>
        /// Pops the top, hides it and runs its onClosed, then re-shows the next entry down if there
        /// is one. This overload does not call CheckRemainingDialog, so OnAllDialogClosed is not
        /// raised here.
        /// </summary>
        public void CloseDialog() {
            Log("CloseDialog");

            DialogConfig closedConfig = null;
            DialogConfig lastConfig = null;
            lock(mLockStackDialog) {
                if(this.mStackDialog.Count > 0) {
                    closedConfig = this.mStackDialog.Pop();
                }
                if(this.mStackDialog.Count > 0) {
                    lastConfig = this.mStackDialog.Peek();
                }
            }

            if(closedConfig != null) {
                Log("CloseDialog : " + closedConfig.type + ", " + closedConfig.status);
                HideDialog(closedConfig);
                if(closedConfig.onClosed != null) {
                    closedConfig.onClosed();
                }
            }

            if(lastConfig != null) {
                Log("CloseDialog : " + lastConfig.type + ", " + lastConfig.status);
                lastConfig.status = DialogStatus.Show;
                ShowDialog(lastConfig);
            }
        }

        /// <summary>
        /// Removes every entry of the given type wherever it sits in the stack, keeping the others
        /// in their original order. It then runs the removed entries' onClosed actions and re-shows
        /// whatever is now on top.
        /// </summary>
        public void CloseDialog(DialogType type) {
            Log("CloseDialog : " + type);

            List<DialogConfig> listClosedConfig = new List<DialogConfig>();
            DialogConfig lastConfig = null;
            lock(mLockStackDialog) {
                Stack<DialogConfig> stackTmp = new Stack<DialogConfig>();
                while(this.mStackDialog.Count > 0) {
                    DialogConfig config = this.mStackDialog.Pop();
                    if(config.type == type) {
                        listClosedConfig.Add(config);
                    }
                    else {
                        stackTmp.Push(config);
                    }
                }
                // Popping into stackTmp reversed the order, and popping back restores it. For
                // example, top-to-bottom [A, B, C] with B removed becomes [A, C] again.
                while(stackTmp.Count > 0) {
                    this.mStackDialog.Push(stackTmp.Pop());
                }
                if(this.mStackDialog.Count > 0) {
                    lastConfig = this.mStackDialog.Peek();
                }
            }

            foreach(var closedConfig in listClosedConfig) {
                HideDialog(closedConfig);
                if(closedConfig != null && closedConfig.onClosed != null) {
                    closedConfig.onClosed();
                }
            }

            if(lastConfig != null) {
                lastConfig.status = DialogStatus.Show;
                ShowDialog(lastConfig);
            }

            CheckRemainingDialog();
        }

        /// <summary>
        /// Empties the stack under the lock, then hides each config and runs its onClosed outside
        /// it.
        /// </summary>
        public void ClearDialog() {
            Log("ClearDialog");

            Stack<DialogConfig> stack = new Stack<DialogConfig>();
            lock (mLockStackDialog) {
                // Pushing into a second stack reverses the order, so the loop below handles the
                // bottom (oldest) entry first and the former top last.
                while (this.mStackDialog.Count > 0) {
                    stack.Push(this.mStackDialog.Pop());
                }
            }
            
            while (stack.Count > 0) {
                DialogConfig config = stack.Pop();
                Log("ClearDialog : " + config.type);
                HideDialog(config);
                if (config.onClosed != null) {
                    config.onClosed();
                }
            }

            CheckRemainingDialog();
        }

        public DialogType CurrentDialog() {
            DialogConfig config = CurrentDialogConfig();
            if(config != null) {
                return config.type;
            }
            return DialogType.None;
        }

        /// <summary>
        /// True whenever the stack is non-empty, whatever the top entry's status.
        /// </summary>
        public bool IsShowingDialog() {
            return CurrentDialogConfig() != null;
        }

        /// <summary>
        /// Hides any existing dialog for this config first, so one config never owns two
        /// AlertDialogs. It then builds a fresh one from the stored text. The AlertDialog
        /// constructor gets the current page's string form.
        /// </summary>
        protected void ShowDialog(DialogConfig config) {
            if(config != null) {
                Log("ShowDialog internal : " + config.type + ", " + config.status);
                HideDialog(config);
                {
                    AlertDialog dialog = new AlertDialog(ValleTra.ThreeD.PageCtrlManager.GetInstance().CurrentPage.ToString(), ValleTra.DialogType.Alert);
                    dialog.SetMessage(config.content);
                    // Button 0 becomes the positive button and button 1 the negative one. Both
                    // route to OnBtnClicked, which acts on the stack top rather than on this
                    // particular config.
                    if(!StringUtil.IsEmpty(config.btnText[0])) {
                        dialog.AddPositiveButton(config.btnText[0], OnBtnClicked0);
                    }
                    if(!StringUtil.IsEmpty(config.btnText[1])) {
                        dialog.AddNegativeButton(config.btnText[1], OnBtnClicked1);
                    }
                    dialog.Create();

                    config.status = DialogStatus.Show;
                    config.dialog = dialog;
                }
            }
            
            // Runs before the dialog is displayed. A config on the stack already hides the back
            // button.
            CheckBackBtn();

            if(config != null && config.dialog != null) {
                config.dialog.Create().Show();
            }
        }

        /// <summary>
        /// Safe to call on a config with no dialog or on null. It still refreshes the back button,
        /// so callers rely on it for that side effect.
        /// </summary>
        protected void HideDialog(DialogConfig config) {
            if(config != null) {
                Log("HideDialog internal : " + config.type + ", " + config.status);
                if(config.dialog != null) {
                    config.dialog.Hide();
                    config.dialog = null;
                }
            }
            
            CheckBackBtn();
        }

        /// <summary>
        /// Returns the top without removing it, or null when the stack is empty.
        /// </summary>
        protected DialogConfig CurrentDialogConfig() {
            lock(mLockStackDialog) {
                if(this.mStackDialog.Count > 0) {
                    return this.mStackDialog.Peek();
                }
            }
            return null;
        }

        protected void OnBtnClicked0() {
            OnBtnClicked(0);
        }

        protected void OnBtnClicked1() {
            OnBtnClicked(1);
        }

        /// <summary>
        /// Pops whatever is on top, hides it and runs the clicked slot's action. For example, a
        /// click on button 1 runs onBtnClicked[1], and a null action just closes the dialog. Unlike
        /// CloseDialog, the next entry down is not re-shown here.
        /// </summary>
        protected void OnBtnClicked(int idx) {
            DialogConfig config = null;
            lock(mLockStackDialog) {
                if(this.mStackDialog.Count > 0) {
                    config = this.mStackDialog.Pop();
                }
            }

            HideDialog(config);
            if(config != null && config.onBtnClicked[idx] != null) {
                config.onBtnClicked[idx]();
            }

            CheckRemainingDialog();
        }

        /// <summary>
        /// Reads the count under the lock but calls back outside it. OnAllDialogClosed fires on
        /// every call that finds the stack empty, even when it was already empty.
        /// </summary>
        protected void CheckRemainingDialog() {
            bool hasRemaining = false;
            lock(mLockStackDialog) {
                hasRemaining = mStackDialog.Count > 0;
            }
            if(!hasRemaining) {
                mDialogCallback.OnAllDialogClosed();
            }
            CheckBackBtn();
        }

        /// <summary>
        /// Passes true only when the stack is empty, so the back button and dialogs are not offered
        /// together.
        /// </summary>
        protected void CheckBackBtn() {
            mDialogCallback.ShowBackBtnForDialog(!IsShowingDialog());
        }
    }
}
