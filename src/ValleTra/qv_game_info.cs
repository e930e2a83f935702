/*
 * Mirrors a native game record in sequential layout, so a block of native memory can be read
 * directly as this struct. Numeric values such as gameId, network, onlineStatus and downloadCount
 * are read as they are. Every text value arrives as a pointer, and MarshalData copies each of the
 * 28 pointers into the string field of the same name. Call MarshalData after obtaining the struct
 * and before reading any string field, because nothing else in the shown code sets them.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;


namespace ValleTra
{
    /// <summary>
    /// Field order fixes the byte offsets. Inserting, removing or reordering a field shifts every
    /// later field, so the order must match what native code writes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct qv_game_info
    {
        public uint gameId;
        /// <summary>
        /// Under default packing this UInt64 is aligned to eight bytes, so four padding bytes
        /// follow gameId and qipuId sits at offset 8.
        /// </summary>
        public System.UInt64 qipuId;
        public System.IntPtr gameNamePtr;
        /// <summary>
        /// In a 64-bit process gameNamePtr is at 16 and network at 24. Four padding bytes then put
        /// publisherNamePtr at 32.
        /// </summary>
        public uint network;
        public System.IntPtr publisherNamePtr;
        public uint onlineStatus;
        public System.IntPtr briefPtr;
        public System.IntPtr detailPtr;
        public System.IntPtr capturePtr;
        public System.IntPtr tagsPtr;
        public System.IntPtr appTagsPtr;
        public System.IntPtr packageVersionPtr;
        public System.IntPtr packageCodePtr;
        public System.IntPtr packageSizePtr;
        public System.IntPtr packageUpdateTimePtr;
        public System.IntPtr downloadUrlPtr;
        public System.IntPtr appleIdPtr;
        public System.IntPtr packageMd5Ptr;
        public System.IntPtr launchActivityNamePtr;
        public System.IntPtr iconPtr;
        /// <summary>
        /// needAuth, price, discountPrice and screenshotRatio arrive as text, not numbers, so any
        /// numeric use has to parse the copied strings.
        /// </summary>
        public System.IntPtr needAuthPtr;
        public System.IntPtr pricePtr;
        public System.IntPtr discountPricePtr;
        public System.IntPtr screenshotRatioPtr;
        /// <summary>
        /// This is the only numeric field among the later pointers. Like network, it is followed by
        /// padding on 64-bit so that categoryPtr stays eight-byte aligned.
        /// </summary>
        public uint downloadCount;
        public System.IntPtr categoryPtr;
        public System.IntPtr packageNamePtr;
        public System.IntPtr subtitlePtr;
        public System.IntPtr videoPtr;
        public System.IntPtr picPtr;
        public System.IntPtr backgroundColorPtr;
        public System.IntPtr backgroundModelPtr;
        public System.IntPtr logoPtr;

        /// <summary>
        /// These managed copies are set only by MarshalData. On a default-initialised struct they
        /// stay null until it runs.
        /// </summary>
        public string gameName;
        public string publisherName;
        public string brief;
        public string detail;
        public string capture;
        public string tags;
        public string appTags;
        public string packageVersion;
        public string packageCode;
        public string packageSize;
        public string packageUpdateTime;
        public string downloadUrl;
        public string appleId;
        public string packageMd5;
        public string launchActivityName;
        public string icon;
        public string needAuth;
        public string price;
        public string discountPrice;
        public string screenshotRatio;
        public string category;
        public string packageName;
        public string subtitle;
        public string video;
        public string pic;
        public string backgroundColor;
        public string backgroundModel;
        public string logo;
        /// <summary>
        /// The copies run in declaration order and overwrite any earlier string values. The pointer
        /// fields are left unchanged, so a second call repeats the same reads.
        /// </summary>
        public void MarshalData()
        {
            gameName = StringUtil.GetString(gameNamePtr);
            publisherName = StringUtil.GetString(publisherNamePtr);
            brief = StringUtil.GetString(briefPtr);
            detail = StringUtil.GetString(detailPtr);
            capture = StringUtil.GetString(capturePtr);
            tags = StringUtil.GetString(tagsPtr);
            appTags = StringUtil.GetString(appTagsPtr);
            packageVersion = StringUtil.GetString(packageVersionPtr);
            packageCode = StringUtil.GetString(packageCodePtr);
            packageSize = StringUtil.GetString(packageSizePtr);
            packageUpdateTime = StringUtil.GetString(packageUpdateTimePtr);
            downloadUrl = StringUtil.GetString(downloadUrlPtr);
            appleId = StringUtil.GetString(appleIdPtr);
            packageMd5 = StringUtil.GetString(packageMd5Ptr);
            launchActivityName = StringUtil.GetString(launchActivityNamePtr);
            icon = StringUtil.GetString(iconPtr);
            needAuth = StringUtil.GetString(needAuthPtr);
            price = StringUtil.GetString(pricePtr);
            discountPrice = StringUtil.GetString(discountPricePtr);
            screenshotRatio = StringUtil.GetString(screenshotRatioPtr);
            category = StringUtil.GetString(categoryPtr);
            packageName = StringUtil.GetString(packageNamePtr);
            subtitle = StringUtil.GetString(subtitlePtr);
            video = StringUtil.GetString(videoPtr);
            pic = StringUtil.GetString(picPtr);
            backgroundColor = StringUtil.GetString(backgroundColorPtr);
            backgroundModel = StringUtil.GetString(backgroundModelPtr);
            logo = StringUtil.GetString(logoPtr);
        }
    }
}
