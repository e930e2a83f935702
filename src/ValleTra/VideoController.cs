using System;
using UnityEngine;
using PlayerLib;

namespace ValleTra
{
    /// <summary>
    /// Plays the page's video: creates the player of its category, prepares it, starts it once
    /// prepared and follows its events. Completion and failure are handed to the page.
    /// </summary>
    public class VideoController : VideoPageController, VideoPlayer.PlayerCallback
    {
        public enum VideoStatus
        {
            Idle,
            Preparing,
            Prepared,
            Playing,
            Paused,
            Stopped,
            Completed,
            Error,
        }

        private static bool sIsResourceLoaded;
        private static Shader sShader;

        private readonly VideoPlayData mPlayData;
        private readonly Action<VideoStatus> mOnStatusChanged;
        private readonly GameObject mScreen;
        private Material mScreenMaterial;
        private VideoPlayer mPlayer;
        private VideoStatus mStatus = VideoStatus.Idle;
        private int mDuration;
        private readonly StatisticService.StatisticTimer mPlayTimer = new StatisticService.StatisticTimer();

        /// <summary>
        /// screen is the page's plane (videoPlane, panoramaPlane, ...): the material of its first
        /// renderer shows the player's texture.
        /// </summary>
        public VideoController(VideoPlayData playData, GameObject screen, Action<VideoStatus> onStatusChanged) : base(true)
        {
            mPlayData = playData;
            mScreen = screen;
            mOnStatusChanged = onStatusChanged;
        }

        /// <summary>
        /// The shader is loaded only once per process. onLoaded still runs, synchronously, on every
        /// call.
        /// </summary>
        public static void LoadResource(ValleTra.UI.Manager.ResourceManager resourceManager, Action onLoaded)
        {
            if (!sIsResourceLoaded)
            {
                sShader = FrameCallbackRenderer.LoadShader();
                sIsResourceLoaded = true;
            }
            if (onLoaded != null)
            {
                onLoaded();
            }
        }

        public static bool IsResourceLoaded()
        {
            return sIsResourceLoaded;
        }

        public VideoStatus Status { get { return mStatus; } }
        public VideoPlayer Player { get { return mPlayer; } }
        public Shader Shader { get { return sShader; } }
        public int Duration { get { return mDuration; } }
        public long CurrentPosition { get { return mPlayer != null ? mPlayer.GetCurrentPosition() : 0; } }

        protected override string LogTag()
        {
            return "VideoController";
        }

        /// <summary>
        /// The play timer is reset and paused, so only time spent Playing counts toward the
        /// recorded duration.
        /// </summary>
        public override void OnEnter()
        {
            base.OnEnter();
            mPlayTimer.Reset();
            mPlayTimer.Pause();
            VideoParam param = mPlayData.VideoParam;
            var serviceType = param.playCategory == PlayCategory.Litchi ? PlayerService.PlayerServiceType.Litchi : PlayerService.PlayerServiceType.Dordator;
            var service = (CppPlayerService)VRServiceManager.GetPlayerService(serviceType);
            mPlayer = service.CreatePlayer();
            // Without a player, the page gets Error and nothing else is set up.
            if (mPlayer == null)
            {
                SetStatus(VideoStatus.Error);
                return;
            }
            Renderer screen = mScreen != null ? mScreen.GetComponentInChildren<Renderer>() : null;
            if (screen != null)
            {
                // Unity's Renderer.material returns this renderer's own material instance, so the
                // shader swap affects only this screen.
                mScreenMaterial = screen.material;
                mScreenMaterial.shader = Shader;
            }
            // The callback is registered before Initialize and Prepare so the prepared event can
            // reach this controller. Prepare does not wait for the Initialize callback.
            mPlayer.SetPlayerCallback(this);
            mPlayer.Initialize((isSucceed) => Log("Initialize : " + isSucceed));
            Prepare();
        }

