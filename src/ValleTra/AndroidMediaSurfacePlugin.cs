/*
 * Drives a native media-surface plugin from Unity. Render-thread events go through
 * GL.IssuePluginEvent with the event code packed above the low byte, and other plugin functions
 * are called through P/Invoke. CreateMediaSurfaceId hands out ids.
 * QRD_Media_Surface_CreateMediaSurface_AOT stores a managed callback per id in a locked
 * dictionary. When the plugin reports a surface's video texture id, one static callback looks up
 * that id, removes its entry and runs the stored action.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Runtime.InteropServices;
using AOT;
using System.Collections.Generic;

namespace ValleTra
{
	/// <summary>
	/// Wrapper over the DordatorRenderMediaSurface native library that binds video surfaces to
	/// render textures.
	/// </summary>
	internal class AndroidMediaSurfacePlugin
	{
		/// <summary>
		/// Event codes sent to the plugin. IssuePluginEvent shifts each one left by 8 bits, so
		/// these values occupy bits 8 and up of the event id.
		/// </summary>
		public enum MediaSurfaceEventType
		{
			QRD_Initialize = 10,
			QRD_Shutdown = 11,
			QRD_InitMediaSurface = 12,
			QRD_CheckMediaSurface = 13,
			QRD_UpdateMediaSurface = 14,
		}

		public static void IssuePluginEvent(MediaSurfaceEventType eventType)
		{
			GL.IssuePluginEvent((int)eventType << 8);
		}

		public static void IssuePluginEvent(MediaSurfaceEventType eventType, int param)
		{
			// The param is added into the low 8 bits. QRD_InitMediaSurface (12) with param 3 gives
			// 12 << 8 = 3072, plus 3 = 3075. A param from 0 to 255 stays within that byte.
			GL.IssuePluginEvent(((int)eventType << 8) + param);
		}
        
		private static int sMediaSurfaceIdCounter = 0;
		private static object sLockMediaSurfaceIdCounter = new object();
		public static int CreateMediaSurfaceId()
		{
			// Post-increment under the lock gives concurrent callers distinct ids, starting at 0.
			lock(sLockMediaSurfaceIdCounter)
			{
				return sMediaSurfaceIdCounter++;
			}
		}

		[DllImport("DordatorRenderMediaSurface", EntryPoint="QRD_Media_Surface_Init")]
		public static extern void QRD_Media_Surface_Init ();

		[DllImport("DordatorRenderMediaSurface", EntryPoint="QRD_Media_Surface_CreateMediaSurface")]
		protected static extern void QRD_Media_Surface_CreateMediaSurface (int mediaSurfaceId, MediaSurfaceInited OnMediaSurfaceInited);

		protected delegate void MediaSurfaceInited(int mediaSurfaceId, int videoTextureId);

		[DllImport("DordatorRenderMediaSurface", EntryPoint="QRD_Media_Surface_BindRenderTexture")]
		public static extern void QRD_Media_Surface_BindRenderTexture (int mediaSurfaceId, IntPtr renderTextureId, int renderWidth, int renderHeight, int videoWidth, int videoHeight);

		[DllImport("DordatorRenderMediaSurface", EntryPoint="QRD_Media_Surface_SetSkipFrame")]
		public static extern void QRD_Media_Surface_SetSkipFrame (int mediaSurfaceId, int skipCount);

		[DllImport("DordatorRenderMediaSurface", EntryPoint="QRD_Media_Surface_SetTransformMatrix")]
		public static extern void QRD_Media_Surface_SetTransformMatrix (int mediaSurfaceId, float[] transformMatrix);

        /// <summary>
        /// Pending init callbacks keyed by media surface id. Registration and the native callback
        /// both take sLockDictInitCallback before touching it.
        /// </summary>
        private static Dictionary<int, Action<int>> sDictInitCallback = new Dictionary<int, Action<int>>();
        private static object sLockDictInitCallback = new object();

		public static void QRD_Media_Surface_CreateMediaSurface_AOT (int mediaSurfaceId, Action<int> OnMediaSurfaceInited)
		{
            lock (sLockDictInitCallback)
            {
                // Registering an id again replaces its earlier callback, so only the latest one
                // runs.
                if (sDictInitCallback.ContainsKey(mediaSurfaceId))
                {
                    sDictInitCallback[mediaSurfaceId] = OnMediaSurfaceInited;
                }
                else
                {
                    sDictInitCallback.Add(mediaSurfaceId, OnMediaSurfaceInited);
                }
            }

            // The native side receives the static OnMediaSurfaceInitedAOT rather than the caller's
            // delegate, which is why the managed action is stored first.
            QRD_Media_Surface_CreateMediaSurface(mediaSurfaceId, OnMediaSurfaceInitedAOT);
		}
        
        /// <summary>
        /// AOT builds only let native code call back into static methods marked with
        /// MonoPInvokeCallback.
        /// </summary>
        [MonoPInvokeCallback(typeof(MediaSurfaceInited))]
        private static void OnMediaSurfaceInitedAOT(int mediaSurfaceId, int videoTextureId)
        {
            Action<int> action = null;
            lock (sLockDictInitCallback)
            {
                if (sDictInitCallback.ContainsKey(mediaSurfaceId))
                {
                    action = sDictInitCallback[mediaSurfaceId];
                    // Removing the entry makes each registered callback run at most once. An id
                    // with no entry is ignored.
                    sDictInitCallback.Remove(mediaSurfaceId);
                }
            }

            // The action runs after the lock is released, so caller code never runs while the
            // dictionary lock is held.
            if (action != null)
            {
                action(videoTextureId);
            }
        }
    }
}
