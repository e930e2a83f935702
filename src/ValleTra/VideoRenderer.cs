using System;
using UnityEngine;

namespace ValleTra
{
    /// <summary>
    /// Turns the frames of one native player into a texture the video page draws.
    /// </summary>
    public abstract class VideoRenderer
    {
        public abstract bool Initialize(Action<bool> onInitializeCallback);

        public abstract void Uninitialize();

        public abstract RenderType GetRenderType();

        public abstract void Reset();

        public abstract void Start();

        public abstract void Stop();

        public abstract void CheckUpdate();

        public abstract Texture GetRenderTexture();

        public abstract Matrix4x4 GetRenderColorMat();

        public abstract IntPtr GetSurface();

        public abstract void UpdateRenderSize(int width, int height);

        public abstract void SetSkipFrameCount(int skipFrameCount);

        protected abstract string LogTag();

        /// <summary>
        /// Prefixes each message with the subclass's LogTag(), as "tag : msg".
        /// </summary>
        protected void Log(string msg)
        {
            DordatorLog.Log(LogTag() + " : " + msg);
        }
    }
}
