/*
 * Works out the data a video playback widget needs: whether the current video is panoramic, or
 * which video should play next. RequestWidgetData casts its parameter to a RequestType and queues
 * the lookup on the VideoPlay thread pool. The lookup's callback passes the answer to
 * RequestDataDone as a tuple of the request type and its result. For the next video, GetNextVideo
 * tries four play lists in enum order (episode, topic, related, favorite) and moves to the
 * following list when one yields nothing. A list can report a display name for the upcoming video
 * through a second callback, which is kept in mNextVideoName. The static GetEpisode helper fetches
 * episode details with one retry, and both the current-video and the episode-list paths use it.
 */
using System;
using System.Collections.Generic;
using LitJson;
using ValleTra.ThreeD;
using PlayerLib;

namespace ValleTra.ThreeD.Widgets
{
	public class VideoPlayWidgetModel : BaseWidgetModel
	{
		/// <summary>
		/// The value passed as requestParam to RequestWidgetData must be a boxed RequestType,
		/// because that method casts it directly.
		/// </summary>
		public enum RequestType
		{
			CurrentVideo,
			NextVideo,
		}

		/// <summary>
		/// The declaration order is the fallback order GetNextVideo walks by incrementing the
		/// value. Count is never a list: it sizes mVideoPlayList and ends the search.
		/// </summary>
		public enum VideoPlayListType
		{
			Episode,
			Topic,
			Related,
			Favorite,
			Count,
		}

		/// <summary>
		/// Has one slot per VideoPlayListType, indexed by the enum value, and is filled once in the
		/// constructor.
		/// </summary>
		private VideoPlayList[] mVideoPlayList;

		/// <summary>
		/// Cleared at the start of each NextVideo request and then set by whichever list reports a
		/// name, so it can stay empty when no list finds a name.
		/// </summary>
		private string mNextVideoName = string.Empty;

		public string NextVideoName { get { return mNextVideoName; } }

		public VideoPlayWidgetModel()
			: base()
		{
			// Each slot must be filled before any request, since GetNextVideo indexes the array
			// without a null check.
			mVideoPlayList = new VideoPlayList[(int)VideoPlayListType.Count];
			mVideoPlayList[(int)VideoPlayListType.Episode] = new VideoPlayListEpisode();
			mVideoPlayList[(int)VideoPlayListType.Topic] = new VideoPlayListTopic();
			mVideoPlayList[(int)VideoPlayListType.Related] = new VideoPlayListRelated();
			mVideoPlayList[(int)VideoPlayListType.Favorite] = new VideoPlayListFavorite();
		}

		/// <summary>
		/// Runs the base request, points every list at the current navigator, then queues the
		/// actual lookup on the VideoPlay pool. The answer arrives later through RequestDataDone
		/// rather than as a return value.
		/// </summary>
		public override void RequestWidgetData(Navigator nav, WidgetType requestWidget, object requestParam)
		{
			Log("RequestWidgetData");

			base.RequestWidgetData(nav, requestWidget, requestParam);

			// The lists read the navigator later, inside the queued task, so this must happen
			// before the task is queued.
			foreach (var videoPlayList in mVideoPlayList)
			{
				videoPlayList.UpdateNavigator(nav);
			}

			var videoParam = VideoPlayWidgetCtrl.GetVideoParam(nav);
			// Throws InvalidCastException if requestParam is not a RequestType.
			var requestType = (RequestType)requestParam;

			Log("RequestWidgetData : " + videoParam + ", " + requestType);

			// Cleared before the task is queued, so a name left over from a previous next-video
			// lookup is not shown for this one.
			if (requestType == RequestType.NextVideo)
			{
				// reset
				mNextVideoName = string.Empty;
			}

			// Only the callbacks carry results; the task's own return value is null. The last
			// three arguments are left empty.
			VRServiceManager.GetThreadPoolManagerService().QueueUserTask(ThreadPoolType.VideoPlay,
				new VRThreadPool.UserTask((object threadParam) =>
				{
					if (requestType == RequestType.CurrentVideo)
					{
						GetCurrentVideo(videoParam, (bool isPanorama) =>
						{
							RequestDataDone(new Wellalia.WellaliaTuple<RequestType, object>(requestType, isPanorama));
						});
					}
					else if (requestType == RequestType.NextVideo)
					{
						// The search always starts at the Episode list. GetNextVideo's callback
						// also receives the list that answered, but only the video is forwarded.
						GetNextVideo(VideoPlayListType.Episode, videoParam, (VideoPlayListType videoPlayListType, VideoPlayData.VideoInfoData nextVideo) =>
						{
							RequestDataDone(new Wellalia.WellaliaTuple<RequestType, object>(requestType, nextVideo));
						});
					}
					return null;
				}),
				null, string.Empty, null
			);
		}

		public override void RequestDataDone(object responseData)
		{
			// responseData must be an WellaliaTuple<RequestType, object> whose Item2 is a bool for
			// CurrentVideo and a VideoInfoData (or null) for NextVideo. Any other shape throws on
			// the cast.
			var info = (Wellalia.WellaliaTuple<RequestType, object>)responseData;
			// Item1 selects how Item2 is read below: a bool for CurrentVideo and a VideoInfoData
			// for NextVideo.
			var requestType = info.Item1;

			if (requestType == RequestType.CurrentVideo)
			{
				var isPanorama = (bool)info.Item2;
				Log("RequestDataDone", requestType, isPanorama);
			}
			else if (requestType == RequestType.NextVideo)
			{
				var nextVideo = (VideoPlayData.VideoInfoData)info.Item2;
				Log("RequestDataDone", requestType, nextVideo);
			}

			// The base class receives the same tuple unchanged, after the log line.
			base.RequestDataDone(responseData);
		}

		// ----------------------------------------------------------------------------

