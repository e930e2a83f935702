/*
 * Callback interface reporting video page state: player and video status, play category and type,
 * 3D and panorama kind, live, episode and hall flags, FOV and wide angle, dialog and panel
 * visibility, plus performance-check and exit notifications.
 */
using UnityEngine;

namespace ValleTra
{
    public interface VideoPageControllerCallback
    {
        BaseVideoPage.PlayerStatus GetPageStatus();

        VideoController.VideoStatus GetVideoStatus();

        PlayCategory GetPlayCategory();

        DordatorPlayType GetDordatorPlayType();

        Video3DType GetVideo3DType();

        /// <summary>
        /// Returns VideoType, not PanoType.
        /// </summary>
        VideoType GetVideoPanoramaType();

        bool IsLiveChat();

        bool IsCanBackPlay();

        bool IsMultiEpisode();

        bool IsMovieHall();

        bool IsLive150();

        string GetLiveFOV();

        float[] GetWideAngle();

        bool IsShowingDialog();

        bool IsShowingOperatorPanel();

        void OnCheckPerformanceStart(PerformanceController.PerformanceType performanceType);

        void OnCheckPerformanceFinish(PerformanceController.PerformanceType performanceType);

        void OnExitVideoPage();
    }
}
