/*
 * Sets out the abstract player contract that concrete players implement (lifecycle, playback
 * control, rendering access and position queries), plus the string keys used to report player
 * events. Events leave a player through the single PlayerCallback stored by SetPlayerCallback, and
 * Log prefixes each message with the subclass's LogTag. Two further classes hold event keys for
 * more specific players. PlayerUtil casts a base player to one of two more specific player types
 * and returns null instead of throwing when the player is not of that type.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices; // DLLImport

namespace ValleTra
{
    /// <summary>
    /// Player Interface
    /// </summary>
    public abstract class VideoPlayer
    {
        public abstract bool Initialize(Action<bool> onInitializeCallback);

        public abstract void Uninitialize();

        // 获得渲染类型
        public abstract RenderType GetRenderType();

        public abstract UnityEngine.Texture GetRenderTexture();
        /// <summary>
        /// 返回颜色空间转换矩阵
        /// </summary>
        public abstract UnityEngine.Matrix4x4 GetRenderColorMat();
        /// <summary>
        /// 在player中重置已有数据
        /// </summary>
        public abstract void Reset();

        /// <summary>
        /// 检查更新
        /// </summary>
        public abstract void CheckUpdate();

        public abstract void UpdateRenderSize(int width, int height);

        public abstract void Start();

        public abstract void Stop();

        public abstract void Resume();

        public abstract void Pause();

        public abstract void Sleep();

        public abstract void Wakeup();

        public abstract void SeekTo(long position);

        public abstract void Step(int stepLength);


        public abstract int GetDuration();

        public abstract long GetCurrentPosition();

        public abstract void SetMute(bool isMute);

        /// <summary>
        /// Subclasses return the name that Log puts in front of each message.
        /// </summary>
        protected abstract string LogTag();

        /// <summary>
        /// Receiver for player events; the Litchi player, for example, sends EventKeyOnInfo with an
        /// int and string tuple as eventParam.
        /// </summary>
        public interface PlayerCallback
        {
            void OnPlayerEvent(string eventKey, System.Object eventParam);
        }


        /// <summary>
        /// Holds at most one receiver; SetPlayerCallback replaces any earlier one, and passing null
        /// stores null.
        /// </summary>
        protected PlayerCallback mPlayerCallback;

        public void SetPlayerCallback(PlayerCallback playerCallback)
        {
            mPlayerCallback = playerCallback;
        }

        // =========================
        // Util and Def
        // =========================

        protected void Log(string msg)
        {
            // Each line reads "tag : message", so output from different player types can be told
            // apart.
            DordatorLog.Log(LogTag() + " : " + msg);
        }


        // 不应更改或移除的既定常量

        /// <summary>
        /// 播放出错时
        /// </summary>
        public const string EventKeyOnError = "EventKeyOnError";

        /// <summary>
        /// 播放器准备完成时
        /// </summary>
        public const string EventKeyOnPrepared = "EventKeyOnPrepared";

        /// <summary>
        /// Start()完成时
        /// </summary>
        public const string EventKeyOnStarted = "EventKeyOnStarted";

        /// <summary>
        /// Pause()完成时
        /// </summary>
        public const string EventKeyOnPaused = "EventKeyOnPaused";

        /// <summary>
        /// Stop()完成时
        /// </summary>
        public const string EventKeyOnStopped = "EventKeyOnStopped";

        /// <summary>
        /// 播放完成时
        /// </summary>
        public const string EventKeyOnCompleted = "EventKeyOnCompleted";

        /// <summary>
        /// 视频缓冲开始时
        /// </summary>
        public const string EventKeyOnBufferStart = "EventKeyOnBufferStart";

        /// <summary>
        /// 视频缓冲完成时
        /// </summary>
        public const string EventKeyOnBufferEnd = "EventKeyOnBufferEnd";

        /// <summary>
        /// 视频大小变化，5.1换码率，5.2换清晰度都会触发
        /// </summary>
        public const string EventKeyOnVideoSizeChanged = "EventKeyOnVideoSizeChanged";

        /// <summary>
        /// 已调用 seekTo() 方法并且 seek 操作已完成。
        /// </summary>
        public const string EventKeyOnSeekComplete = "EventKeyOnSeekComplete";

        /// <summary>
        /// Keys are matched as exact strings, so senders and listeners must use these values
        /// exactly as written.
        /// </summary>
        public const string EventKeyOnFrameAvaiable = "EventKeyOnFrameAvaiable";

        public const string EventKeyOnTextureUpdated = "EventKeyOnTextureUpdated";
    }

    /// <summary>
    /// 播放器的事件和消息
    /// </summary>
    public class DordatorPlayerDef
    {
        /// <summary>
        /// 广告开始
        /// </summary>
        public const string EventKeyOnAdStart = "EventKeyOnAdStart";

        /// <summary>
        /// 广告结束
        /// </summary>
        public const string EventKeyOnAdEnd = "EventKeyOnAdEnd";

        /// <summary>
        /// 视频格式信息
        /// </summary>
        public const string EventKeyOnBitStreamListUpdated = "EventKeyOnBitStreamListUpdated";

        /// <summary>
        /// 选择视频格式
        /// </summary>
        public const string EventKeyOnBitStreamSelected = "EventKeyOnBitStreamSelected";

        /// <summary>
        /// 会员波形图数据准备好了
        /// </summary>
        public const string EventKeyOnPreviewInfoReady = "EventKeyOnPreviewInfoReady";

        /// <summary>
        /// 码率开始切换的时候抛出的message
        /// </summary>
        public const string EventKeyOnBitStreamChanging = "EventKeyOnBitStreamChanging";

        /// <summary>
        /// 码率结束切换的时候抛出的message
        /// </summary>
        public const string EventKeyOnBitStreamChanged = "EventKeyOnBitStreamChanged";

        /// <summary>
        /// 完成了5.1逻辑切换
        /// </summary>
        public const string EventKeyOnSwitchBitStream = "EventKeyOnSwitchBitStream";

        /// <summary>
        /// 从eventcenter收到了选集数据
        /// </summary>
        public const string EventKeyOnLiveEpisodeDataReady = "EventKeyOnLiveEpisodeDataReady";

        /// <summary>
        /// 刷新选集数据
        /// </summary>
        public const string EventKeyOnLiveUpdateEpisodeInfo = "EventKeyOnLiveUpdateEpisodeInfo";

        public const string EventKeyOnAudioTrackLanguageListUpdated = "EventKeyOnAudioTrackLanguageListUpdated";

        public const string EventKeyOnAudioTrackLanguageSelected = "EventKeyOnAudioTrackLanguageSelected";

        public const string EventKeyOnAudioTrackChanged = "EventKeyOnAudioTrackChanged";
    }

    /// <summary>
    /// Event keys for the Litchi player; EventKeyOnInfo carries a tuple of an int code and a
    /// string, built from the native info message.
    /// </summary>
    public class LitchiPlayerDef
    {
        public const string EventKeyOnInfo = "EventKeyOnInfo";
    }
    public class PlayerUtil
    {
        /// <summary>
        /// A failed explicit cast throws InvalidCastException, which is caught and logged as a
        /// warning so the caller gets null; a null player casts to null without an exception.
        /// </summary>
        public static SyleVoPlayer CastSyleVoPlayer(VideoPlayer videoPlayer)
        {
            try
            {
                return (SyleVoPlayer)videoPlayer;
            }
            catch(System.Exception e)
            {
                DordatorLog.LogWarning(e);
                return null;
            }
        }

        /// <summary>
        /// Same pattern for ILitchiPlayer: a player that does not implement the interface yields
        /// null after a logged warning.
        /// </summary>
        public static ILitchiPlayer CastILitchiPlayer(VideoPlayer videoPlayer)
        {
            try
            {
                return (ILitchiPlayer)videoPlayer;
            }
            catch (System.Exception e)
            {
                DordatorLog.LogWarning(e);
                return null;
            }
        }

    }
}