		private void GetCurrentVideo(VideoParam videoParam, Action<bool> onFinish)
		{
			// Chooses how to decide the panorama flag from the play category and the Dordator play
			// type. If the category is neither Dordator nor Litchi, onFinish is not invoked and no
			// RequestDataDone follows.
			Log("GetCurrentVideo", videoParam.playCategory, videoParam.dordatorPlayType);

			if (videoParam.playCategory == PlayCategory.Dordator)
			{
				if (videoParam.dordatorPlayType == DordatorPlayType.Vod)
				{
					GetCurrentVideoDordatorVod(videoParam, onFinish);
				}
				else if (videoParam.dordatorPlayType == DordatorPlayType.Offline)
				{
					VideoPageUtil.InvokeAction(onFinish, videoParam.panoramaType != VideoType.Normal);
				}
				else if (videoParam.dordatorPlayType == DordatorPlayType.Live)
				{
					// Live streams take the flag from the album abstract's video type. The offline
					// and Litchi branches compare panoramaType with Normal instead.
					VideoPageUtil.InvokeAction(onFinish, TVApiUtil.IsPanorama((VideoType)videoParam.albumAbstract.videoType));
				}
				else if (videoParam.dordatorPlayType == DordatorPlayType.LiveChat)
				{
					// Live chat and unknown play types always report a non-panoramic video.
					VideoPageUtil.InvokeAction(onFinish, false);
				}
				else
				{
					VideoPageUtil.InvokeAction(onFinish, false);
				}
			}
			else if (videoParam.playCategory == PlayCategory.Litchi)
			{
				VideoPageUtil.InvokeAction(onFinish, videoParam.panoramaType != VideoType.Normal);
			}
		}

		/// <summary>
		/// Starts from the album-level panorama flag and resolves which episode is current. For a
		/// series, it refines the flag from that episode's own video type, and it stores the
		/// fetched episode details on videoParam.
		/// </summary>
		private void GetCurrentVideoDordatorVod(VideoParam videoParam, Action<bool> onFinish)
		{
			Log("GetCurrentVideoDordatorVod");

			var isSeries = videoParam.albumInfo.isSeries;
			// A tvCount of 0 counts as one episode. Then only episode 0 passes the series check
			// below.
			var episodeCount = videoParam.albumInfo.tvCount > 0 ? videoParam.albumInfo.tvCount : 1;
			var isPanorama = TVApiUtil.IsPanorama((VideoType)videoParam.albumInfo.videoType);

			Log("GetCurrentVideoDordatorVod", isSeries, episodeCount, videoParam.episodeId, isPanorama);

			// update video episode from history
			uint curEpisodeId = 0;
			// A negative episodeId means no episode was chosen. The latest watch-history record is
			// used instead, and it is written back into videoParam so later readers of this object
			// see the resolved episode.
			if (videoParam.episodeId >= 0)
			{
				curEpisodeId = (uint)videoParam.episodeId;
			}
			else
			{
				qv_record record = new qv_record();
				var result = VRServiceManager.GetTVApiService().GetLatestEpisodeRecord(videoParam.albumInfo.qpId, ref record);
				// If the history lookup fails, curEpisodeId stays 0 and videoParam.episodeId is
				// left negative.
				if (result == (int)DordatorErrorCodeStatus.OK)
				{
					curEpisodeId = record.episodeId;
					videoParam.episodeId = (int)curEpisodeId;
				}
			}

			// Example: with tvCount 10, episodes 0 to 9 fetch episode details, while a
			// curEpisodeId of 10 or more skips the fetch and keeps the album-level flag.
			if (isSeries && curEpisodeId < episodeCount)
			{
				GetEpisode(curEpisodeId, videoParam.playType, videoParam.channelId, videoParam.albumInfo.qpId, videoParam.albumInfo.sourceCode,
				null,
				(bool isSucceed, qv_episode_info episodeInfo) =>
				{
					Log("GetCurrentVideoDordatorVod : GetEpisode finish" + curEpisodeId + ", " + isSucceed);
					if (isSucceed)
					{
						// On success the episode's own video type replaces the album flag. On
						// failure the album flag computed earlier is reported.
						isPanorama = TVApiUtil.IsPanorama((VideoType)episodeInfo.videoType);
						videoParam.episodeInfo = new Wellalia.WellaliaTuple<uint, qv_episode_info>(curEpisodeId, episodeInfo);
					}
					VideoPageUtil.InvokeAction(onFinish, isPanorama);
				});
			}
			else
			{
				VideoPageUtil.InvokeAction(onFinish, isPanorama);
			}
		}

		/// <summary>
		/// Asks the list for videoPlayListType and, on a null answer, recurses with the next enum
		/// value. The chain ends when a list returns a video or the value reaches Count, in which
		/// case onFinish gets null.
		/// </summary>
		private void GetNextVideo(VideoPlayListType videoPlayListType, VideoParam videoParam, Action<VideoPlayListType, VideoPlayData.VideoInfoData> onFinish)
		{
			// Interactive albums (isInteract above 0) skip every list and get no next video.
			if (videoPlayListType >= VideoPlayListType.Count || videoParam.albumInfo.isInteract > 0)
			{
				VideoPageUtil.InvokeAction(onFinish, videoPlayListType, null);
				return;
			}

			mVideoPlayList[(int)videoPlayListType].GetNextVideo(videoParam,
				(VideoPlayData.VideoInfoData nextVideo) =>
				{
					// A non-null video ends the search. Otherwise the next list in enum order is
					// tried with the same videoParam and onFinish.
					if (nextVideo != null)
					{
						VideoPageUtil.InvokeAction(onFinish, videoPlayListType, nextVideo);
					}
					else
					{
						// try next list
						GetNextVideo(++videoPlayListType, videoParam, onFinish);
					}
				},
				(string nextVideoName) =>
				{
					// Each list that reports a name overwrites the field, so the latest report
					// wins.
					mNextVideoName = nextVideoName;
				});
		}

