using System;
using UnityEngine;

namespace ValleTra
{
    /// <summary>
    /// Android surface-texture path: the player decodes into a media surface of the render plug-in,
    /// whose video texture is updated on the render thread each frame.
    /// </summary>
    public class SurfaceTextureRenderer : VideoRenderer
    {
        private readonly Action mOnFrameAvailable;
        private readonly Action mOnTextureUpdated;
        /// <summary>
        /// Stays -1 until Initialize asks the plug-in for an id; every later plug-in call passes
        /// this id.
        /// </summary>
        private int mMediaSurfaceId = -1;
        private int mVideoTextureId;
        /// <summary>
        /// A placeholder until UpdateRenderSize builds a texture of the video size, so
        /// GetRenderTexture never returns null.
        /// </summary>
        private Texture2D mTexture = Texture2D.blackTexture;
        private int mSkipFrameCount;
        private bool mIsStarted;
        private bool mFrameAvailable;
        private bool mIsBound;

        public SurfaceTextureRenderer(Action onFrameAvailable, Action onTextureUpdated)
        {
            mOnFrameAvailable = onFrameAvailable;
            mOnTextureUpdated = onTextureUpdated;
        }

        public override bool Initialize(Action<bool> onInitializeCallback)
        {
            mMediaSurfaceId = AndroidMediaSurfacePlugin.CreateMediaSurfaceId();
            AndroidMediaSurfacePlugin.IssuePluginEvent(AndroidMediaSurfacePlugin.MediaSurfaceEventType.QRD_InitMediaSurface, mMediaSurfaceId);
            // Until this callback stores a nonzero texture id, CheckUpdate returns at once and
            // GetSurface returns IntPtr.Zero.
            AndroidMediaSurfacePlugin.QRD_Media_Surface_CreateMediaSurface_AOT(mMediaSurfaceId, (videoTextureId) =>
            {
                Log("OnMediaSurfaceInited : " + mMediaSurfaceId + ", " + videoTextureId);
                mVideoTextureId = videoTextureId;
                if (onInitializeCallback != null)
                {
                    onInitializeCallback(true);
                }
            });
            return true;
        }

        public override void Uninitialize()
        {
            AndroidMediaSurfacePlugin.IssuePluginEvent(AndroidMediaSurfacePlugin.MediaSurfaceEventType.QRD_Shutdown, mMediaSurfaceId);
            // With the id back at 0, CheckUpdate stops sending update events for this surface.
            mVideoTextureId = 0;
        }

        public override RenderType GetRenderType()
        {
            return RenderType.SurfaceTexture;
        }

        public override void Reset()
        {
            mIsStarted = false;
            mFrameAvailable = false;
        }

        public override void Start()
        {
            mIsStarted = true;
        }

        public override void Stop()
        {
            mIsStarted = false;
        }

        /// <summary>
        /// Updates the surface texture once the surface exists and playback runs; the first
        /// frames after a reset are skipped (SetSkipFrameCount) so no stale picture shows.
        /// </summary>
        public override void CheckUpdate()
        {
            if (!mIsStarted || mVideoTextureId == 0 || !mIsBound)
            {
                return;
            }
            // The surface is updated on skipped frames too; only the frame callbacks are held back
            // while mSkipFrameCount is above zero.
            AndroidMediaSurfacePlugin.IssuePluginEvent(AndroidMediaSurfacePlugin.MediaSurfaceEventType.QRD_UpdateMediaSurface, mMediaSurfaceId);
            if (mSkipFrameCount > 0)
            {
                --mSkipFrameCount;
                return;
            }
            // onFrameAvailable fires once per Reset, on the first frame past the skip count;
            // onTextureUpdated fires on every frame after that.
            if (!mFrameAvailable)
            {
                mFrameAvailable = true;
                if (mOnFrameAvailable != null)
                {
                    mOnFrameAvailable();
                }
            }
            if (mOnTextureUpdated != null)
            {
                mOnTextureUpdated();
            }
        }

        public override Texture GetRenderTexture()
        {
            return mTexture;
        }

        public override Matrix4x4 GetRenderColorMat()
        {
            return Matrix4x4.identity;
        }

        public override IntPtr GetSurface()
        {
            return new IntPtr(mVideoTextureId);
        }

        /// <summary>
        /// The player's video size: a texture of that size is bound to the surface, and frames
        /// are reported from then on.
        /// </summary>
        public override void UpdateRenderSize(int width, int height)
        {
            mTexture = new Texture2D(width, height);
            mTexture.name = "SurfaceTextureRenderer.VideoTexture" + mVideoTextureId;
            mIsBound = true;
            AndroidMediaSurfacePlugin.QRD_Media_Surface_BindRenderTexture(mMediaSurfaceId, mTexture.GetNativeTexturePtr(), width, height, width, height);
        }

        public override void SetSkipFrameCount(int skipFrameCount)
        {
            mSkipFrameCount = skipFrameCount;
            // The local skip count and the plug-in's are set together, so both drop the same
            // number of frames.
            AndroidMediaSurfacePlugin.QRD_Media_Surface_SetSkipFrame(mMediaSurfaceId, skipFrameCount);
        }

        protected override string LogTag()
        {
            return "SurfaceTextureRenderer";
        }
    }
}
