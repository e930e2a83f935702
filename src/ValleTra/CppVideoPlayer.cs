using System;
using UnityEngine;

namespace ValleTra
{
    /// <summary>
    /// Bridge to one native player: calls go to the player library by service type and player id,
    /// and the player's events come back through the message bus under keys that carry both, then
    /// reach the player callback on the main thread.
    /// </summary>
    public abstract class CppVideoPlayer : VideoPlayer
    {
        protected PlayerService.PlayerServiceType mPlayerServiceType;
        protected int mPlayerId;
        protected VideoRenderer mVideoRenderer;

        private readonly string mMessageKeyPrefix;
        private bool mIsSleepingWhilePlaying;

        // native message name -> player event key
        private static readonly string[,] sNativeEvents =
        {
            { "MessageKeyOnError", EventKeyOnError },
            { "MessageKeyOnPrepared", EventKeyOnPrepared },
            { "MessageKeyOnStarted", EventKeyOnStarted },
            { "MessageKeyOnPaused", EventKeyOnPaused },
            { "MessageKeyOnStopped", EventKeyOnStopped },
            { "MessageKeyOnCompleted", EventKeyOnCompleted },
            { "MessageKeyOnBufferStart", EventKeyOnBufferStart },
            { "MessageKeyOnBufferEnd", EventKeyOnBufferEnd },
            { "MessageKeyOnSeekComplete", EventKeyOnSeekComplete },
            { "MessageKeyOnVideoSizeChanged", EventKeyOnVideoSizeChanged },
        };

        private MessageService.MessageReceiver[] mReceivers;

        protected CppVideoPlayer(PlayerService.PlayerServiceType playerServiceType, int playerId)
        {
            mPlayerServiceType = playerServiceType;
            mPlayerId = playerId;
            mMessageKeyPrefix = CreateMessageKeyPrefix(playerServiceType, playerId);
            mVideoRenderer = new FrameCallbackRenderer(playerServiceType, playerId, OnTextureUpdated);
        }

        public static string CreateMessageKeyPrefix(PlayerService.PlayerServiceType playerServiceType, int playerId)
        {
            // Type 2 and player 5 give "2_5_", so that player's prepared event comes as
            // "2_5_MessageKeyOnPrepared".
            return string.Format("{0}_{1}_", (int)playerServiceType, playerId);
        }

        public string getMessageKey(string key)
        {
            return mMessageKeyPrefix + key;
        }

        public override bool Initialize(Action<bool> onInitializeCallback)
        {
            Log("Initialize");
            // The delegates are kept so that Uninitialize can unregister exactly the ones
            // registered.
            mReceivers = new MessageService.MessageReceiver[sNativeEvents.GetLength(0)];
            for (int i = 0; i < mReceivers.Length; ++i)
            {
                // A loop-local copy of the key is captured; capturing i would give every lambda
                // the final index.
                string eventKey = sNativeEvents[i, 1];
                mReceivers[i] = (msg) => OnPlayerEvent(eventKey, msg);
                VRServiceManager.GetMessageService().RegisterMessageReceiver(getMessageKey(sNativeEvents[i, 0]), mReceivers[i]);
            }
            // The result of initialization is the renderer's alone.
            return mVideoRenderer.Initialize(onInitializeCallback);
        }

        public override void Uninitialize()
        {
            Log("Uninitialize");
            // Without receivers (never initialized or already uninitialized) only the renderer is
            // shut down.
            if (mReceivers != null)
            {
                for (int i = 0; i < mReceivers.Length; ++i)
                {
                    VRServiceManager.GetMessageService().UnregisterMessageReceiver(getMessageKey(sNativeEvents[i, 0]), mReceivers[i]);
                }
                mReceivers = null;
            }
            mVideoRenderer.Uninitialize();
        }

        public override RenderType GetRenderType() { return mVideoRenderer.GetRenderType(); }

        public override Texture GetRenderTexture() { return mVideoRenderer.GetRenderTexture(); }

        public override Matrix4x4 GetRenderColorMat() { return mVideoRenderer.GetRenderColorMat(); }

        public override void Reset() { mVideoRenderer.Reset(); }

        public override void CheckUpdate() { mVideoRenderer.CheckUpdate(); }

        public override void UpdateRenderSize(int width, int height) { mVideoRenderer.UpdateRenderSize(width, height); }

        public override void Start()
        {
            Log("Start");
            // The renderer starts before the native player; Stop runs in the reverse order.
            mVideoRenderer.Start();
            LitchiCppVideoPlayer.PlayerStart((int)mPlayerServiceType, mPlayerId);
        }

        public override void Stop()
        {
            Log("Stop");
            LitchiCppVideoPlayer.PlayerStop((int)mPlayerServiceType, mPlayerId);
            mVideoRenderer.Stop();
        }

        public override void Resume()
        {
            LitchiCppVideoPlayer.PlayerStart((int)mPlayerServiceType, mPlayerId);
        }

        public override void Pause()
        {
            LitchiCppVideoPlayer.PlayerPause((int)mPlayerServiceType, mPlayerId);
        }

        /// <summary>
        /// Sleep pauses a playing video and Wakeup resumes only that one.
        /// </summary>
        public override void Sleep()
        {
            // A nonzero pause result is taken to mean the video was playing; only then will Wakeup
            // resume it.
            mIsSleepingWhilePlaying = LitchiCppVideoPlayer.PlayerPause((int)mPlayerServiceType, mPlayerId) != 0;
        }

        public override void Wakeup()
        {
            if (mIsSleepingWhilePlaying)
            {
                // Cleared first, so a second Wakeup does nothing.
                mIsSleepingWhilePlaying = false;
                Resume();
            }
        }

        public override void SeekTo(long position)
        {
            LitchiCppVideoPlayer.PlayerSeekTo((int)mPlayerServiceType, mPlayerId, position);
        }

        public override void Step(int stepLength)
        {
            // Clamped at 0 only: at 3000 ms a step of -5000 seeks to 0.
            SeekTo(Math.Max(0, GetCurrentPosition() + stepLength));
        }

        public override int GetDuration()
        {
            return LitchiCppVideoPlayer.PlayerGetDuration((int)mPlayerServiceType, mPlayerId);
        }

        public override long GetCurrentPosition()
        {
            return LitchiCppVideoPlayer.PlayerGetCurrentPosition((int)mPlayerServiceType, mPlayerId);
        }

        public override void SetMute(bool isMute)
        {
            // The native call takes mute as 1 or 0.
            LitchiCppVideoPlayer.PlayerSetMute((int)mPlayerServiceType, mPlayerId, isMute ? 1 : 0);
        }

        public void OnFrameAvailable()
        {
            OnPlayerEvent(EventKeyOnFrameAvaiable, null);
        }

        public void OnTextureUpdated()
        {
            OnPlayerEvent(EventKeyOnTextureUpdated, null);
        }

        /// <summary>
        /// Native events arrive on the message thread; the callback is run on the main thread.
        /// </summary>
        public void OnPlayerEvent(string key, object data)
        {
            // The callback is looked up when the queued action runs, so one cleared before then
            // receives nothing.
            VRServiceManager.GetGameObjectService().RegisterEventAction(GameObjectService.EventType.EVENT_ON_UPDATE, (param) =>
            {
                if (mPlayerCallback != null)
                {
                    mPlayerCallback.OnPlayerEvent(key, param);
                }
            }, data, false);
        }
    }
}