		/// <summary>
		/// Prefixes each message with the class name and appends the extra values, formatted by
		/// VideoPlayWidgetCtrl, before writing to DordatorLog.
		/// </summary>
		private void Log(string msg, params System.Object[] list)
		{
			var logMsg = "VideoPlayWidgetModel : " + msg;
			logMsg += VideoPlayWidgetCtrl.GetLogListStr(list);
			DordatorLog.Log(logMsg);
		}

		// ----------------------------------------------------------------------------

		private static void GetEpisode(uint curEpisodeId, PlayType playType, uint channelId, ulong albumInfoQpId, uint albumInfSourceCode, System.Action onOperationStart, System.Action<bool, qv_episode_info> onOperationFinish)
		{
			// Runs its attempts inline, with no delay between them. onOperationFinish is invoked
			// once, with true and the episode details on the first success, or with false after
			// the last failure.
			DordatorLog.Log("VideoPlayWidgetModel.GetEpisode : " + curEpisodeId + ", " + playType + ", " + channelId + ", " + albumInfoQpId + ", " + albumInfSourceCode);

			VideoPageUtil.InvokeAction(onOperationStart);

			// With curRetry starting at 0 and maxRetry at 1, there are at most two attempts.
			int curRetry = 0;
			int maxRetry = 1;

			while (curRetry <= maxRetry)
			{
				qv_episode_info episodeInfo = new qv_episode_info();

				// Starts at 1 and is overwritten by every branch below. The play type chooses
				// whether episode details come from watch history, guess-like data, or the
				// channel's episode catalogue.
				var result = 1;
				switch(playType)
				{
				case PlayType.History:
					result = VRServiceManager.GetTVApiService().GetRecordEpisodeInfo(albumInfoQpId, curEpisodeId, ref episodeInfo);
					break;
				case PlayType.Related:
					result = VRServiceManager.GetTVApiService().GetGuessLikeEpisodeInfo(albumInfoQpId, curEpisodeId, ref episodeInfo);
					break;
				case PlayType.Common:
				// Any play type other than History and Related uses the channel catalogue call,
				// which also needs channelId and sourceCode.
				default:
					result = VRServiceManager.GetTVApiService().GetEpisodeInfo(channelId, albumInfoQpId, albumInfSourceCode, curEpisodeId, ref episodeInfo);
					break;
				}
				DordatorLog.Log("VideoPlayWidgetModel.GetEpisode : finish : " + result + ", " + curRetry);

				if (result == (int)DordatorErrorCodeStatus.OK)
				{
					VideoPageUtil.InvokeAction(onOperationFinish, true, episodeInfo);
					break;
				}
				else
				{
					// A failed first attempt reports nothing. Only the failure on the last attempt
					// calls back, with whatever episodeInfo that attempt left.
					if (curRetry == maxRetry)
					{
						VideoPageUtil.InvokeAction(onOperationFinish, false, episodeInfo);
					}
				}

				++curRetry;
			}
		}

		// ----------------------------------------------------------------------------

		private abstract class VideoPlayList
		{
			/// <summary>
			/// Set by each subclass constructor to its own slot.
			/// </summary>
			protected VideoPlayListType mVideoPlayListType;
			/// <summary>
			/// Replaced on every RequestWidgetData before the lookup is queued. Subclasses read it
			/// to get the input video and album from the widget controller.
			/// </summary>
			protected Navigator mNavigator;

			/// <summary>
			/// Implementations call onFinish with a video, or with null to pass the search to the
			/// next list. They may call onUpdateNextVideoName with a title for the chosen video.
			/// </summary>
			public abstract void GetNextVideo(VideoParam videoParam, Action<VideoPlayData.VideoInfoData> onFinish, Action<string> onUpdateNextVideoName);

			protected VideoPlayList(VideoPlayListType videoPlayListType)
			{
				mVideoPlayListType = videoPlayListType;
			}

			public void UpdateNavigator(Navigator navigator)
			{
				mNavigator = navigator;
			}
		}

		/// <summary>
		/// Picks the adjacent episode of the same album. For online VOD it uses episode numbers,
		/// and for offline playback it prefers a downloaded file for that episode.
		/// </summary>
		private class VideoPlayListEpisode : VideoPlayList
		{
			public VideoPlayListEpisode()
				: base(VideoPlayListType.Episode)
			{
			}

