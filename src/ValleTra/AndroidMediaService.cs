using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using UnityEngine;

namespace ValleTra
{
    /// <summary>
    /// Scans the device's video folders on a worker thread; the thumbnail of a video is the image
    /// file of the same name beside it. Callbacks come on the main thread.
    /// </summary>
    public class AndroidMediaService : MediaService
    {
        public const string MediaFolderEnvKey = "VALLETRA_MEDIA_DIR";

        private static readonly string[] sVideoExtensions = { ".mp4", ".mkv", ".avi", ".mov", ".3gp", ".flv", ".wmv", ".m4v", ".ts", ".webm", ".rmvb" };
        private static readonly string[] sThumbnialExtensions = { ".jpg", ".png" };

        private int mScanId;

        public static string[] GetVideoFolders()
        {
            // The variable may list several folders joined by Path.PathSeparator; unset or empty
            // falls back to Movies and download under persistentDataPath.
            string folder = Environment.GetEnvironmentVariable(MediaFolderEnvKey);
            if (!StringUtil.IsEmpty(folder))
            {
                return folder.Split(Path.PathSeparator);
            }
            return new string[] { Path.Combine(Application.persistentDataPath, "Movies"), Path.Combine(Application.persistentDataPath, "download") };
        }

        public override bool StartScanMedia(MediaService.ScanType type, uint pageSize, ulong timeoutMS, ulong thumbnialTimeoutMS,
                        Action<MediaService.MediaFile[], MediaService.ScanStatus> scanCallback)
        {
            // Each scan takes a new id; a newer scan or StopScanMedia bumps mScanId, which makes
            // this worker stop and its posts be dropped.
            int scanId = Interlocked.Increment(ref mScanId);
            // Folders are read on the calling thread, before the worker starts.
            string[] folders = GetVideoFolders();
            new Thread(() =>
            {
                List<MediaFile> page = new List<MediaFile>();
                ScanStatus status = ScanStatus.Finished;
                try
                {
                    foreach (string folder in folders)
                    {
                        if (!Directory.Exists(folder))
                        {
                            continue;
                        }
                        foreach (string path in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
                        {
                            // Checked per file; a cancelled scan returns without posting its last
                            // page.
                            if (scanId != mScanId)
                            {
                                return;
                            }
                            // Extensions match case-insensitively, so ".MP4" counts.
                            if (Array.IndexOf(sVideoExtensions, Path.GetExtension(path).ToLowerInvariant()) < 0)
                            {
                                continue;
                            }
                            FileInfo info = new FileInfo(path);
                            MediaFile file = new MediaFile();
                            file.Path = info.FullName;
                            file.Name = Path.GetFileNameWithoutExtension(path);
                            file.Size = info.Length;
                            file.DateTime = info.LastWriteTime;
                            file.DurationMS = ReadDurationMS(path);
                            file.MediaSourceType = MediaFileSourceType.LocalFile;
                            page.Add(file);
                            // A pageSize of 0 sends everything in the final post. With pageSize 20
                            // and 45 videos: two Normal pages of 20, then 5 with Finished.
                            if (pageSize > 0 && page.Count >= pageSize)
                            {
                                Post(scanId, scanCallback, page.ToArray(), ScanStatus.Normal);
                                page.Clear();
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // Files gathered before the error are still posted, with Error status.
                    DordatorLog.LogError("AndroidMediaService.StartScanMedia : " + e.Message);
                    status = ScanStatus.Error;
                }
                // The final post is always made, even with an empty page.
                Post(scanId, scanCallback, page.ToArray(), status);
            }) { IsBackground = true }.Start();
            return true;
        }

        /// <summary>
        /// The length an MP4/MOV file gives in its movie header ("moov"/"mvhd"), 0 when unknown.
        /// </summary>
        private static long ReadDurationMS(string path)
        {
            try
            {
                using (BinaryReader reader = new BinaryReader(File.OpenRead(path)))
                {
                    return ReadDurationMS(reader, reader.BaseStream.Length);
                }
            }
            catch (Exception)
            {
                // Any read failure just leaves the duration at 0.
                return 0;
            }
        }

        private static long ReadDurationMS(BinaryReader reader, long end)
        {
            // Each box starts with a 4-byte big-endian size and a 4-char type; the loop needs
            // those 8 bytes before the end.
            while (reader.BaseStream.Position + 8 <= end)
            {
                long start = reader.BaseStream.Position;
                long size = ReadUInt(reader, 4);
                string type = new string(reader.ReadChars(4));
                // Size 1 means a 64-bit size follows; size 0 means the box runs to the end.
                if (size == 1)
                {
                    size = ReadUInt(reader, 8);
                }
                else if (size == 0)
                {
                    size = end - start;
                }
                // A size under 8 would never move the position forward, so the walk stops.
                if (size < 8)
                {
                    return 0;
                }
                if (type == "moov")
                {
                    // Inside "moov" the walk recurses, bounded by that box's end.
                    return ReadDurationMS(reader, start + size);
                }
                if (type == "mvhd")
                {
                    int version = reader.ReadByte();
                    // Skips the 3 flag bytes and the creation and modification times, 8 bytes each
                    // in version 1 and 4 otherwise.
                    reader.ReadBytes(3 + (version == 1 ? 16 : 8));
                    long timescale = ReadUInt(reader, 4);
                    long duration = ReadUInt(reader, version == 1 ? 8 : 4);
                    // Duration in timescale units converted to ms: timescale 600 and duration
                    // 36000 give 60000 ms; a zero timescale gives 0.
                    return timescale > 0 ? duration * 1000 / timescale : 0;
                }
                reader.BaseStream.Position = start + size;
            }
            return 0;
        }

        private static long ReadUInt(BinaryReader reader, int bytes)
        {
            long value = 0;
            for (int i = 0; i < bytes; i++)
            {
                value = (value << 8) | reader.ReadByte();
            }
            return value;
        }

        private void Post(int scanId, Action<MediaFile[], ScanStatus> scanCallback, MediaFile[] files, ScanStatus status)
        {
            VRServiceManager.GetGameObjectService().RegisterEventAction(0, p =>
            {
                // Runs on the main thread; dropped if a newer scan started or the scan was stopped
                // since posting.
                if (scanId == mScanId)
                {
                    scanCallback(files, status);
                }
            }, null);
        }

        public override void StopScanMedia()
        {
            Interlocked.Increment(ref mScanId);
        }

        public override bool GetMediaThumbnial(string path, ulong timeoutMS, Action<byte[], ThumbnialStatus> thumbnialCallback)
        {
            if (StringUtil.IsEmpty(path))
            {
                return false;
            }
            VRServiceManager.GetThreadPoolManagerService().QueueUserTask(ThreadPoolType.IO, param =>
            {
                // For "a/b.mp4", "a/b.jpg" is tried before "a/b.png".
                foreach (string ext in sThumbnialExtensions)
                {
                    string thumbnial = Path.ChangeExtension(path, ext);
                    if (File.Exists(thumbnial))
                    {
                        return File.ReadAllBytes(thumbnial);
                    }
                }
                return null;
            },
            (handle, status, result) =>
            {
                byte[] bytes = result as byte[];
                // With no image beside the video the callback gets null and Faild.
                thumbnialCallback(bytes, bytes != null ? ThumbnialStatus.Succeed : ThumbnialStatus.Faild);
            }, "AndroidMediaService::GetMediaThumbnial", null);
            return true;
        }

        public override void DeleteFiles(string[] files)
        {
            foreach (string file in files)
            {
                // Each file is tried on its own; a failure is logged and the rest are still
                // deleted.
                try
                {
                    File.Delete(file);
                }
                catch (Exception e)
                {
                    DordatorLog.LogError("AndroidMediaService.DeleteFiles : " + file + " : " + e.Message);
                }
            }
        }
    }
}
