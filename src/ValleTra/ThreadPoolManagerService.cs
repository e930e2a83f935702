/*
 * Owns one VRThreadPool.ThreadPool per ThreadPoolType and routes queue and cancel calls to the
 * pool for a given type. The pools are created, and their threads started, in the constructor;
 * Initialize only sets the flag. All pools are shut down through DestroyPool when the game-object
 * service raises EVENT_ON_DESTROY_EVERYTHING, or when DestoryAllPool is called.
 */
using System;
using System.Collections.Generic;


using VRThreadPool;

using System.Threading;
using ThreadPool = VRThreadPool.ThreadPool;

namespace ValleTra
{
    /// <summary>
    /// 线程池的配置
    /// </summary>
    public class ThreadPoolConfig
    {
        //线程池类型
        public ThreadPoolType Type;
        //最大线程数
        public int MaxCount;
        //最小线程数
        public int MinCount;
        //线程等级
        public ThreadPriority Priority;

        /// <summary>
        /// Plain holder for one pool's type, maximum, minimum and priority, passed unchanged to the
        /// ThreadPool constructor.
        /// </summary>
        public ThreadPoolConfig(ThreadPoolType type, int maxCount, int minCount, ThreadPriority priority)
        {
            Type = type;
            MaxCount = maxCount;
            MinCount = minCount;
            Priority = priority;
        }

    }

    public class ThreadPoolManagerService : VRService
    {
        private List<ThreadPoolConfig> mConfigList;

        private Dictionary<ThreadPoolType, ThreadPool> mThreadPoolDic;

        /// <summary>
        /// Reached through Create. Construction starts seven pools at once: their minimum counts
        /// add up to 10 worker threads, plus one scheduler thread per pool.
        /// </summary>
        protected ThreadPoolManagerService()
        {
            mConfigList = new List<ThreadPoolConfig>();
            mConfigList.Add(new ThreadPoolConfig(ThreadPoolType.PosterImage, 4, 2, ThreadPriority.Normal));  /*海报板块初始化跟4个线程*/
            mConfigList.Add(new ThreadPoolConfig(ThreadPoolType.TVAPI, 12, 2, ThreadPriority.AboveNormal));   /*TVApi的线程跟12个线程*/
            mConfigList.Add(new ThreadPoolConfig(ThreadPoolType.Login, 4, 2, ThreadPriority.AboveNormal));  //登陆模块的线程池  /*登陆用到的线程4个*/
            // IO has a maximum of 100 and a minimum of 1: the pool adds a worker for each queued
            // task while none is idle and shrinks back toward 1 at each cleanup.
            mConfigList.Add(new ThreadPoolConfig(ThreadPoolType.IO, 100, 1, ThreadPriority.Normal)); //文件 IO 读写的线程池  /*文件IO的线程100个*/
            mConfigList.Add(new ThreadPoolConfig(ThreadPoolType.AssetDownload, 2, 1, ThreadPriority.BelowNormal)); //资源下载的线程池  /*资源下载的线程跟我2个*/
            mConfigList.Add(new ThreadPoolConfig(ThreadPoolType.PrimaryHistory, 2, 1, ThreadPriority.BelowNormal)); /*主页历史从线程跟我2个*/
            mConfigList.Add(new ThreadPoolConfig(ThreadPoolType.VideoPlay, 4, 1, ThreadPriority.AboveNormal)); /* 视频的线程4个*/

            mThreadPoolDic = new Dictionary<ThreadPoolType, ThreadPool>();
            for (int i = 0; i < mConfigList.Count; ++i)
            {
                // Dictionary.Add on the next line throws on a repeated type, so each
                // ThreadPoolType may appear only once in mConfigList.
                ThreadPool pool = new ThreadPool(mConfigList[i].Type.ToString(), mConfigList[i].MaxCount, mConfigList[i].MinCount, mConfigList[i].Priority);
                mThreadPoolDic.Add(mConfigList[i].Type, pool);
            }
            
            VRServiceManager.GetGameObjectService().RegisterEventAction(GameObjectService.EventType.EVENT_ON_DESTROY_EVERYTHING, (param) =>
            {
                DestoryAllPool();
            }, null, false);
        }

        public static ThreadPoolManagerService Create()
        {
            return new ThreadPoolManagerService();
        }

        public override int Initialize(object param)
        {
            mIsInitialized = true;
            return Status.Succeeded;
        }

        public override int Uninitialize()
        {
            mIsInitialized = false;
            return Status.Succeeded;
        }

        private ThreadPool GetThreadPool(ThreadPoolType poolType)
        {
            //尝试是返回一个线程池,不可设置线程的优先级
            ThreadPool out_ThreadPool = null;
            // A type with no configured pool yields null.
            mThreadPoolDic.TryGetValue(poolType, out out_ThreadPool);
            return out_ThreadPool;
        }

        //向线程池插入任务,回调带回 处理的结果

        public ClientHandle QueueUserTask(ThreadPoolType poolType, UserTask userTask, Action<ClientHandle, TaskStatus, object> userTaskCallback, string taskName, object userTaskParam = null)
        {
            // Returns null when the pool is being destroyed; for a type with no pool,
            // GetThreadPool returns null and the call below throws NullReferenceException.
            ClientHandle result = null;
            ThreadPool pool = GetThreadPool(poolType);
            result = pool.QueueUserTask(userTask, userTaskCallback, taskName, userTaskParam);
            return result;
        }

        //撤销之前线程池中发送的请求

        public void CancelUserTask(ThreadPoolType poolType, ClientHandle clientToken)
        {
            // The token must come from a task queued on the same pool type; any other pool
            // searches only its own queue and workers and does nothing.
            ThreadPool pool = GetThreadPool(poolType);
            pool.CancelUserTask(clientToken);
        }

        /// <summary>
        /// Destroyed pools stay in mThreadPoolDic, so later QueueUserTask calls still reach them
        /// and get a null token.
        /// </summary>
        public void DestoryAllPool()
        {
            var enumerator = mThreadPoolDic.GetEnumerator();
            while (enumerator.MoveNext())
            {
                enumerator.Current.Value.DestroyPool();
            }
            enumerator.Dispose();
        }



    }
}
