/*
 * Runs one round of speech recognition and hands the recognized text to its owner. OnCreate adds
 * the view and gets the ASR service, and OnShow starts listening. Each ASR result goes to
 * RegisterEventAction together with SetkvValue, which sorts it by result type: errors and the
 * end-of-listening state stop the round, wave results animate trailing dots, and text results
 * update a label that wraps after 10 characters and is capped at 20. EndVoiceListen quits
 * recognition, settles the text and fires VoiceInputListener. The mIsVoiceListening and
 * _HasVoiceListener flags keep QuitVoice and the OnResult subscription from being repeated.
 */
using System;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace ValleTra.ThreeD
{
    public class VoiceInputPanel : VoiceBarragePanelBase
    {
        #region 语音词语的输入回调

        /// <summary>
        /// Fired by EndVoiceListen with the final text, which can be empty. VoiceBarrageWidget
        /// subscribes to it with +=.
        /// </summary>
        public Action<string> VoiceInputListener;

        #endregion

        #region private填充模块

        //语音输入界面
        private VoiceInputPanelView _PanelView;

        #endregion

        #region private变量
        /// <summary>
        /// Holds the latest recognized text. StartVoiceListen clears it, SetkvValue cuts it to 20
        /// characters, and the dot animation and EndVoiceListen read it.
        /// </summary>
        private string mVoiceInputString = string.Empty;

        //语音SDK
        private ASRService mASRService;

        //是否在识别中
        private bool mIsVoiceListening;

        //是否已注册语音结果回调
        private bool _HasVoiceListener;

        //语音动画协程
        private Coroutine mListeningTextAnimation;
        //单行输入时的高height
        private const float mSingleLineHeight = 0.33f;
        //双行输入时的高height
        private const float mDoubleLineHeight = 0.495f;
        //单行输入时的Y坐标
        private const float mSingleLineY = -0.1599915f;
        //双行输入时的Y坐标
        private const float mDoubleLineY = -0.161f;
        //取消按钮坐标,x,z固定
        //单行输入时的y坐标
        private const float mSingleLineDelPositionY = 0.024532903f;
        //双行输入时的y坐标
        private const float mDoubleLineDelPositionY = 0.18999998f;
        //箭头坐标,x,z固定
        //单行输入时箭头的纵坐标位置
        private const float mSingleLineArrowPositionY = -0.010662094f;
        //双行输入时箭头的纵坐标位置
        private const float mDoubleLineArrowPositionY = -0.010278285f;
        #endregion

        /// <summary>
        /// The subscription is guarded by _HasVoiceListener because both this method and
        /// StartVoiceListen subscribe, and OnHide unsubscribes. Without the flag, OnVoiceResult
        /// could run twice for one result.
        /// </summary>
        protected override void OnCreate(object param)
        {
            if (_PanelView == null)
            {
                _PanelView = _PanelGo.AddComponent<VoiceInputPanelView>();
            }
            // The delete button closes the whole voice barrage widget, not just this panel.
            _PanelView.DeleteBtn.SetOnSelected(null, obj =>
            {
                //关闭语音面板
                CloseVoiceInput();
            }
            );
            if (mASRService == null)
            {
                DordatorLog.LogKeyInfo("---VRServiceManager.GetASRService start---"+Time.realtimeSinceStartup);
                mASRService = VRServiceManager.GetASRService();
                DordatorLog.LogKeyInfo("---VRServiceManager.GetASRService end---" + Time.realtimeSinceStartup);
            }

            if (!_HasVoiceListener)
            {
                mASRService.OnResult += OnVoiceResult;
                _HasVoiceListener = true;
            }
        }
        /// <summary>
        /// Starts a new round each time the panel is shown and resets the input box to its
        /// single-line layout.
        /// </summary>
        protected override void OnShow(object param)
        {
            DordatorLog.LogKeyInfo("---VoiceInputPanel.OnShow---");
            VRServiceManager.GetStatisticService().OnRseatClick("vr_videoplay", "vr_barrage", "vr_listening", "cinema", string.Empty, string.Empty);
            StartVoiceListen();
            UpdateInputFiled(false);
        }

        /// <summary>
        /// Quits recognition only if a round is open, then unsubscribes so a hidden panel receives
        /// no results. The next StartVoiceListen subscribes again.
        /// </summary>
        protected override void OnHide()
        {
            if (mIsVoiceListening)
            {
                mASRService.QuitVoice();
                mIsVoiceListening = false;
            }
            if (mASRService != null && _HasVoiceListener)
            {
                mASRService.OnResult -= OnVoiceResult;
                _HasVoiceListener = false;
            }
        }

        /// <summary>
        /// Also drops the service reference, so the next StartVoiceListen fetches it again and sets
        /// its timeout.
        /// </summary>
        protected override void OnDestroy()
        {
            if (mIsVoiceListening)
            {
                if (mASRService != null)
                {
                    mASRService.QuitVoice();
                }
                mIsVoiceListening = false;
            }
            if (mASRService != null && _HasVoiceListener)
            {
                mASRService.OnResult -= OnVoiceResult;
            }
            mASRService = null;
            _HasVoiceListener = false;
        }

        /// <summary>
        /// Hides the VoiceBarrage widget, sends the video play widget a CloseVoiceBarrage message,
        /// then records the close click.
        /// </summary>
        private void CloseVoiceInput()
        {
            WidgetCtrlManager.GetInstance().HideWidget(WidgetType.VoiceBarrage);
            //回到视频界面时，增加发弹幕按钮
            WidgetCtrlManager.GetInstance().SendMessageToWidget(WidgetType.VideoPlay, new WidgetMessageData(
                    WidgetType.VoiceBarrage,
                    WidgetMessageKey.CloseVoiceBarrage, null));
            VRServiceManager.GetStatisticService().OnRseatClick("vr_videoplay", "vr_barrage", "vr_close", "cinema", string.Empty, string.Empty);
        }

        /// <summary>
        /// 语音结果回调
        /// </summary>
        /// <param name="result"></param>
        private void OnVoiceResult(ASRService.ASRResult result)
        {
            DordatorLog.LogKeyInfo("VoiceInputPanel.OnVoiceResult:result = " + UnityEngine.JsonUtility.ToJson(result));
            // The result is not handled here. It is passed along with SetkvValue to the GameObject
            // service's RegisterEventAction, and SetkvValue receives it as an object and casts it
            // back.
            VRServiceManager.GetGameObjectService().RegisterEventAction(0, SetkvValue, result);
        }

        private void SetkvValue(object param)
        {
            var result = (ASRService.ASRResult) param;
            
            //语音报错时，退出
            if (result.ResultType == ASRService.ASRResultType.ResultError)
            {
                // EndVoiceListen still fires VoiceInputListener, with whatever text has arrived so
                // far, which may be empty.
                EndVoiceListen();
                return;
            }
            
            // Only the two exact state strings below change anything; any other state result is
            // dropped.
            if(result.ResultType == ASRService.ASRResultType.ResultState)
            {
                //开始识别
                if (result.ResultString == "开始监听")
                {
                    mIsVoiceListening = true;
                }
                else if (result.ResultString == "监听结束")
                {
                    //停止识别
                    mIsVoiceListening = false;
                    EndVoiceListen();
                }
                return;
            }

            // Wave results only start the dot animation, and a repeat while the animation runs is
            // ignored by the guard in StartListeningTextAnimation.
            if (result.ResultType == ASRService.ASRResultType.ResultListenWave)
            {
                StartListeningTextAnimation();
                return;
            }

            //当收到以下结果时，停止“倾听中”的文本动画
            StopListeningTextAnimation();
            //倾听中后的动画界面
            if (result.ResultString.IsValid())
            {
                // The pre-listen animation is swapped for the platform's voice animation only
                // while its Animator is still enabled, which is the case for the first text result
                // of a round.
                if (_PanelView.BeforeVoiceAnim.GetComponent<Animator>().enabled)
                {
                    _PanelView.BeforeVoiceAnim.GetComponent<Animator>().enabled = false;
                    _PanelView.BeforeVoiceAnim.SetActive(false);
                    if (PlatformManager.CheckIfYK())
                    {
                        _PanelView.VoiceAnimationYK.GetComponent<Animator>().enabled = true;
                        _PanelView.VoiceAnimationYK.SetActive(true);
                    }
                    else
                    {
                        _PanelView.VoiceAnimationCBCK.GetComponent<Animator>().enabled = true;
                        _PanelView.VoiceAnimationCBCK.SetActive(true);
                    }
                }
                // The dot animation was stopped above because it writes back text it captured
                // earlier, and that would overwrite this new label.
                mVoiceInputString = result.ResultString;
                // Exactly 20 characters also ends the round. A 25-character result keeps its first
                // 20, which EndVoiceListen then displays and sends.
                if (mVoiceInputString.Length >= 20)
                {
                    mVoiceInputString = mVoiceInputString.Substring(0, 20);
                    EndVoiceListen();
                    return;
                }
                // Shorter text is shown, and the round stays open unless this is a normal result.
                SetVoiceText(mVoiceInputString);
            }

            //对话终止（手机端接收到退出消息时认为终止）
            if (result.ResultType == ASRService.ASRResultType.ResultNormal)
            {
                // A normal result ends the round.
                EndVoiceListen();
            }
        }

        /// <summary>
        /// 设置输入的文本
        /// </summary>
        private void SetVoiceText(string text)
        {
            // Empty text leaves the label as it was, for instance the listening placeholder when a
            // round ends with no speech.
            if (!text.IsValid())
            {
                return;
            }
            string realShowText = text;
            // 服务端有字数限制，此处针对大于20个字符的输入，截取前20个字符
            if (realShowText.Length > 20)
            {
                realShowText = realShowText.Substring(0, 20);
            }
            // For example, 15 characters become the first 10, a newline and the last 5, and the
            // two-line layout is used; 10 or fewer stay on one line.
            bool isMoreThanTenChars = false;
            // 如果超过 10 个字符，需要添加一个换行
            if (realShowText.Length > 10)
            {
                realShowText = realShowText.Substring(0, 10) + "\n" + realShowText.Substring(10);
                isMoreThanTenChars = true;
            }
            _PanelView.VoiceText.text = realShowText;
            UpdateInputFiled(isMoreThanTenChars);
        }

        /// <summary>
        /// Switches the text box between two fixed layouts. Height and y come from the single-line
        /// or double-line constants, while width, x and z are kept. The arrow and the delete button
        /// move only in y.
        /// </summary>
        private void UpdateInputFiled(bool isDoubleLine)
        {
            //输入框
            RectTransform textViewRT = _PanelView.TextView.GetComponent<RectTransform>();
            //箭头
            RectTransform arrowRT = _PanelView.ArrowView.GetComponent<RectTransform>();
            //删除按钮
            RectTransform deleteRT = _PanelView.DeleteBtn.GetComponent<RectTransform>();
            //输入框高度、各view的坐标
            float textViewHeight = 0f;
            float delY = 0f;
            float arrY = 0f;
            float textViewX = textViewRT.localPosition.x;
            float textViewY = 0f;
            float textViewZ = textViewRT.localPosition.z;
            if (isDoubleLine == true)
            {
                //输入框高度增加，显示2行
                textViewHeight = mDoubleLineHeight;
                textViewX = textViewRT.localPosition.x;
                textViewY = mDoubleLineY;
                textViewZ = textViewRT.localPosition.z;
                //删除按钮、指示箭头也相应下移
                delY = mDoubleLineDelPositionY;
                arrY = mDoubleLineArrowPositionY;
            }
            else
            {
                textViewHeight = mSingleLineHeight;
                textViewY = mSingleLineY;
                //删除按钮、指示箭头也相应下移
                delY = mSingleLineDelPositionY;
                arrY = mSingleLineArrowPositionY;
            }
            //输入面板高度调整
            textViewRT.sizeDelta = new Vector2(textViewRT.rect.width, textViewHeight);
            //输入面板坐标调整
            textViewRT.localPosition = new Vector3(textViewX, textViewY, textViewZ);
            //箭头坐标调整
            arrowRT.localPosition = new Vector3(arrowRT.localPosition.x, arrY, arrowRT.localPosition.z);
            // 删除按钮坐标
            deleteRT.localPosition = new Vector3(deleteRT.localPosition.x, delY, deleteRT.localPosition.z);
        }

        //协程
        private void StartListeningTextAnimation()
        {
            // The coroutine runs on the view component and is started only if none is running, so
            // repeated wave results keep a single animation.
            if (mListeningTextAnimation == null)
            {
                mListeningTextAnimation = _PanelView.StartCoroutine(StartListeningAnimation());
            }
        }

        private void StopListeningTextAnimation()
        {
            if (mListeningTextAnimation != null)
            {
                _PanelView.StopCoroutine(mListeningTextAnimation);
                mListeningTextAnimation = null;
            }
        }

        /// <summary>
        /// 识别动画
        /// </summary>
        /// <returns></returns>
        IEnumerator StartListeningAnimation()
        {
            // Loops until stopped from outside. While no text has arrived it checks again every
            // 0.5 seconds. Otherwise it appends one, two and three dots at 0.5-second steps and
            // then restores the captured text, two seconds per cycle.
            while (true)
            {
                if (!mVoiceInputString.IsValid())
                {
                    yield return new WaitForSeconds(0.5f);
                    continue;
                }

                yield return new WaitForSeconds(0.5f);
                string text = _PanelView.VoiceText.text;
                _PanelView.VoiceText.text = text + ".";
                yield return new WaitForSeconds(0.5f);
                _PanelView.VoiceText.text = text + "..";
                yield return new WaitForSeconds(0.5f);
                _PanelView.VoiceText.text = text + "...";
                yield return new WaitForSeconds(0.5f);
                _PanelView.VoiceText.text = text;
            }
        }


        /// <summary>
        /// 开始识别
        /// </summary>
        private void StartVoiceListen()
        {
            DordatorLog.LogKeyInfo("---VoiceInputPanel:StartVoiceListen---mASRService：" + mASRService);
            // The service is fetched here only when OnCreate did not get it or OnDestroy cleared
            // it, and the timeout is set only on this path.
            if (mASRService == null)
            {
                mASRService = VRServiceManager.GetASRService();
                mASRService.SetOverTime(5000);
            }

            if (!_HasVoiceListener)
            {
                mASRService.OnResult += OnVoiceResult;
                _HasVoiceListener = true;
            }

            AudioManager.Instance().PlayVoiceSearch();
            DordatorLog.LogDebugInfo("VoiceInputPanel.StartVoiceListen:mIsVoiceListening = ", mIsVoiceListening);

            // Clears the previous round's text and shows the listening placeholder.
            // mIsVoiceListening is set only later, when the start state result arrives.
            mVoiceInputString = string.Empty;
            _PanelView.VoiceText.text = "倾听中";
            // ListenVoice is not called again for a round still marked open. When it is called,
            // both the pre-listen animation and the platform's voice animation are shown.
            if (!mIsVoiceListening)
            {
                DordatorLog.LogDebugInfo("VoiceInputPanel.ListenVoice()");
                mASRService.ListenVoice();
                _PanelView.BeforeVoiceAnim.GetComponent<Animator>().enabled = true;
                _PanelView.BeforeVoiceAnim.SetActive(true);
                if (PlatformManager.CheckIfYK())
                {
                    _PanelView.VoiceAnimationYK.SetActive(true);
                    _PanelView.VoiceAnimationYK.GetComponent<Animator>().enabled = true;
                }
                else
                {
                    _PanelView.VoiceAnimationCBCK.SetActive(true);
                    _PanelView.VoiceAnimationCBCK.GetComponent<Animator>().enabled = true;
                }
            }
        }

        /// <summary>
        /// 结束识别
        /// </summary>
        private void EndVoiceListen()
        {
            DordatorLog.LogDebugInfo("---VoiceInputPanel.EndVoiceListen()---");
            // QuitVoice runs only for an open round, because the end state result has already
            // cleared the flag before calling here.
            if (mIsVoiceListening)
            {
                mASRService.QuitVoice();
                mIsVoiceListening = false;
            }
            StopListeningTextAnimation();
            // SetVoiceText gives the final text its one-line or two-line layout, and empty text
            // leaves the label unchanged.
            SetVoiceText(mVoiceInputString);
            if (PlatformManager.CheckIfYK())
            {
                _PanelView.VoiceAnimationYK.GetComponent<Animator>().enabled = false;
                _PanelView.VoiceAnimationYK.SetActive(false);
            }
            else
            {
                _PanelView.VoiceAnimationCBCK.GetComponent<Animator>().enabled = false;
                _PanelView.VoiceAnimationCBCK.SetActive(false);
            }

            // The listener is invoked even when the text is empty.
            if (VoiceInputListener != null)
            {
                VoiceInputListener(mVoiceInputString);
            }
        }

    }
}
