/*
 * Supplies gift lists and gift-sending operations for the gift-giving widget. Every service call
 * runs as a task on the TVAPI thread pool, and its result comes back through a completion
 * delegate. RequestWidgetData queues either GetPackageData for the knapsack or GetGiftList for the
 * other types, and OnGetGiftList passes any non-null list to RequestDataDone. GetGiftList and
 * QueryUserInfo both load RoleInfo and set _RoleInfoReady, which IsBadge and IsGuard read to
 * decide which exclusive gifts appear. _PackageData keeps the last loaded inventory for later
 * lookups and count updates.
 */
using frame8.Logic.Misc.Other.Extensions;
using System;
using System.Collections.Generic;
using UnityEngine;
using VRThreadPool;
using static ValleTra.DordatorVideo;

namespace ValleTra.ThreeD
{
	public class GiftGivingWidgetModel : BaseWidgetModel
	{
		public class ReqParam
		{
			/// <summary>
			/// Chooses the path in RequestWidgetData: Knapsack loads the inventory, and any other
			/// value is cast to int and sent as the list type to GetQueryBuyGiftList.
			/// </summary>
			public GiftType giftType;
            /// <summary>
            /// Passed to the gift-list and role-info queries; the knapsack path never reads it.
            /// </summary>
            public long roomId;
		}

		public class RetParam
		{
			/// <summary>
			/// Holds 0 or whatever the service wrote through its ref argument, or 1001 when the
			/// service call's own return value is nonzero.
			/// </summary>
			public int retCode;
			public bool isContinous;
		}

		/// <summary>
		/// Values are not contiguous because each non-Knapsack value is passed on as an int list
		/// type; Knapsack only selects the inventory path inside this class.
		/// </summary>
		public enum GiftType
		{
			Routine = 0,
			Exclusive = 1,
            Luxury = 4,
			Knapsack = 999
		}

		public interface IGiftData
		{
			bool IsPackageGift();
			GiftType GetGiftType();
			string GetName();
			float GetPrice();
			int GetProductId();
			int GetEffectNum();
			string GetUrl();
			bool IsVrGift();
			string GetBlockName();
		}

		/// <summary>
		/// Adapts a purchasable gift record to IGiftData, keeping the tab type it was requested
		/// under and the widget's block name at construction time.
		/// </summary>
		public class GiftData : IGiftData
		{
            public string BlockName;
			private GiftType type;
			public qv_lanlario_gift_buy giftData;
			public GiftData(qv_lanlario_gift_buy data, GiftType gType, string blockName) {
				giftData = data;
				type = gType;
                BlockName = blockName;
			}
			public bool IsPackageGift() {
				return false;
			}
			public GiftType GetGiftType() {
				return type;
			}
			public string GetName() {
				return giftData.name;
			}
			public float GetPrice() {
				return giftData.price;
			}
			public int GetProductId() {
				return giftData.product_id;
			}
			public int GetEffectNum() {
				return giftData.effect_num;
			}
			public string GetUrl() {
				return giftData.pic_png;
			}
			/// <summary>
			/// Reports true when is_virtual_dressing equals 0 and false for any other value.
			/// </summary>
			public bool IsVrGift() {
				return giftData.is_virtual_dressing == 0;
			}
            public string GetBlockName()
            {
                return BlockName;
            }
		}

		/// <summary>
		/// Adapts an inventory record to IGiftData; it always reports Knapsack as its type, is
		/// never a VR gift, and takes its name and picture from the entity fields.
		/// </summary>
		public class PackageGiftData : IGiftData
		{
            public string BlockName;
			public qv_lanlario_gift_package packgeGiftData;
            public PackageGiftData(qv_lanlario_gift_package data, string blockName)
			{
				packgeGiftData = data;
                BlockName = blockName;
			}
			public bool IsPackageGift() {
				return true;
			}
			public GiftType GetGiftType() {
				return GiftType.Knapsack;
			}
			
