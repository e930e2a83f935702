/*
 * Fills a detail page with a local video's title, duration, size, date and thumbnail.
 * DetailLocalVideo makes sure the "LocalVideoDetails" prefab is a child of the given object,
 * loading it asynchronously if needed, and then calls SetContent. SetContent writes the text
 * fields and requests a thumbnail from the media service, whose bytes DecodeImage turns into a
 * texture in a second asynchronous step. One lazily created shared instance keeps the current
 * viewer and data, so late callbacks write into whichever viewer was bound most recently.
 */
using System;
using UnityEngine;

namespace ValleTra.ThreeD
{
    class DetailLocalVideoWidget
    {
        private static DetailLocalVideoWidget mDetailLocalVideoWidget;
        /// <summary>
        /// Creates the shared instance on the first call, without locking, and returns the same
        /// object afterwards.
        /// </summary>
        public static DetailLocalVideoWidget Instance()
        {
            if (mDetailLocalVideoWidget == null)
            {
                mDetailLocalVideoWidget = new DetailLocalVideoWidget();
            }
            return mDetailLocalVideoWidget;
        }
        private DetailPageViewer mDetailPageViewer;
        private MediaService.MediaFile mData;
        /// <summary>
        /// Black at half alpha (128 of 255). Init applies it as the placeholder tint, and
        /// DecodeImage replaces it with white once a thumbnail arrives.
        /// </summary>
        private Color32 mRightBgColor = new Color32(0, 0, 0, 128);
        int month;
        int day;
        //DetailLocalVideo  页控制
        public void DetailLocalVideo(GameObject mGameObject, MediaService.MediaFile data)
        {
            string scene    = "2.0_detail_page";
            string AssetName = "LocalVideoDetails";
            if (mGameObject == null)
            {
                DordatorLog.LogError("DetailLocalVideo:mGameObject==null outside");
                return;
            }
            // The object must carry a DetailPageViewer, because the child lookup on the next line
            // dereferences it directly.
            mDetailPageViewer = mGameObject.GetComponent<DetailPageViewer>();
            // The prefab is loaded only when no child named "LocalVideoDetails" exists. The
            // instance is given that name, so the next call skips the load and fills the fields at
            // once.
            if (mDetailPageViewer.transform.FindChild("LocalVideoDetails") == null)
            {
                ScriptManager.GetInstance().ResMgr.LoadPrefab(scene, AssetName, delegate (UnityEngine.Object[] objs)
                    {
                        if (objs != null && objs.Length > 0)
                        {
                            GameObject go = objs[0] as GameObject;
                            GameObject instance = GameObject.Instantiate(go);
                            instance.name = AssetName;
                            // The load completes later, so the target is checked again here; a
                            // GameObject destroyed in the meantime compares equal to null. The
                            // freshly instantiated prefab is left unparented in that case.
                            if (mGameObject == null)
                            {
                                DordatorLog.LogError("DetailLocalVideo:mGameObject==null");
                                return;
                            }
                            DordatorLog.LogKeyInfo("DetailLocalVideo:mGameObject!=null");
                            // Assigning parent keeps the instance's world position. Only its local
                            // rotation is reset here.
                            instance.transform.parent = mGameObject.transform;
                            instance.transform.localEulerAngles = new Vector3(0, 0, 0);
                            mDetailPageViewer = mGameObject.GetComponent<DetailPageViewer>();
                            mDetailPageViewer.InitLocalVideoDetails();
                        }
                        else
                        {
                            // A failed load returns before SetContent, so no content is written.
                            DordatorLog.LogError(AssetName + "DetailLocalVideo: load failed");
                            return;
                        }
                        SetContent(data);
                    });
            }
            else
            {
                SetContent(data);
            }
        }

        public void Init()
        {
            if (mDetailPageViewer == null)      return;

            mDetailPageViewer.mImage.texture      = null;
            mDetailPageViewer.mImage.color        = mRightBgColor;
            mDetailPageViewer.mTextTitle.text     = string.Empty;
            mDetailPageViewer.mTextTime.text      = string.Empty;
            mDetailPageViewer.mTextFileSize.text  = string.Empty;
        }

