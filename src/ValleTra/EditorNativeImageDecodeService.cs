/*
 * Editor implementation of the image decode service, which decodes with Unity's
 * Texture2D.LoadImage instead of a native service. For a path, the file is read fully into memory
 * on an IO thread-pool task and decoded in the task's completion callback. A byte array is instead
 * handed to an update-event action. Both paths end in DecodeImageArray, which reports SUCCESS with
 * the texture when bytes were given and FAIL with null otherwise.
 */
using UnityEngine;
using System;

namespace ValleTra
{
	class EditorNativeImageDecodeService : NativeImageDecodeService
	{
        public EditorNativeImageDecodeService()
        {
        }

		public override void DecodeImage(byte[] imageByteArray, Action<int, Texture, object> OnFinish, object obj = null, float scale = 1, TextureFormat format = TextureFormat.ARGB32, bool mipmap = false, bool linear = false)
		{
			// Decoding is deferred to a registered EVENT_ON_UPDATE action rather than done inline
			// in this call.
			VRServiceManager.GetGameObjectService().RegisterEventAction(GameObjectService.EventType.EVENT_ON_UPDATE, (object param)=>
			{
				DecodeImageArray(imageByteArray, OnFinish, obj, scale, format, mipmap, linear);
			}, null, false);
		}

		public override void DecodeImage(string imagePath, Action<int, Texture, object> OnFinish, object obj = null, float scale = 1, TextureFormat format = TextureFormat.ARGB32, bool mipmap = false, bool linear = false)
		{
			VRServiceManager.GetThreadPoolManagerService().QueueUserTask(ThreadPoolType.IO, (object param)=>
			{
				byte[] imageByteArray = null;
				System.IO.FileStream fs = new System.IO.FileStream(imagePath, System.IO.FileMode.Open, System.IO.FileAccess.Read);
				if(fs != null)
				{
					fs.Seek (0, System.IO.SeekOrigin.Begin);
					imageByteArray = new byte[fs.Length];
					fs.Read(imageByteArray, 0, (int)fs.Length);
					fs.Close ();
					fs.Dispose ();
					fs = null;
				}

				// The file's bytes become taskret in the completion callback below.
				return imageByteArray;
			},
			(VRThreadPool.ClientHandle clientid, VRThreadPool.TaskStatus status, object taskret)=>
			{
				DecodeImageArray((byte[])taskret, OnFinish, obj, scale, format, mipmap, linear);
			},
			"EditorNativeImageDecodeService::DecodeImage",
			null);
		}

		private void DecodeImageArray(byte[] imageByteArray, Action<int, Texture, object> OnFinish, object obj = null, float scale = 1, TextureFormat format = TextureFormat.ARGB32, bool mipmap = false, bool linear = false)
		{
			Texture2D texture2d = null;
			if(imageByteArray != null)
			{
				// LoadImage replaces the texture's size with the image's own dimensions, so
				// DefaultSize only applies until the bytes load.
				texture2d = new Texture2D (ImageUtils.DefaultSize, ImageUtils.DefaultSize, TextureFormat.ARGB32, false);
				texture2d.LoadImage (imageByteArray);
			}
			
			if (OnFinish != null)
			{
				OnFinish((texture2d != null) ? ImageLoadResult.SUCCESS : ImageLoadResult.FAIL, texture2d, obj);
			}
		}
	}
}