        public override void OnExit()
        {
            base.OnExit();
            if (mPlayer != null)
            {
                // The duration is recorded first, while mStatus still tells whether the video
                // completed.
                RecordPlayDuration();
                // The callback is dropped before Stop, so stopping raises no status change to the
                // page.
                mPlayer.SetPlayerCallback(null);
                mPlayer.Stop();
                mPlayer.Uninitialize();
                mPlayer = null;
            }
            // Set directly, not through SetStatus, so the page is not told about the reset.
            mStatus = VideoStatus.Idle;
        }

        public override void OnUpdate(MonoBehaviour monoBehaviour)
        {
            // The player is polled only while Playing or Paused.
            if (mPlayer != null && (mStatus == VideoStatus.Playing || mStatus == VideoStatus.Paused))
            {
                mPlayer.CheckUpdate();
            }
        }

        public override void OnApplicationQuit(MonoBehaviour monoBehaviour)
        {
            OnExit();
        }

        /// <summary>
        /// A local video goes to the local player; a downloaded file, a VOD episode (the one the
        /// model looked up, else the album), a live show's room stream or a live channel to the
        /// online player.
        /// </summary>
        public void Prepare()
        {
            if (mPlayer == null)
            {
                return;
            }
            VideoParam param = mPlayData.VideoParam;
            VideoPlayData.VideoInfoData input = mPlayData.InputVideoInfoData;
            bool isPrepared;
            // The status becomes Preparing before the call. A false return turns it into Error;
            // success waits for the prepared event.
            SetStatus(VideoStatus.Preparing);
            if (param.playCategory == PlayCategory.Litchi)
            {
                isPrepared = PlayerUtil.CastILitchiPlayer(mPlayer).Prepare(input.FilePath, true, 0);
            }
            else
            {
                SyleVoPlayer player = PlayerUtil.CastSyleVoPlayer(mPlayer);
                int videoType = (int)param.panoramaType;
                string c1 = param.channelId.ToString();
                string s2 = input.VideoSrcStatistic != null ? input.VideoSrcStatistic.ToString() : string.Empty;
                if (input.IsLocalFile)
                {
                    isPrepared = player.Prepare(input.FilePath, videoType, c1, s2, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
                }
                else if (param.dordatorPlayType == DordatorPlayType.LiveChat)
                {
                    UiAlbumAbstract show = param.albumAbstract;
                    isPrepared = player.Prepare((uint)show.roomId, show.qxUserId, show.qxFlv, IsVipUser(), videoType, c1, s2, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
                }
                else if (param.dordatorPlayType == DordatorPlayType.Live)
                {
                    isPrepared = player.Prepare(param.albumAbstract.liveChnId, param.albumAbstract.liveVodId, IsVipUser(), 0, 0, videoType, c1, s2, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
                }
                else
                {
                    // The looked-up episode's qpId is the tvId. Without an episode, the album's
                    // qpId serves as both album id and tvId.
                    ulong tvId = param.episodeInfo != null ? param.episodeInfo.Item2.qpId : param.albumInfo.qpId;
                    string vid = param.episodeInfo != null ? param.episodeInfo.Item2.vid : string.Empty;
                    isPrepared = player.Prepare(param.albumInfo.qpId, tvId, vid, IsVipUser(), 0, 0, 0, videoType, c1, s2, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
                }
            }
            Log("Prepare : " + isPrepared + ", " + input);
            if (!isPrepared)
            {
                SetStatus(VideoStatus.Error);
            }
        }

        private static bool IsVipUser()
        {
            return PlayerService.IsVipUser(VRServiceManager.GetLoginService().GetUserInfo());
        }

        public void Pause()
        {
            if (mPlayer != null && mStatus == VideoStatus.Playing)
            {
                mPlayer.Pause();
            }
        }

        public void Resume()
        {
            // Resume is also allowed from Completed, which lets a finished video play again.
            if (mPlayer != null && (mStatus == VideoStatus.Paused || mStatus == VideoStatus.Completed))
            {
                mPlayer.Resume();
            }
        }

        public void SeekTo(long position)
        {
            if (mPlayer != null)
            {
                mPlayer.SeekTo(position);
            }
        }

        public void Stop()
        {
            if (mPlayer != null)
            {
                mPlayer.Stop();
            }
        }

        public void OnPlayerEvent(string eventKey, object eventParam)
        {
            Log("OnPlayerEvent : " + eventKey + ", " + eventParam);
            switch (eventKey)
            {
                case VideoPlayer.EventKeyOnPrepared:
                    // The prepared event carries the duration as text. Text that does not parse
                    // sets mDuration to 0.
                    int.TryParse(eventParam as string, out mDuration);
                    SetStatus(VideoStatus.Prepared);
                    // Playback starts as soon as the player is prepared; nothing waits for the
                    // page.
                    mPlayer.Start();
                    break;
                case VideoPlayer.EventKeyOnStarted:
                    SetStatus(VideoStatus.Playing);
                    VRServiceManager.GetMessageService().SendMessage(MessageServiceKeys.OnVideoStarted, mPlayData.InputVideoInfoData);
                    break;
                case VideoPlayer.EventKeyOnPaused:
                    SetStatus(VideoStatus.Paused);
                    break;
                case VideoPlayer.EventKeyOnStopped:
                    SetStatus(VideoStatus.Stopped);
                    break;
                case VideoPlayer.EventKeyOnCompleted:
                    SetStatus(VideoStatus.Completed);
                    break;
                case VideoPlayer.EventKeyOnError:
                    SetStatus(VideoStatus.Error);
                    break;
                case VideoPlayer.EventKeyOnVideoSizeChanged:
                    // The parameter is "width,height", e.g. "1920,1080" renders at 1920 by 1080.
                    string[] size = ((string)eventParam).Split(',');
                    mPlayer.UpdateRenderSize(int.Parse(size[0]), int.Parse(size[1]));
                    break;
                case VideoPlayer.EventKeyOnTextureUpdated:
                    if (mScreenMaterial != null)
                    {
                        // Each texture update rebinds the player's current render texture to the
                        // screen material.
                        mScreenMaterial.mainTexture = mPlayer.GetRenderTexture();
                    }
                    break;
            }
        }

        /// <summary>
        /// The time the video played, to the local-play record for a file, else to the play record.
        /// </summary>
        private void RecordPlayDuration()
        {
            VideoPlayData.VideoInfoData input = mPlayData.InputVideoInfoData;
            VideoParam param = mPlayData.VideoParam;
            // Only Playing time counts: spans of 30 and 20 playing around a pause record 50.
            long played = mPlayTimer.GetDuration();
            if (input.IsLocalFile)
            {
                System.IO.FileInfo file = new System.IO.FileInfo(input.FilePath);
                // A missing file sends an empty size. The extension goes without its dot, so
                // "a.mp4" sends "mp4".
                VRServiceManager.GetStatisticService().OnLocalPlayDuration(input.AlbumAbstract.name, file.Exists ? file.Length.ToString() : string.Empty, file.Extension.TrimStart('.'),
                    string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, mDuration.ToString(), played.ToString(), string.Empty, string.Empty, string.Empty);
                return;
            }
            ulong tvId = param.episodeInfo != null ? param.episodeInfo.Item2.qpId : input.AlbumAbstract.qpId;
            VRServiceManager.GetStatisticService().OnVideoPlayDuration(StatisticDict.VideoPlayDuration, TVApiUtil.GetChannelType(param.channelId), param.channelId, input.AlbumAbstract.qpId, tvId,
                played, mStatus == VideoStatus.Completed ? 1 : 0);
        }

        private void SetStatus(VideoStatus status)
        {
            // Every status change passes through here, so the timer runs exactly while the status
            // is Playing.
            if (status == VideoStatus.Playing)
            {
                mPlayTimer.Resume();
            }
            else
            {
                mPlayTimer.Pause();
            }
            mStatus = status;
            if (mOnStatusChanged != null)
            {
                mOnStatusChanged(status);
            }
        }
    }
}