        // 添加内容
        private void SetContent(MediaService.MediaFile data)
        {
            // A null data object logs and returns, leaving whatever the page showed before.
            mData = data;
            if (mData == null)
            {
                DordatorLog.LogError("DetailLocalVideo:mData==null");
                return;
            }
            DordatorLog.LogKeyInfo("DetailLocalVideoWidget: MediaService.MediaFile mData.Name=" + mData.Name + ",mData.Size=" + mData.Size + ",mData.Path=" + mData.Path
                + ",mData.DurationMS=" + mData.DurationMS);
            DordatorLog.LogDebugInfo("DetailLocalVideo:mData!=null");
            mDetailPageViewer.mDetailsTrans.gameObject.SetActive(false);
            mDetailPageViewer.mDetailsLocalVideoTrans.gameObject.SetActive(true);            
            //获取本地视频的文件名，设置文件名的最大值为15
            if (mData.Name != null)
            {
                if (mData.Name.Length > 15)
                {
                    // The shortened name is written back into the MediaFile itself. A 20-character
                    // name becomes its first 15 characters plus "...", 18 in all. A second call on
                    // the same object produces the same result.
                    mData.Name = mData.Name.Substring(0, 15) + "...";
                }
                mDetailPageViewer.mTextTitle.text = mData.Name;
            }                                               

            mDetailPageViewer.mTextTime.text = FormatTime(mData.DurationMS);
            DordatorLog.LogKeyInfo("//////mData.DurationMS/////" + FormatTime(mData.DurationMS));
            if (mDetailPageViewer.mTextTime.text == string.Empty)
            {
                mDetailPageViewer.mTextTime.text = "00:00:00";
            }
            mDetailPageViewer.mTextFileSize.text = GetSizeInfoStr(mData.Size); 

            month = mData.DateTime.Month;
            day   = mData.DateTime.Day;
            string monthStr = null;
            string dayStr = null;
            if (month == 0 && day == 0)
            {
                monthStr = "00";
                dayStr   = "00";
            }

            else
            {
                // Single-digit parts get a leading zero: a date of March 5 is shown as "03-05".
                if ((month >= 0) && (month < 10))
                {
                    monthStr = "0" + month.ToString();
                }
                else
                {
                    monthStr = month.ToString();
                }

                if ((day >= 0) && (day < 10))
                {
                    dayStr = "0" + day.ToString();
                }
                else
                {
                    dayStr = day.ToString();
                }
            }
            mDetailPageViewer.mTextChangeTime.text = monthStr + "-" + dayStr;
            //调用Media服务接口获取缩略图
            DordatorLog.LogKeyInfo("---GetMediaThumbnial --- start ");
            // Only the returned bytes are used. The status argument is ignored, and null or empty
            // bytes are reported by DecodeImage.
            VRServiceManager.GetMediaService().GetMediaThumbnial(mData.Path, 20000, delegate(byte[] bytes, MediaService.ThumbnialStatus status)
            {
                DordatorLog.LogKeyInfo("---GetMediaThumbnial --- texture2d = " + bytes);
                DecodeImage(bytes);
            }); 
        }


       private void DecodeImage(byte[] bytes)
        {
            // Decoding is asynchronous. The texture is applied only if the viewer and its image
            // still exist when the decoder answers.
            if (bytes != null && bytes.Length != 0)
            {
                DordatorLog.LogKeyInfo("DecodeImage: bytes!=null");
                VRServiceManager.GetNativeImageDecodeService().DecodeImage(bytes, delegate(int ret, UnityEngine.Texture tex, object param)
                {
                    if (tex != null && mDetailPageViewer != null && mDetailPageViewer.mImage != null)
                    {
                        DordatorLog.LogError("mDetailPageViewer.mImage is not null");
                        // Clamp stops the texture edges from wrapping around. A white colour then
                        // shows the thumbnail untinted instead of behind the placeholder tint.
                        tex.wrapMode = TextureWrapMode.Clamp;
                        mDetailPageViewer.mImage.texture = tex;
                        mDetailPageViewer.mImage.color = Color.white;
                    }
                }, null, 0f, TextureFormat.ARGB32, false, false);
            }

            else
            {
                DordatorLog.LogError("DecodeImage: bytes == null");
            }
        }

        /// <summary>
        /// 格式化时间
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        /// 
        public string FormatTime(long time)

        {
            // The input is in milliseconds and is turned into ticks of 100 ns by multiplying by
            // 10,000, then added to DateTime's zero value. For example, 3,725,000 ms gives
            // "01:02:05". Because HH is an hour of the day, 90,000,000 ms (25 hours) wraps to
            // "01:00:00". A negative input makes AddTicks throw.
            if (time == 0)
            {
                return "--:--:--";
            }
            String strFormatCode = "{0:HH}:{1:mm}:{2:ss}";


            DateTime dt = new DateTime();
            dt = dt.AddTicks(time * 10000);

            return String.Format(strFormatCode, dt, dt, dt);
        }
        /// <summary>
        //// 本地视频的size  由byte转换为M的单位
        /// </summary>
        /// <param name="size"></param>
        /// <returns></returns>
        private string GetSizeInfoStr(long size) {
            // The byte count is divided by 1,048,576 and rounded to one decimal place. For
            // example, 1,572,864 bytes gives 1.5, shown as "1.5M". Math.Round rounds halves to the
            // even digit, so 5.25 becomes "5.2M".
            DordatorLog.LogKeyInfo("GetSizeInfoStr(long size)=" + size);
            string infoStr = string.Empty;
            uint KB = 1024 * 1024;
            float dataSize = size / (float)KB;

            infoStr = Math.Round(dataSize, 1) + "M";
            DordatorLog.LogKeyInfo("GetSizeInfoStr(long size) infoStr=" + infoStr);
            return infoStr;
        }
    }
}