			public string GetName() {
				return packgeGiftData.entity_name;
			}
			public float GetPrice() {
				return packgeGiftData.price;
			}
			public int GetProductId() {
				return packgeGiftData.product_id;
			}
			public int GetEffectNum() {
				return packgeGiftData.effect_num;
			}
			public string GetUrl() {
				return packgeGiftData.entity_pic2;
			}
			public bool IsVrGift() {
				return false;
			}
            public string GetBlockName()
            {
                return BlockName;
            }
		}
		
		/// <summary>
		/// RequestWidgetData checks this pool first, and a hit answers at once with no service
		/// call.
		/// </summary>
		private Dictionary<GiftType, List<GiftData>> _DataPool = new Dictionary<GiftType, List<GiftData>> ();
		private List<PackageGiftData> _PackageData = new List<PackageGiftData>();

		/// <summary>
		/// Once true, GetGiftList stops re-querying RoleInfo, and IsBadge and IsGuard stop
		/// returning false.
		/// </summary>
		private bool _RoleInfoReady = false;
		public qv_user_role_info RoleInfo = new qv_user_role_info();

		public string BlockName = string.Empty;

		public override void RequestWidgetData (Navigator nav, WidgetType requestWidget, object requestParam)
		{
			base.RequestWidgetData (nav, requestWidget, requestParam);

			// A requestParam that is not a ReqParam throws InvalidCastException here; a null one
			// passes the cast and throws on the giftType read.
			var reqParam = (ReqParam)requestParam;
			List<GiftData> outList = null;
			if (_DataPool.TryGetValue (reqParam.giftType, out outList)) {
				RequestDataDone (outList);
				return;
			}

			// reqParam is handed over as task state and read back as obj inside the worker
			// delegate.
			ClientHandle clientid = VRServiceManager.GetThreadPoolManagerService ().QueueUserTask (ThreadPoolType.TVAPI, 
                delegate(object obj) {
                    var param = (ReqParam)obj;
                    if (param.giftType == GiftType.Knapsack)
                    {
                        return GetPackageData();
                    }
                    return GetGiftList(param.roomId, param.giftType);
			    }, 
                delegate(ClientHandle clientID, TaskStatus taskstatus, System.Object ret) {
						OnGetGiftList (clientID, taskstatus, ret);
			    }, 
			    "GiftGivingWidgetModel::GetGiftList", reqParam);
		}

        public bool IsBadge
        {
            get
            {
                if(!_RoleInfoReady)
                {
                    return false;
                }
                int badgeLevel = (int)RoleInfo.badgeLevel;
                // Only badge levels 1 to 7 count: a level of 0 or 8 gives false.
                return ( badgeLevel >= 1 && badgeLevel <= 7);
            }
        }

        public bool IsGuard
        {
            get
            {
                if(!_RoleInfoReady)
                {
                    return false;
                }
                int guardLevel = (int)RoleInfo.guardLevel;
                // Only guard levels 1 to 3 count: a level of 0 or 4 gives false.
                return ( guardLevel >= 1 && guardLevel <= 3);
            }
        }

        /// <summary>
        /// Sends a purchased gift on a pool thread; the callback receives a boxed RetParam, and
        /// isContinuous is only echoed back into it unchanged.
        /// </summary>
        public void BuyAndGiveGift(long userId, string productId, int num, long roomId, bool isContinuous, Action<object> callback)
        {
			VRServiceManager.GetThreadPoolManagerService ().QueueUserTask (ThreadPoolType.TVAPI, 
                delegate(object obj) {
					var retCode = 0;
					var ret = VRServiceManager.GetTVApiService ().BuyGiveGift (userId, productId.ToString(), num, roomId, ref retCode);

					// Any nonzero return replaces the retCode the service wrote, so callers see
					// 1001 rather than the service's detail code.
					if (ret != 0) {
						retCode = 1001;
					}

					return new RetParam(){ retCode = retCode, isContinous = isContinuous };
				},
				delegate(ClientHandle clientId, TaskStatus taskstatus, object ret) {
                    callback(ret);
				}, 
				"GiftGivingWidgetModel.BuyAndGiveGift", null);
        }

