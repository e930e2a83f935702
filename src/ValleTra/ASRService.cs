using System;
using System.Threading;

namespace ValleTra
{
    /// <summary>
    /// Speech recognition. The phone's recognizer is started on the first listen; while listening,
    /// its final text arrives as the native message MessageKeyResult. Results are raised on the
    /// thread they come from.
    /// </summary>
    public class ASRService
    {
        public enum ASRResultType
        {
            ResultError,
            ResultState,
            ResultListenWave,
            ResultNormal,
        }

        public class ASRResult
        {
            public ASRResultType ResultType;
            public string ResultString;
        }

        public const string MessageKeyResult = "ASRService_MessageKeyResult";

        /// <summary>
        /// This is static, so the receiver is registered once for all instances, and Release on any
        /// instance clears it for all.
        /// </summary>
        public static bool Initialized { get; private set; }

        public event Action<ASRResult> OnResult;

        private volatile bool mIsListening;
        /// <summary>
        /// The default is infinite, so listening never times out until SetOverTime is called.
        /// </summary>
        private int mOverTime = Timeout.Infinite;
        private Timer mOverTimer;

        public void SetOverTime(int ms)
        {
            mOverTime = ms;
        }

        public void ListenVoice()
        {
            if (!Initialized)
            {
                VRServiceManager.GetMessageService().RegisterMessageReceiver(MessageKeyResult, OnNativeResult);
                Initialized = true;
            }
            // A new listen replaces the earlier timer, so only the latest timeout can end
            // listening.
            StopOverTimer();
            mIsListening = true;
            Raise(ASRResultType.ResultState, "开始监听");
            // The timer fires once on a thread-pool thread, and the end-of-listen state is raised
            // there.
            mOverTimer = new Timer(_ => EndListen(), null, mOverTime, Timeout.Infinite);
        }

        public void QuitVoice()
        {
            mIsListening = false;
            StopOverTimer();
        }

        public void Release()
        {
            QuitVoice();
            VRServiceManager.GetMessageService().UnregisterMessageReceiver(MessageKeyResult, OnNativeResult);
            Initialized = false;
        }

        private void OnNativeResult(object msg)
        {
            // Results that arrive outside a listen are dropped.
            if (mIsListening)
            {
                Raise(ASRResultType.ResultNormal, msg as string);
            }
        }

        private void EndListen()
        {
            // This guard keeps a timeout that follows QuitVoice from raising anything.
            if (mIsListening)
            {
                QuitVoice();
                Raise(ASRResultType.ResultState, "监听结束");
            }
        }

        private void StopOverTimer()
        {
            if (mOverTimer != null)
            {
                mOverTimer.Dispose();
                mOverTimer = null;
            }
        }

        private void Raise(ASRResultType type, string text)
        {
            DordatorLog.LogDebugInfo("ASRService: " + type + " " + text);
            Action<ASRResult> onResult = OnResult;
            if (onResult != null)
            {
                onResult(new ASRResult { ResultType = type, ResultString = text });
            }
        }
    }
}
