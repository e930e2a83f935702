using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;
using ValleTra.GlobalData;

namespace ValleTra
{
    /// <summary>
    /// Service over the native content API (DordatorVideo). Every call blocks until the native side
    /// answers and returns 0 on success, so callers run it on a thread-pool queue.
    /// </summary>
    public class TVApiService : VRService
    {
        [DllImport(DordatorVideo.QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        private static extern int qvQueryVerticalChannels(out qv_channel_count count);

        [DllImport(DordatorVideo.QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        private static extern int qvGetVerticalChannel(uint index, out qv_channel_desc channel);

        [DllImport(DordatorVideo.QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        private static extern int qvGetVerticalResInfoCount(uint chnId, out qv_count count);

        [DllImport(DordatorVideo.QV_DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        private static extern int qvGetVerticalResInfo(uint chnId, uint index, out qv_vertical_res_info info);

        public class ResInfo
        {
            public uint ResId;
            public string Name;
            public uint Module;
            public uint Count;
        }

        public class ChannelInfo
        {
            public int ChnId;
            public string Name;
            public int ResType;
            public List<ResInfo> ResInfos = new List<ResInfo>();
        }

        // Replaced as a whole by InitChannel, so readers on other threads always see a complete list.
        private List<ChannelInfo> mChnInfoVertical = new List<ChannelInfo>();

        public List<ChannelInfo> ChnInfoVertical
        {
            get { return mChnInfoVertical; }
        }

        private TVApiService()
        {
        }

        public static TVApiService Create()
        {
            return new TVApiService();
        }

        /// <summary>
        /// param is the client type passed to the native library (Entry passes 1).
        /// </summary>
        public override int Initialize(object param)
        {
            SystemInfoService systemInfo = VRServiceManager.GetSystemInfoService();
            qv_init_param initParam = new qv_init_param();
            initParam.path = Application.persistentDataPath;
            initParam.version = systemInfo.GetAppVersionNameForTVApi();
            initParam.mac = systemInfo.MacAddress;
            initParam.dev_id = systemInfo.DeviceId;
            initParam.dev_name = systemInfo.DeviceModel;
            initParam.client_type = Convert.ToUInt32(param);

            int ret = DordatorVideo.qvInit(ref initParam);
            DordatorLog.Log("TVApiService.Initialize : " + ret);
            mIsInitialized = ret == 0;
            return ret;
        }

        public override int Uninitialize()
        {
            mIsInitialized = false;
            return DordatorVideo.qvUninit();
        }

        public void InitChannel()
        {
            qv_channel_count count;
            int ret = qvQueryVerticalChannels(out count);
            if (ret != 0)
            {
                DordatorLog.LogWarning("TVApiService.InitChannel : " + ret);
                return;
            }

            List<ChannelInfo> channels = new List<ChannelInfo>();
            for (uint i = 0; i < count.count; i++)
            {
                qv_channel_desc desc;
                if (qvGetVerticalChannel(i, out desc) == 0)
                {
                    desc.MarshalData();
                    ChannelInfo info = new ChannelInfo();
                    info.ChnId = (int)desc.chnId;
                    info.Name = desc.name;
                    info.ResType = desc.resType;
                    channels.Add(info);
                }
            }
            mChnInfoVertical = channels;
            DordatorLog.Log("TVApiService.InitChannel : " + channels.Count);
        }

        public void InitVerticleResInfo()
        {
            foreach (ChannelInfo channel in mChnInfoVertical)
            {
                qv_count count;
                if (qvGetVerticalResInfoCount((uint)channel.ChnId, out count) != 0)
                {
                    continue;
                }

                List<ResInfo> resInfos = new List<ResInfo>();
                for (uint i = 0; i < count.count; i++)
                {
                    qv_vertical_res_info res;
                    if (qvGetVerticalResInfo((uint)channel.ChnId, i, out res) == 0)
                    {
                        ResInfo info = new ResInfo();
                        info.ResId = res.resId;
                        info.Name = StringUtil.GetString(res.name);
                        info.Module = res.module;
                        info.Count = res.count;
                        resInfos.Add(info);
                    }
                }
                channel.ResInfos = resInfos;
            }
        }

        /// <summary>
        /// The config is written before the status, so a reader that sees OK also sees the config.
        /// </summary>
        public void GetDynamicConfig()
        {
            qv_dynamic_config config = new qv_dynamic_config();
            int ret = DordatorVideo.qvQueryDynamicConfig();
            if (ret == 0)
            {
                ret = DordatorVideo.qvGetDynamicConfig(out config);
            }
            DynamicConfig.config = config;
            DynamicConfig.status = ret == 0 ? DynamicConfigService.DynamicConfigStatus.OK : DynamicConfigService.DynamicConfigStatus.Failed;
            DordatorLog.Log("TVApiService.GetDynamicConfig : " + ret);
        }

        public int AsyncQueryGetSystemTime(ref qv_system_time time)
        {
            return DordatorVideo.qvGetSystemTime(out time);
        }

        public int GetEpisodeInfo(uint chnId, ulong qpId, uint sourceCode, uint order, ref qv_episode_info info)
        {
            int ret = DordatorVideo.qvQueryEpisode(qpId, order);
            return ret != 0 ? ret : DordatorVideo.qvGetEpisodeInfo(qpId, order, out info);
        }

        public int GetRecordEpisodeInfo(ulong qpId, uint episodeId, ref qv_episode_info info)
        {
            qv_episode_count count;
            int ret = DordatorVideo.qvQueryRecordEpisode(qpId, episodeId, out count);
            return ret != 0 ? ret : DordatorVideo.qvGetRecordEpisodeInfo(qpId, episodeId, out info);
        }

        public int GetGuessLikeEpisodeInfo(ulong qpId, uint episodeId, ref qv_episode_info info)
        {
            int ret = DordatorVideo.qvQueryRelatedEpisode(qpId, episodeId);
            return ret != 0 ? ret : DordatorVideo.qvGetRelatedEpisodeInfo(qpId, episodeId, out info);
        }
    }
}