        /// <summary>
        /// Same flow as BuyAndGiveGift for an inventory gift; local inventory counts are not
        /// changed here, and UpdatePackageData does that separately.
        /// </summary>
        public void GivePackageGift(long userId, string productId, int num, long roomId, bool isContinuous, Action<object> callback)
        {
            VRServiceManager.GetThreadPoolManagerService().QueueUserTask(ThreadPoolType.TVAPI,
                delegate(object obj) {
                    var retCode = 0;
                    var ret = VRServiceManager.GetTVApiService().GivePackageGift(userId, productId.ToString(), num, roomId, ref retCode);

                    if (ret != 0)
                    {
                        retCode = 1001;
                    }

                    return new RetParam() { retCode = retCode, isContinous = isContinuous };
                },
                delegate(ClientHandle clientId, TaskStatus taskstatus, object ret) {
                    callback(ret);
                },
                "GiftGivingWidgetModel.GivePackageGift", null);
        }

        /// <summary>
        /// Runs on a pool thread and may load RoleInfo first, so the badge and guard checks below
        /// see the role info when the query succeeds.
        /// </summary>
        public List<GiftData> GetGiftList(long roomId, GiftType type)
        {
            if (!_RoleInfoReady)
            {
                var retcode = VRServiceManager.GetTVApiService().QueryUserRoleInfo(roomId, out RoleInfo);
                if (retcode == 0)
                {
                    _RoleInfoReady = true;
                }
            }

            List<GiftData> outList = new List<GiftData>();
            List<qv_lanlario_gift_buy> lanlarioGiftBuy = new List<qv_lanlario_gift_buy>();
			VRServiceManager.GetTVApiService ().GetQueryBuyGiftList (roomId, (int)type, out lanlarioGiftBuy);


            for (int i = 0; i < lanlarioGiftBuy.Count; i++)
            {
                // Exclusive gifts are filtered by role: sub_type 1 needs a badge, sub_type 2 needs
                // a guard, and other sub_types are dropped; for example, with badge level 3 and
                // guard level 0, only sub_type 1 gifts are kept.
                if (type == GiftType.Exclusive)
                {
                    var gift = lanlarioGiftBuy[i];
                    if (IsBadge && gift.sub_type == 1)
                    {
                        outList.Add(new GiftData(gift, type, BlockName));
                    }
                    if (IsGuard && gift.sub_type == 2)
                    {
                        outList.Add(new GiftData(gift, type, BlockName));
                    }
                }
                else
                {
                    outList.Add(new GiftData(lanlarioGiftBuy[i], type, BlockName));
                }
            }

            return outList; 
        }

        /// <summary>
        /// A null result produces no RequestDataDone call at all.
        /// </summary>
        void OnGetGiftList(ClientHandle clientid, TaskStatus status, object ret )
		{
			if(ret != null )
			{
                RequestDataDone(ret);
            }
        }

        /// <summary>
        /// itemIndex must lie within the last loaded inventory; for example, a total of 5 after
        /// giving 2 becomes 3, and nothing stops it from going below zero.
        /// </summary>
        public void UpdatePackageData(int itemIndex, int itemNum)
        {
            _PackageData[itemIndex].packgeGiftData.total_num = _PackageData[itemIndex].packgeGiftData.total_num - itemNum;
        }

        /// <summary>
        /// Runs on a pool thread, reloads the whole inventory into _PackageData and logs how many
        /// entries came back.
        /// </summary>
        private List<PackageGiftData> GetPackageData()
        {
            List<qv_lanlario_gift_package> packageInfoList = new List<qv_lanlario_gift_package>();
            VRServiceManager.GetTVApiService().GetQueryPackageGiftList(out packageInfoList);
            DordatorLog.LogKeyInfo("---GiftGivingWidgetModel:GetQueryPackageGiftList---count:"+packageInfoList.Count);

            _PackageData.Clear();
            for ( int i=0; i<packageInfoList.Count; i++)
            {
                // Entries are cleared before each inventory load, and the returned list is the
                // shared field itself.
                _PackageData.Add(new PackageGiftData(packageInfoList[i], BlockName));
            }

            return _PackageData;
        }