			/// <summary>
			/// Only Dordator VOD and offline content can yield a result here. Live, live chat,
			/// other Dordator types and Litchi all answer null.
			/// </summary>
			public override void GetNextVideo(VideoParam videoParam, Action<VideoPlayData.VideoInfoData> onFinish, Action<string> onUpdateNextVideoName)
			{
				DordatorLog.Log("VideoPlayListEpisode.GetNextVideo : " + videoParam.playCategory + ", " + videoParam.dordatorPlayType);

				// Every video this list builds is tagged with the same autoplay source statistic.
				var videoSrcStatistics = new UiVideoSrcStatistic.VideoSrcStatistic(StatisticDict.VideoSourceL1.ThreeD, StatisticDict.VideoSourceL2.autoplay, StatisticDict.VideoSourceL2.autoplay.ToString(), "vr_videoplay", "player");

				if (videoParam.playCategory == PlayCategory.Dordator)
				{
					// Tells apart VOD started from a download, which takes the offline branch,
					// from online VOD.
					var isOffline = VideoPlayWidgetCtrl.GetFullVideoInfoData(mNavigator).InputVideoInfoData.IsFromOffline;
					DordatorLog.Log("VideoPlayListEpisode.GetNextVideo : " + isOffline);

					if ((videoParam.dordatorPlayType == DordatorPlayType.Vod) && !isOffline)
					{
						var isSeries = videoParam.albumInfo.isSeries;
						// A tvCount of 0 counts as one episode, and a negative current episode
						// counts as episode 0.
						var episodeCount = videoParam.albumInfo.tvCount > 0 ? videoParam.albumInfo.tvCount : 1;
						var curEpisodeId = (uint)(videoParam.episodeId >= 0 ? videoParam.episodeId : 0);
						uint nextEpisodeId;
						// Variety shows step to the previous episode number and other albums to
						// the following one. Example: current episode 3 gives 2 for variety and 4
						// otherwise.
						if (VideoPageUtil.IsVariety(videoParam.albumInfo.chnId, videoParam.albumInfo.albumSourceType))
						{
							nextEpisodeId = curEpisodeId - 1;
						}
						else
						{
							nextEpisodeId = curEpisodeId + 1;
						}
						DordatorLog.Log("VideoPlayListEpisode.GetNextVideo : Vod : " + isSeries + ", " + episodeCount + ", " + curEpisodeId);

						// For variety, requiring curEpisodeId above 0 keeps the unsigned
						// subtraction above from wrapping below zero. Otherwise, example: with 10
						// episodes, current 8 leads to 9, and current 9 leads to 10, which is not
						// below 10, so there is no next episode.
						var hasNextEpisode = false;
						if (VideoPageUtil.IsVariety(videoParam.albumInfo.chnId, videoParam.albumInfo.albumSourceType))
						{
							hasNextEpisode = curEpisodeId > 0;
						}
						else
						{
							hasNextEpisode = nextEpisodeId < episodeCount;
						}

						VideoPlayData.VideoInfoData nextVideo = null;
						// Non-series albums and the last episode leave nextVideo null, which moves
						// the search on to the Topic list.
						if (isSeries && hasNextEpisode)
						{
							var inputVideo = VideoPlayWidgetCtrl.GetFullVideoInfoData(mNavigator).InputVideoInfoData;
							DordatorLog.Log("VideoPlayListEpisode.GetNextVideo : Vod : " + inputVideo.VideoSourceType + ", " + inputVideo.AlbumAbstract.qpId);

							// Topic collections keep the album abstract and the selected episode
							// and pass the next episode number as an extra argument. Super
							// episodes, topic albums and albums with qpId 0 are rebuilt from
							// albumInfo. All other albums reuse the input album abstract.
							if (inputVideo.VideoSourceType == VideoPlayData.VideoSourceType.SpecialTopicCollection)
							{
								// topic list
								nextVideo = new VideoPlayData.VideoInfoData(inputVideo.AlbumAbstract, VideoPlayData.VideoSourceType.SpecialTopicCollection, videoSrcStatistics, inputVideo.SelectedEpisode, (int)nextEpisodeId);
							}
							else if (inputVideo.VideoSourceType == VideoPlayData.VideoSourceType.SuperEpisode || TVApiUtil.CheckIfTopicAlbum(inputVideo.AlbumAbstract.qpId.ToString()) || inputVideo.AlbumAbstract.qpId == 0)
							{
								// super list / topic list
								nextVideo = new VideoPlayData.VideoInfoData(
									new UiAlbumAbstract()
									{
										chnId = videoParam.albumInfo.chnId,
										qpId = videoParam.albumInfo.qpId,
										name = videoParam.albumInfo.name,
									},
									VideoPlayWidgetCtrl.VideoSourceType2PlayType(videoParam.playType), videoSrcStatistics, (int)nextEpisodeId, -1);
							}
							else
							{
								// episode list
								nextVideo = new VideoPlayData.VideoInfoData(inputVideo.AlbumAbstract, VideoPlayWidgetCtrl.VideoSourceType2PlayType(videoParam.playType), videoSrcStatistics, (int)nextEpisodeId, -1);
							}

							// The name comes from a separate episode-detail fetch and is reported
							// only if that fetch succeeds.
							GetNextEpisodeName(nextEpisodeId, videoParam, onUpdateNextVideoName);
						}

						// Also reached with null when there is no next episode.
						VideoPageUtil.InvokeAction(onFinish, nextVideo);
					}
					else if (((videoParam.dordatorPlayType == DordatorPlayType.Vod) && isOffline) || (videoParam.dordatorPlayType == DordatorPlayType.Offline))
					{
						// Offline VOD takes the count from the album's tvCount, with a minimum of
						// 1. Pure offline playback uses videoParam.episodeCount only when it is
						// above 1, and 0 otherwise. Example: an episodeCount of 1 gives 0, so next
						// episode 1 is not below it and null is returned.
						var episodeCount = 0u;
						if (videoParam.dordatorPlayType == DordatorPlayType.Vod)
						{
							episodeCount = videoParam.albumInfo.tvCount > 0 ? videoParam.albumInfo.tvCount : 1;
						}
						else
						{
							episodeCount = (uint)(videoParam.episodeCount > 1 ? videoParam.episodeCount : 0);
						}
						var curEpisodeId = (uint)(videoParam.episodeId >= 0 ? videoParam.episodeId : 0);
						var nextEpisodeId = curEpisodeId + 1;
						DordatorLog.Log("VideoPlayListEpisode.GetNextVideo : Offline : " + episodeCount + ", " + curEpisodeId + ", " + videoParam.albumInfo.qpId);

						VideoPlayData.VideoInfoData nextVideo = null;
						// Offline playback always steps forward, even for variety shows.
						if (nextEpisodeId < episodeCount)
						{
							// The result is built inside this download-service callback, and
							// onFinish is invoked from there. The final null argument is the
							// callback's state parameter.
							VRServiceManager.GetVideoDownloadService().GetTaskByAlbumId(
								videoParam.albumInfo.qpId.ToString(), (int)nextEpisodeId,
								(VideoDownloadService.VideoDownloadTask task, object videoDownloadTaskParam) =>
								{
									DordatorLog.Log("VideoPlayListEpisode.GetNextVideo : Offline downloadTask : " + episodeCount + ", " + nextEpisodeId + ", " + videoParam.albumInfo.qpId + ", " + task);
									// A playable download becomes a local-file video named after
									// the task title. The task's albumId must parse as a uint or
									// uint.Parse throws.
									if ((task != null) && task.GetTaskInfo().IsPlayable())
									{
										var taskInfo = task.GetTaskInfo();
										nextVideo = new VideoPlayData.VideoInfoData(
											taskInfo.filePath,
											taskInfo.title,
											uint.Parse(taskInfo.albumId),
											taskInfo.episodeCount,
											(int)nextEpisodeId,
											taskInfo.chnId,
											taskInfo.sourceCode,
											taskInfo.movieHallId,
											taskInfo.video3DType,
											taskInfo.videoPanoramaType,
											videoSrcStatistics);
										DordatorLog.Log("VideoPlayListEpisode.GetNextVideo : Offline downloadTask : " + taskInfo.filePath + ", " + taskInfo.title + ", " + taskInfo.albumId);
										VideoPageUtil.InvokeAction(onUpdateNextVideoName, taskInfo.title);
									}
									else
									{
										DordatorLog.Log("VideoPlayListEpisode.GetNextVideo : Offline no downloadTask");
										// With no playable download, the album is built for
										// streaming and flagged as offline-origin.
										var albumAbstract = new UiAlbumAbstract();
										albumAbstract.chnId = videoParam.albumInfo.chnId;
										albumAbstract.qpId = videoParam.albumInfo.qpId;
										albumAbstract.name = videoParam.albumInfo.name;
										nextVideo = new VideoPlayData.VideoInfoData(albumAbstract, VideoPlayData.VideoSourceType.Default, videoSrcStatistics, (int)nextEpisodeId, -1);
										nextVideo.IsFromOffline = true;
										// A fixed placeholder title is reported at once. The
										// episode-detail fetch that follows passes no name
										// callback, so it does not replace this title.
										VideoPageUtil.InvokeAction(onUpdateNextVideoName, "下一集");
										GetNextEpisodeName(nextEpisodeId, videoParam, null);
									}
									// Reached from both branches, so onFinish fires exactly once
									// per download lookup.
									VideoPageUtil.InvokeAction(onFinish, nextVideo);
								},
								null
							);
						}
						else
						{
							// No episode after the current one, so the Topic list is tried next.
							VideoPageUtil.InvokeAction(onFinish, null);
						}
					}
					else if (videoParam.dordatorPlayType == DordatorPlayType.Live)
					{
						VideoPageUtil.InvokeAction(onFinish, null);
					}
					else if (videoParam.dordatorPlayType == DordatorPlayType.LiveChat)
					{
						VideoPageUtil.InvokeAction(onFinish, null);
					}
					else
					{
						VideoPageUtil.InvokeAction(onFinish, null);
					}
				}
				else if (videoParam.playCategory == PlayCategory.Litchi)
				{
					VideoPageUtil.InvokeAction(onFinish, null);
				}
			}

