/*
 * Player service that asks native for a new player id under its service type and wraps a valid id
 * in a LitchiCppVideoPlayer. It loads the panorama shader from Resources, supplies an empty init
 * parameter and only logs the SDK download message.
 */
using UnityEngine;
using System.Runtime.InteropServices; // DLLImport

namespace ValleTra
{
    /// <summary>
    /// 麒麟播放器服务实现
    /// </summary>
    class LitchiCppPlayerService : CppPlayerService
    {
        public LitchiCppPlayerService(PlayerService.PlayerServiceType playerServiceType) : base(playerServiceType)
        {
        }

        //创建麒麟版本播放器
        public override VideoPlayer CreatePlayer()
        {
            int playerId = CreateVideoPlayer((int)mPlayerServiceType);
            DordatorLog.Log("LitchiCppPlayerService.CreatePlayer : " + playerId);
            // A negative id means native creation failed, and null is returned instead of a
            // player.
            if (playerId >= 0)
            {
                return new LitchiCppVideoPlayer(mPlayerServiceType, playerId);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// load Shader
        /// </summary>
        /// <returns></returns>
        public override Shader LoadShader()
        {
            return Resources.Load("Shader/panorama") as Shader;
        }

        protected override string GetInitParam()
        {
            return string.Empty;
        }

        protected override void OnSDKDownload(object msg)
        {
            DordatorLog.Log("LitchiCppPlayerService.OnSDKDownload");
        }
    }
}