        /// <summary>
        /// Guards the ready check and the queueing in QueryUserInfo, as well as the flag write in
        /// its completion.
        /// </summary>
        private object _RoleInfoLock = new object();
        /// <summary>
        /// When role info is already loaded, the callback gets 0 synchronously on the calling
        /// thread; otherwise it gets the service return code once the queued query completes, and
        /// the completion also marks the info ready.
        /// </summary>
        public void QueryUserInfo(long roomId, Action<int> callback)
        {
            lock (_RoleInfoLock)
            {
                if (!_RoleInfoReady)
                {
                    VRServiceManager.GetThreadPoolManagerService().QueueUserTask(ThreadPoolType.TVAPI,
                        delegate(object obj) {
                            var retCode = VRServiceManager.GetTVApiService().QueryUserRoleInfo(roomId, out RoleInfo);
                            return retCode;
                        },
                        delegate (ClientHandle clientId, TaskStatus status, object ret) {
                            lock (_RoleInfoLock)
                            {
                                _RoleInfoReady = true;
                            }
                            if (callback != null)
                            {
                                // ret is the int returned by the worker delegate, so it unboxes
                                // directly.
                                int retCode = (int)ret;
                                callback(retCode);
                            }
                        },
                        "GiftGivingWidgetModel::QueryUserInfo", null);
                }
                else
                {
                    if (callback != null)
                    {
                        callback(0);
                    }
                }
            }
        }

        /// <summary>
        /// Fetches the remaining balance on a pool thread; the callback is called without a null
        /// check, so it must be supplied.
        /// </summary>
        public void QueryQiDouRemainder(Action<int> callback)
        {
			VRServiceManager.GetThreadPoolManagerService ().QueueUserTask (ThreadPoolType.TVAPI,
				delegate(object obj) {
					qv_int_value ret = new qv_int_value ();
					VRServiceManager.GetTVApiService ().QueryQiDouRemainder(ref ret);
                    return ret.intValue;
				}, 
				delegate(ClientHandle clientId, TaskStatus status, object ret) {
					int intValue = (int)ret;
					callback(intValue);
				}, 
				"GiftGivingWidgetModel::QueryQiDouRemainder", null);
        }

        /// <summary>
        /// Looks up an effect URL for a product and count; the worker returns null on a nonzero
        /// result, and the callback then receives an empty string.
        /// </summary>
        public void GetEffectUrl(int productId, int num, Action<string> callback)
        {
            ClientHandle clientId = VRServiceManager.GetThreadPoolManagerService().QueueUserTask(ThreadPoolType.TVAPI,
                delegate(object obj) {
					var urlValue = new qv_pchar_wrapper ();
					var giftTagListValue = new qv_int64_value ();
					int ret = VRServiceManager.GetTVApiService().GetEffectUrl(productId.ToString(), num, ref urlValue, ref giftTagListValue);
                    return ret == 0 ? StringUtil.GetString(urlValue.pchar) : null;
				}, 
				delegate(ClientHandle clientid, TaskStatus taskStatus, object ret) {
					// The callback is passed to RegisterEventAction rather than called directly
					// from the task completion.
					VRServiceManager.GetGameObjectService().RegisterEventAction(0,
						delegate (object obj) {
						if (ret != null)
						{
							callback ((string)ret);
						} else
						{
							callback (string.Empty);
						}
					}, null, false);
				}, 
				string.Empty, null);
        }

        /// <summary>
        /// Searches only the last loaded inventory and returns the first matching entry's
        /// total_num, or 0 when nothing is loaded or no entry matches.
        /// </summary>
        public int GetPackageItemCount(int productId)
        {
            var packageData = _PackageData.Find(c => { return c.packgeGiftData.product_id == productId; });
            if (packageData != null)
            {
                return packageData.packgeGiftData.total_num;
            }
            return 0;
        }
	}
}