			/// <summary>
			/// Reports the episode's name only on success. A failed fetch leaves the previously
			/// reported name, or none, in place.
			/// </summary>
			private void GetNextEpisodeName(uint nextEpisodeId, VideoParam videoParam, Action<string> onUpdateNextVideoName)
			{
				GetEpisode(nextEpisodeId, videoParam.playType, videoParam.channelId, videoParam.albumInfo.qpId, videoParam.albumInfo.sourceCode,
				null,
				(bool isSucceed, qv_episode_info episodeInfo) =>
				{
					DordatorLog.Log("VideoPlayListEpisode.GetNextEpisodeName : " + isSucceed);
					if (isSucceed)
					{
						VideoPageUtil.InvokeAction(onUpdateNextVideoName, StringUtil.GetString(episodeInfo.name));
					}
				});
			}
		}

		/// <summary>
		/// Used only when the navigator's current album is a topic collection. It scans the
		/// collection's play menu items for the item after the one matching the playing album, and
		/// falls back to the first item.
		/// </summary>
		private class VideoPlayListTopic : VideoPlayList
		{
			public VideoPlayListTopic()
				: base(VideoPlayListType.Topic)
			{
			}

			public override void GetNextVideo(VideoParam videoParam, Action<VideoPlayData.VideoInfoData> onFinish, Action<string> onUpdateNextVideoName)
			{
				// The topic id is read from the navigator's album, while the playing video is
				// matched against videoParam.albumInfo.qpId.
				var curQpId = VideoPlayWidgetCtrl.GetVideoAlbumAbstract(mNavigator).qpId;
				DordatorLog.Log("VideoPlayListTopic.GetNextVideo : " + videoParam.playCategory + ", " + videoParam.dordatorPlayType + ", " + curQpId);

				var videoSrcStatistics = new UiVideoSrcStatistic.VideoSrcStatistic(StatisticDict.VideoSourceL1.ThreeD, StatisticDict.VideoSourceL2.autoplay, StatisticDict.VideoSourceL2.autoplay.ToString(), "vr_videoplay", "player");

				if (TVApiUtil.CheckIfTopicAlbum(curQpId.ToString()))
				{
					// nextVideo holds the first readable item as a fallback, and foundCur becomes
					// true once the playing album's item is seen.
					VideoPlayData.VideoInfoData nextVideo = null;
					var foundCur = false;
					var inputVideo = VideoPlayWidgetCtrl.GetFullVideoInfoData(mNavigator).InputVideoInfoData;

					uint totalCount = 0;
					// totalCount is the server-side item count, while localCount below is how many
					// items are already cached and can be read by offset.
					var result = VrApi.GetVrApi().QueryTotalPlayMenuItemCount(curQpId, ref totalCount);
					DordatorLog.Log("VideoPlayListTopic.GetNextVideo : QueryTotalPlayMenuItemCount : " + result + ", " + curQpId + ", " + totalCount);
					if (result == (int)DordatorErrorCodeStatus.OK)
					{
						// check local data
						uint localCount = 0;
						result = VrApi.GetVrApi().GetPlayMenuItemCount(curQpId, ref localCount);
						DordatorLog.Log("VideoPlayListTopic.GetNextVideo : GetPlayMenuItemCount : " + result + ", " + curQpId + ", " + localCount);
						if (result == (int)DordatorErrorCodeStatus.OK)
						{
							var checkOffset = 0u;
							// Reads cached items in order. When the cache runs out but the server
							// has more, it fetches and re-counts. The loop ends when every item is
							// read or a fetch adds nothing.
							while (true)
							{
								DordatorLog.Log("VideoPlayListTopic.GetNextVideo : check topic : " + checkOffset + ", " + localCount + ", " + totalCount);
								// checkOffset advances even when an item fails to read, so
								// unreadable items are skipped rather than retried.
								if (checkOffset < localCount)
								{
									// check local data
									var playMenuItem = new qv_play_menu_item();
									DordatorLog.Log("VideoPlayListTopic.GetNextVideo : GetPlayMenuItem pre");
									result = VrApi.GetVrApi().GetPlayMenuItem(curQpId, checkOffset, ref playMenuItem);
									DordatorLog.Log("VideoPlayListTopic.GetNextVideo : GetPlayMenuItem : " + result + ", " + curQpId);
									if (result == (int)DordatorErrorCodeStatus.OK)
									{
										// Example: for items A, B, C with B playing, reading C
										// after foundCur returns C at offset 2 with C's name.
										if (foundCur)
										{
											DordatorLog.LogKeyInfo("VideoPlayListTopic.GetNextVideo : found next : " + checkOffset);
											var nextUiVideo = new VideoPlayData.VideoInfoData(inputVideo.AlbumAbstract, VideoPlayData.VideoSourceType.SpecialTopicCollection, videoSrcStatistics, (int)checkOffset, -1);
											VideoPageUtil.InvokeAction(onFinish, nextUiVideo);
											VideoPageUtil.InvokeAction(onUpdateNextVideoName, playMenuItem.name);
											return;
										}
										else
										{
											if (nextVideo == null)
											{
												DordatorLog.Log("VideoPlayListTopic.GetNextVideo : save first");
												nextVideo = new VideoPlayData.VideoInfoData(inputVideo.AlbumAbstract, VideoPlayData.VideoSourceType.SpecialTopicCollection, videoSrcStatistics, (int)checkOffset, -1);
											}
											// If the playing item is the last one, foundCur ends
											// true with no successor, and the whole list answers
											// null.
											if (playMenuItem.qpId == videoParam.albumInfo.qpId)
											{
												DordatorLog.LogKeyInfo("VideoPlayListTopic.GetNextVideo : found current : " + checkOffset);
												foundCur = true;
											}
										}
									}
									else
									{
										DordatorLog.LogWarning("VideoPlayListTopic.GetNextVideo : GetPlayMenuItem : " + result + ", " + curQpId);
									}
									++checkOffset;
								}
								else if (localCount < totalCount)
								{
									// query remote data
									DordatorLog.Log("VideoPlayListTopic.GetNextVideo : QueryPlayMenuItems : pre : " + checkOffset);
									// The fetch's own result only logs a warning. Whether the scan
									// continues depends only on whether the re-read cached count
									// grew.
									result = VrApi.GetVrApi().QueryPlayMenuItems(curQpId, totalCount, 1);
									DordatorLog.Log("VideoPlayListTopic.GetNextVideo : QueryPlayMenuItems : " + result + ", " + checkOffset + "," + curQpId);
									if (result != (int)DordatorErrorCodeStatus.OK)
									{
										DordatorLog.LogWarning("VideoPlayListTopic.GetNextVideo : QueryPlayMenuItems : " + result + ", " + checkOffset + "," + curQpId);
									}
									uint newLocalCount = 0;
									result = VrApi.GetVrApi().GetPlayMenuItemCount(curQpId, ref newLocalCount);
									DordatorLog.Log("VideoPlayListTopic.GetNextVideo : GetPlayMenuItemCount AAA : " + result + ", " + checkOffset + ", " + curQpId + ", " + newLocalCount);
									// Stops if the cache did not grow, so a failing remote fetch
									// cannot loop forever.
									if (newLocalCount <= localCount)
									{
										DordatorLog.LogWarning("VideoPlayListTopic.GetNextVideo : QueryPlayMenuItems : no more");
										break;
									}
									else
									{
										localCount = newLocalCount;
									}
								}
								else
								{
									break;
								}
							}
						}
						else
						{
							DordatorLog.LogWarning("VideoPlayListTopic.GetNextVideo : GetPlayMenuItemCount : " + result + ", " + curQpId + ", " + localCount);
						}
					}
					else
					{
						DordatorLog.LogWarning("VideoPlayListTopic.GetNextVideo : QueryTotalPlayMenuItemCount : " + result + ", " + curQpId + ", " + totalCount);
					}

					DordatorLog.LogKeyInfo("VideoPlayListTopic.GetNextVideo : finish : " + foundCur + ", " + nextVideo);
					// Wraps around only when the playing album was never found. Example: items A,
					// B, C with an unrelated album playing gives A.
					if (!foundCur && (nextVideo != null))
					{
						VideoPageUtil.InvokeAction(onFinish, nextVideo);
						VideoPageUtil.InvokeAction(onUpdateNextVideoName, nextVideo.PlayMenuItem.name);
						return;
					}
				}

				// Reached when the album is not a topic, any count call fails, or the playing item
				// was last.
				VideoPageUtil.InvokeAction(onFinish, null);
			}
		}

