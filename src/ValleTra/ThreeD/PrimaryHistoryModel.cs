/*
 * Fetches the home screen's recent play history from the TV API on background thread-pool tasks
 * and passes it to the widget framework. Each request clears the shared HistoryAlbums first. A
 * queued task then reads the total count and caps it at mHistoryMaxSize. Its completion callback
 * either loads the details of each capped record or reports the empty result through
 * RequestDataDone. Both reporting paths pass the same mAlbumsObj instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ValleTra.ThreeD
{
	public class PrimaryHistoryModel : BaseWidgetModel
	{
		/// <summary>
		/// Upper bound on how many records are queried and kept; activeCount is clamped to it.
		/// </summary>
		private uint mHistoryMaxSize = 2; // 限制拿播放记录的数量

		/// <summary>
		/// One result object is reused across requests, so listeners receive the same instance,
		/// refilled each time.
		/// </summary>
		private HistoryAlbums mAlbumsObj = new HistoryAlbums();

		public class HistoryAlbums
		{
			public uint totalCount;

			public uint activeCount;

			public List<UiAlbumAbstract> albumInfos;
		}

		public override void RequestDataDone(object responseData)
		{
			base.RequestDataDone(responseData);
		}

		public override void RequestWidgetData(Navigator nav, WidgetType requestWidget, object requestParam)
		{
			base.RequestWidgetData(nav, requestWidget, requestParam);

			// Clearing first means a request that stops before counting leaves zero counts and no
			// album list, not the previous results.
			Reset ();

			RequestData ();
		}

		private void Reset()
		{
			mAlbumsObj.activeCount = 0;
			mAlbumsObj.totalCount = 0;
			mAlbumsObj.albumInfos = null;
		}

		// 请求数据
		private void RequestData()
		{
			// Runs when the count task finishes and reads its param as a status. On zero with
			// records, it goes straight on to load their details; on zero with none, it reports
			// the empty result. Any other status ends the request here.
			Action<VRThreadPool.ClientHandle, VRThreadPool.TaskStatus, object> RequestAlbumsCount = (VRThreadPool.ClientHandle ch, VRThreadPool.TaskStatus ts, object param) => {
				int status = (int)param;
				if (0 == status) {
					if (mAlbumsObj.activeCount > 0) {
						GetAlbumInfo (null);
					} else {
						RequestDataDone (mAlbumsObj);
					}
				}
			};

			VRServiceManager.GetThreadPoolManagerService().QueueUserTask(ThreadPoolType.PrimaryHistory, GetRecordAlbumCount, RequestAlbumsCount, "PrimaryHistoryModel.GetRecordAlbumCount", null);
		}

		/// <summary>
		/// 从原生获取历史播放信息
		/// </summary>
		private void RequestAlbums()
		{
			VRServiceManager.GetThreadPoolManagerService().QueueUserTask(ThreadPoolType.TVAPI, GetAlbumInfo, null, "PrimaryHistoryModel.GetAlbumInfo", null);
		}

		// 取得总记录数
		private object GetRecordAlbumCount(object param)
		{
			qv_album_count count = new qv_album_count ();

			// A non-positive total stops before querying anything and returns -1, leaving
			// mAlbumsObj as Reset left it.
			int total = (int)VRServiceManager.GetTVApiService().GetTotalRecordAlbumCount();
			if (total <= 0)
			{
				DordatorLog.LogError("GetTotalRecordAlbumCount: total = " + total);
				return -1;
			}

			VRServiceManager.GetTVApiService().QueryRecordAlbum(mHistoryMaxSize);

			int status = VRServiceManager.GetTVApiService().GetRecordAlbumCount(ref count);
			if (0 == status)
			{
				mAlbumsObj.totalCount = count.count;
				// Clamps to mHistoryMaxSize: a total of 5 gives activeCount 2, and a total of 1
				// gives 1.
				mAlbumsObj.activeCount = (mAlbumsObj.totalCount > mHistoryMaxSize) ? mHistoryMaxSize : mAlbumsObj.totalCount;

				DordatorLog.LogKeyInfo("PrimaryHistoryModel>>>>>GetRecordAlbumCount: totalCount = " + mAlbumsObj.totalCount);
			}
			else
			{
				DordatorLog.LogError("PrimaryHistoryModel>>>>>GetRecordAlbumCount: status = " + status);
			}

			return status;
		}

		/// <summary>
		/// 从原生获取历史播放中的各种信息
		/// </summary>
		private object GetAlbumInfo(object obj)
		{
			int status = 0;

			mAlbumsObj.albumInfos = new List<UiAlbumAbstract> ();

			// Starts at the requested count and drops by one for each record that fails. For
			// example, with 2 requested and index 1 failing, one album remains and activeCount
			// becomes 1. Successful items are appended in order, so after a failure, list
			// positions no longer match record indexes.
			uint successAlbumCount = mAlbumsObj.activeCount;
			for (uint i = 0; i < mAlbumsObj.activeCount; i++)
			{
				UiAlbumAbstract item = new UiAlbumAbstract ();

				status = VRServiceManager.GetTVApiService().GetRecordAlbumInfo(i, ref item);
				if (0 == status)
				{
					mAlbumsObj.albumInfos.Add(item);

					DordatorLog.LogKeyInfo("PrimaryHistoryModel>>>>>> GetAlbumInfo : " + item.name);
				}
				else
				{
					DordatorLog.LogError("PrimaryHistoryModel>>>>>> GetAlbumInfo, status = " + status);
                    --successAlbumCount;
					continue;
				}
			}
            mAlbumsObj.activeCount = successAlbumCount;
			RequestDataDone (mAlbumsObj);

			return null;
		}
	}


}
