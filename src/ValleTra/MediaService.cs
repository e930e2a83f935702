/*
 * Defines the media-scanning service contract and two concrete implementations of it. MediaService
 * declares scanning, thumbnail retrieval and deletion as abstract methods whose results arrive
 * through callbacks. Its Initialize and Uninitialize only toggle the initialized flag, with
 * Uninitialize hooked to app quit. MediaFile carries one scan result and offers helpers for paths
 * that begin with the photo-library prefix. EditorMediaService answers a scan synchronously with
 * two hard-coded entries, and WinMediaService does no work for any call.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace ValleTra
{
    public class EditorMediaService : MediaService
    {
        /// <summary>
        /// The callback runs before this method returns, on the caller's thread, with both entries
        /// in a single page and status Finished. Type, pageSize and the timeouts are ignored, and
        /// the method returns false.
        /// </summary>
        public override bool StartScanMedia(MediaService.ScanType type, uint pageSize, ulong timeoutMS, ulong thumbnialTimeoutMS,
                        System.Action<MediaService.MediaFile[], MediaService.ScanStatus> scanCallback)
        {
            MediaFile f1 = new MediaFile();
            f1.Path = "fake/fake/fake1.mp4";
            f1.Name = "fake1";
            f1.Size = 20000;
            f1.DateTime = new DateTime(2018, 5, 2);
            f1.DurationMS = 10000;

            MediaFile f2 = new MediaFile();
            f2.Path = "fake/fake/fake2.mp4";
            f2.Name = "fake2";
            f2.Size = 203300;
            f2.DurationMS = 330000;
            f2.DateTime = new DateTime(2018, 5, 20);

            MediaService.MediaFile[] list = new MediaService.MediaFile[] { f1, f2 };

            scanCallback(list, MediaService.ScanStatus.Finished);
            return false;
        }

        public override void StopScanMedia() { }

        public override bool GetMediaThumbnial(string path, ulong timeoutMS, Action<byte[], ThumbnialStatus> thumbnialCallback)
        {
            return false;
        }

        /// <summary>
        /// DeleteFiles does nothing in both the editor and Windows implementations.
        /// </summary>
        public override void DeleteFiles(string[] files) { }
    }

    public class WinMediaService : MediaService
    {
        public override bool StartScanMedia(MediaService.ScanType type, uint pageSize, ulong timeoutMS, ulong thumbnialTimeoutMS,
                System.Action<MediaService.MediaFile[], MediaService.ScanStatus> scanCallback)
        {
            // Returns false and never invokes scanCallback.
            return false;
        }

        public override void StopScanMedia() { }

        public override bool GetMediaThumbnial(string path, ulong timeoutMS, Action<byte[], ThumbnialStatus> thumbnialCallback)
        {
            return false;
        }

        public override void DeleteFiles(string[] files) { }
    }

    public abstract class MediaService : VRService
    {
        public enum ScanStatus
        {
            Normal,
            Finished,    // 扫描到了所有文件
            Error
        }

        public enum ThumbnialStatus
        {
            None,
            Succeed,
            Faild,
            Timeout,
        }

        public enum ScanType
        {
            MediaLibrary,
            Disk,
            Cache,
        }

        public enum MediaFileSourceType
        {
            None,
            LocalFile,
            UserLibrary,
            IOSInCloud,
        }

        public class MediaFile
        {
            /// <summary>
            /// Paths starting with this prefix name a photo-library asset instead of a file; the
            /// helpers below test for the prefix and strip it.
            /// </summary>
            public const string IOSPhotoLibraryIdentifierPrefix = "PHASSET://";

            /// <summary>
            /// 视频文件的路径。
            /// 如果是iOS的相册视频文件，则为：
            /// PHASSET://XXX
            /// </summary>
            public string Path;
            public string Name;
            public string VideoSource;
            public long DurationMS;
            public MediaFileSourceType MediaSourceType;
            public long Size;
            public DateTime DateTime;

            /// <summary>
            /// Thumbnial数据
            /// </summary>
            public byte[] Bytes;
            public ThumbnialStatus ThumbnialStatus;

            public MediaFile()
            {
                this.MediaSourceType = MediaFileSourceType.None;
            }

            /// <summary>
            /// 是否是iOS的相册视频文件
            /// </summary>
            public bool IsIOSPhotoLibraryMeida
            {
                get
                {
                    return Path.StartsWith(IOSPhotoLibraryIdentifierPrefix);
                }
            }

            /// <summary>
            /// 判断给定的路径是否是iOS相册视频文件的路径
            /// 如果是iOS的相册视频文件，则为：
            /// PHASSET://XXX
            /// </summary>
            /// <param name="filePath"></param>
            /// <returns></returns>
            public static bool IsIOSPhotoLibraryMeidaPath(string filePath)
            {
                if (StringUtil.IsEmpty(filePath))
                {
                    return false;
                }

                return filePath.StartsWith(IOSPhotoLibraryIdentifierPrefix);
            }

            /// <summary>
            /// 把路径中的iOS相册视频文件的标识符部分去掉，返回裸标识符
            /// </summary>
            /// <param name="filePath"></param>
            /// <returns></returns>
            public static string GetIOSPhotoLibraryIdentifiler(string filePath)
            {
                int index = filePath.IndexOf(IOSPhotoLibraryIdentifierPrefix);
                string result = index < 0 ? filePath : filePath.Remove(index, IOSPhotoLibraryIdentifierPrefix.Length);

                return result;
            }
        }

        protected MediaService() { }

        /// <summary>
        /// 服务的创建工厂方法
        /// </summary>
        /// <returns></returns>
        public static MediaService Create()
        {
            // The factory always builds AndroidMediaService whichever platform is running; the
            // editor and Windows classes above are not chosen here.
            return new AndroidMediaService();
        }

        public override int Initialize(object param)
        {
            // The flag is set before the quit hook is registered, and on quit Uninitialize only
            // clears it; a scan in progress is not stopped by this path.
            this.mIsInitialized = true;

            VRServiceManager.GetGameObjectService().RegisterEventAction(
                   (int)GameObjectService.EventType.VRAPP_QUIT, p =>
                {
                    this.Uninitialize();
                }, null, true);

            return VRErrorCode.QErrorNone;
        }

        public override int Uninitialize()
        {
            this.mIsInitialized = false;
            return VRErrorCode.QErrorNone;
        }

        /// <summary>
        /// 开始扫描媒体文件，扫描结果通过回调返回。
        /// </summary>
        public abstract bool StartScanMedia(MediaService.ScanType type, uint pageSize, ulong timeoutMS, 
                        ulong thumbnialTimeoutMS, System.Action<MediaService.MediaFile[], ScanStatus> scanCallback);

        /// <summary>
        /// 停止扫描任务
        /// </summary>
        public abstract void StopScanMedia();

        /// <summary>
        /// 获取指定路径媒体文件的缩略图，并通过回调把数据返回给客户端。
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public abstract bool GetMediaThumbnial(string path, ulong timeoutMS, System.Action<byte[], ThumbnialStatus> thumbnialCallback);

        /// <summary>
        /// 批量删除指定的媒体文件
        /// </summary>
        public abstract void DeleteFiles(string[] files);
    }
}