		/// <summary>
		/// Searches the collections that contain the playing VOD album for the item after it. Its
		/// state carries across collections, so the next item can come from a later collection.
		/// </summary>
		private class VideoPlayListRelated : VideoPlayList
		{
			public VideoPlayListRelated()
				: base(VideoPlayListType.Related)
			{
			}

			public override void GetNextVideo(VideoParam videoParam, Action<VideoPlayData.VideoInfoData> onFinish, Action<string> onUpdateNextVideoName)
			{
				DordatorLog.Log("VideoPlayListRelated.GetNextVideo : " + videoParam.playCategory + ", " + videoParam.dordatorPlayType);

				// Only Dordator VOD is searched, and everything else answers null.
				if ((videoParam.playCategory == PlayCategory.Dordator) && (videoParam.dordatorPlayType == DordatorPlayType.Vod))
				{
					VideoPlayData.VideoInfoData nextVideo = null;
					var foundCur = false;
					// Holds every qpId already considered across all parent collections. An album
					// listed in several collections is only considered at its first appearance.
					var allDataSet = new HashSet<ulong>();

					uint fatherCount = 0;
					var result = VrApi.GetVrApi().GetAlbumFatherCollectionCount(videoParam.albumInfo.qpId, out fatherCount);
					DordatorLog.Log("VideoPlayListRelated.GetNextVideo : GetAlbumFatherCollectionCount : " + result + ", " + videoParam.albumInfo.qpId + ", " + fatherCount);
					if (result == (int)DordatorErrorCodeStatus.OK)
					{
						// A failed parent lookup only skips that collection, and the scan
						// continues with the next index.
						for (uint fatherIndex = 0; fatherIndex < fatherCount; ++fatherIndex)
						{
							uint playListQpId = 0;
							result = VrApi.GetVrApi().GetAlbumFatherCollection(videoParam.albumInfo.qpId, fatherIndex, out playListQpId);
							DordatorLog.Log("VideoPlayListRelated.GetNextVideo : GetAlbumFatherCollection : " + result + ", " + fatherIndex + ", " + videoParam.albumInfo.qpId + ", " + playListQpId);
							if (result == (int)DordatorErrorCodeStatus.OK)
							{
								// get playlist count
								uint totalCount = 0;
								DordatorLog.Log("VideoPlayListRelated.GetNextVideo : QueryTotalPlayMenuItemCount : pre");
								result = VrApi.GetVrApi().QueryTotalPlayMenuItemCount(playListQpId, ref totalCount);
								DordatorLog.Log("VideoPlayListRelated.GetNextVideo : QueryTotalPlayMenuItemCount : " + result + ", " + playListQpId + ", " + totalCount);
								if (result == (int)DordatorErrorCodeStatus.OK)
								{
									// check local data
									uint localCount = 0;
									result = VrApi.GetVrApi().GetPlayMenuItemCount(playListQpId, ref localCount);
									DordatorLog.Log("VideoPlayListRelated.GetNextVideo : GetPlayMenuItemCount : " + result + ", " + playListQpId + ", " + localCount);
									if (result == (int)DordatorErrorCodeStatus.OK)
									{
										// Uses the same cached-then-remote scan as the topic list,
										// with the same stop rule when a fetch adds no items.
										var checkOffset = 0u;
										while (true)
										{
											DordatorLog.Log("VideoPlayListRelated.GetNextVideo : check playlist : " + fatherIndex + ", " + checkOffset + ", " + localCount + ", " + totalCount);
											if (checkOffset < localCount)
											{
												// check local data
												var playMenuItem = new qv_play_menu_item();
												DordatorLog.Log("VideoPlayListRelated.GetNextVideo : GetPlayMenuItem pre");
												result = VrApi.GetVrApi().GetPlayMenuItem(playListQpId, checkOffset, ref playMenuItem);
												DordatorLog.Log("VideoPlayListRelated.GetNextVideo : GetPlayMenuItem : " + result + ", " + playListQpId);
												if (result == (int)DordatorErrorCodeStatus.OK)
												{
													// Example: if the playing album ends collection 0
													// and starts collection 1, its second entry is
													// skipped as a duplicate, so collection 1's second
													// item becomes the next video.
													if (allDataSet.Contains(playMenuItem.qpId))
													{
														DordatorLog.Log("VideoPlayListRelated.GetNextVideo : GetPlayMenuItem : duplicated : " + playListQpId + ", " + checkOffset + ", " + playMenuItem.qpId);
													}
													else
													{
														allDataSet.Add(playMenuItem.qpId);

														var videoSrcStatistics = new UiVideoSrcStatistic.VideoSrcStatistic(StatisticDict.VideoSourceL1.ThreeD, StatisticDict.VideoSourceL2.autoplay, StatisticDict.VideoSourceL2.autoplay.ToString(), "vr_videoplay", "player");

														// foundCur is shared across collections, so the
														// first new item after the playing album wins, even
														// in a different collection.
														if (foundCur)
														{
															DordatorLog.LogKeyInfo("VideoPlayListRelated.GetNextVideo : found next : " + fatherIndex + ", " + checkOffset);
															var nextUiVideo = new VideoPlayData.VideoInfoData(playMenuItem, videoSrcStatistics);
															VideoPageUtil.InvokeAction(onFinish, nextUiVideo);
															VideoPageUtil.InvokeAction(onUpdateNextVideoName, playMenuItem.name);
															return;
														}
														else
														{
															if (nextVideo == null)
															{
																DordatorLog.Log("VideoPlayListRelated.GetNextVideo : save first");
																nextVideo = new VideoPlayData.VideoInfoData(playMenuItem, videoSrcStatistics);
															}
															if (playMenuItem.qpId == videoParam.albumInfo.qpId)
															{
																DordatorLog.Log("VideoPlayListRelated.GetNextVideo : found current : " + fatherIndex + ", " + checkOffset);
																foundCur = true;
															}
														}
													}
												}
												else
												{
													DordatorLog.LogWarning("VideoPlayListRelated.GetNextVideo : GetPlayMenuItem : " + result + ", " + playListQpId + ", " + checkOffset);
												}

												++checkOffset;
											}
											else if (localCount < totalCount)
											{
												// query remote data
												DordatorLog.Log("VideoPlayListRelated.GetNextVideo : QueryPlayMenuItems : pre");
												result = VrApi.GetVrApi().QueryPlayMenuItems(playListQpId, totalCount, 1);
												DordatorLog.Log("VideoPlayListRelated.GetNextVideo : QueryPlayMenuItems : " + result + ", " + playListQpId);
												if (result != (int)DordatorErrorCodeStatus.OK)
												{
													DordatorLog.LogWarning("VideoPlayListRelated.GetNextVideo : QueryPlayMenuItems : " + result + ", " + playListQpId);
												}
												uint newLocalCount = 0;
												result = VrApi.GetVrApi().GetPlayMenuItemCount(playListQpId, ref newLocalCount);
												DordatorLog.Log("VideoPlayListRelated.GetNextVideo : GetPlayMenuItemCount AAA : " + result + ", " + playListQpId + ", " + newLocalCount);
												if (newLocalCount <= localCount)
												{
													DordatorLog.LogWarning("VideoPlayListRelated.GetNextVideo : QueryPlayMenuItems : no more");
													break;
												}
												else
												{
													localCount = newLocalCount;
												}
											}
											else
											{
												break;
											}
										}
									}
									else
									{
										DordatorLog.LogWarning("VideoPlayListRelated.GetNextVideo : GetPlayMenuItemCount : " + result + ", " + playListQpId + ", " + localCount);
									}
								}
								else
								{
									DordatorLog.LogWarning("VideoPlayListRelated.GetNextVideo : QueryTotalPlayMenuItemCount : " + result + ", " + playListQpId + ", " + totalCount);
								}
							}
							else
							{
								DordatorLog.LogWarning("VideoPlayListRelated.GetNextVideo : GetAlbumFatherCollection : " + result + ", " + fatherIndex + ", " + videoParam.albumInfo.qpId + ", " + playListQpId);
							}
						}
					}
					else
					{
						DordatorLog.LogWarning("VideoPlayListRelated.GetNextVideo : GetAlbumFatherCollectionCount : " + result + ", " + videoParam.albumInfo.qpId + ", " + fatherCount);
					}

					DordatorLog.LogKeyInfo("VideoPlayListRelated.GetNextVideo : finish : " + foundCur + ", " + nextVideo);
					// With the playing album never found, the first unique item from any
					// collection is used. If it was found but had no successor, null is returned.
					if (!foundCur && (nextVideo != null))
					{
						VideoPageUtil.InvokeAction(onFinish, nextVideo);
						VideoPageUtil.InvokeAction(onUpdateNextVideoName, nextVideo.PlayMenuItem.name);
						return;
					}
				}

				VideoPageUtil.InvokeAction(onFinish, null);
			}
		}

		/// <summary>
		/// Last list before the search ends: suggests a guess-like album related to the playing VOD
		/// album.
		/// </summary>
		private class VideoPlayListFavorite : VideoPlayList
		{
			public VideoPlayListFavorite()
				: base(VideoPlayListType.Favorite)
			{
			}

			public override void GetNextVideo(VideoParam videoParam, Action<VideoPlayData.VideoInfoData> onFinish, Action<string> onUpdateNextVideoName)
			{
				DordatorLog.Log("VideoPlayListFavorite.GetNextVideo : " + videoParam.playCategory + ", " + videoParam.dordatorPlayType);

				if ((videoParam.playCategory == PlayCategory.Dordator) && (videoParam.dordatorPlayType == DordatorPlayType.Vod))
				{
					int albumCount = 0;
					// The count is requested for the playing album's channel and qpId, and then
					// the items are read by index.
					var result = VRServiceManager.GetTVApiService().GetGuessLikeAlbumsCount(videoParam.albumInfo.chnId, videoParam.albumInfo.qpId, ref albumCount);
					DordatorLog.Log("VideoPlayListFavorite.GetNextVideo : GetGuessLikeAlbumsCount : " + result + ", " + albumCount);
					if (result == (int)DordatorErrorCodeStatus.OK)
					{
						// Returns the first entry that loads, skipping failed indexes. A count of
						// 0 or a failed count call gives null.
						for (uint i = 0; i < albumCount; ++i)
						{
							var albumAbstract = new UiAlbumAbstract();
							result = VRServiceManager.GetTVApiService().GetGuessLikeAlbumInfo(i, ref albumAbstract, false);
							DordatorLog.Log("VideoPlayListFavorite.GetNextVideo : GetGuessLikeAlbumInfo : " + result + ", " + i + ", " + albumAbstract.qpId + ", " + albumAbstract.name);
							if (result == (int)DordatorErrorCodeStatus.OK)
							{
								var videoSrcStatistics = new UiVideoSrcStatistic.VideoSrcStatistic(StatisticDict.VideoSourceL1.ThreeD, StatisticDict.VideoSourceL2.autoplay, StatisticDict.VideoSourceL2.autoplay.ToString(), "vr_videoplay", "player");

								// The episode and extra index are -1, so no particular episode of
								// the suggested album is chosen.
								var nextVideo = new VideoPlayData.VideoInfoData(albumAbstract, VideoPlayData.VideoSourceType.RelatedVideo, videoSrcStatistics, -1, -1);
								VideoPageUtil.InvokeAction(onFinish, nextVideo);
								VideoPageUtil.InvokeAction(onUpdateNextVideoName, albumAbstract.name);
								return;
							}
						}
					}
				}

				VideoPageUtil.InvokeAction(onFinish, null);
			}
		}
	}
}
