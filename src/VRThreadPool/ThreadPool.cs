/*
 * Runs queued delegates on a bounded set of long-lived worker threads and hands each result to a
 * callback through the game-object service's EVENT_ON_UPDATE event. QueueUserTask puts a
 * TaskHandle on ReadyQueue and wakes a scheduler thread. The scheduler gives the head of the queue
 * to a worker in the completed state, or starts a new worker while the pool is below MAX. Each
 * worker runs its handle once, marks itself completed, and blocks on its own event until it is
 * handed another task or sees the aborted state and exits. About once a minute the scheduler calls
 * CleanupPool, which times out long simple tasks, drops aborted workers and keeps the worker count
 * near MIN; CancelUserTask and DestroyPool stop work through the same aborted state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using ValleTra;
using UnityEngine;
using ThreadPriority = System.Threading.ThreadPriority;

namespace VRThreadPool
{
    /// <summary>
    /// 线程池类
    /// </summary>
    public class ThreadPool
    {
        #region 线程池配置字段
        //设置MAX 线程数量
        private int MAX = 8;
        /// <summary>
        /// MAX and MIN default to 8 and 3 and are replaced only by positive constructor arguments;
        /// MIN is the count that CleanupPool trims down to and refills up to.
        /// </summary>
        private int MIN = 3;
        private ThreadPriority mThreadPriority = ThreadPriority.Normal; //线程池默认为普通优先级
        private string mPoolName = System.String.Empty; //线程池名字
        private const int MIN_WAIT = 10; //清理线程的时候检查线程是否合格

        #endregion

        /// <summary>
        /// Only tasks whose token has IsSimpleTask set are held to this limit: CleanupPool cancels
        /// them once they have been processing for more than 15 000 ms.
        /// </summary>
        private const int MAX_WAIT = 15 * 1000;//清理线程的时候检查线程是否合格
        /// <summary>
        /// The scheduler compares this against the time of its last cleanup, so CleanupPool runs at
        /// most once per 60 000 ms.
        /// </summary>
        private const int CLEANUP_INTERVAL = 1000 * 60;  //每隔60秒清理一次线程

        private const int SCHEDULING_INTERVAL = 10; //调度间隔

        #region 定义内部类 总是由线程池管理器固定维护的单个线程
        /// <summary>
        /// A worker goes notstarted, processing, completed, and back to notstarted each time the
        /// scheduler reuses it; aborted is final and makes the worker thread leave its loop.
        /// </summary>
        private enum TaskState
        {
            /// <summary>
            /// 由线程池新建的任务
            /// </summary>
            notstarted,

            /// <summary>
            /// 任务处理中
            /// </summary>
            processing,

            /// <summary>
            /// 任务处理完毕
            /// </summary>
            completed,

            /// <summary>
            /// 该线程强制终止
            /// </summary>
            aborted
        }

        /// <summary>
        /// One queued call: the delegate, its argument, the completion callback, and the token the
        /// client gets back to cancel it. A null task marks a handle that was cancelled while still
        /// queued.
        /// </summary>
        private class TaskHandle
        {

            public ClientHandle Token;
            public UserTask task;

            public object param;

            public Action<ClientHandle, TaskStatus, object> callback;

        }

        /// <summary>
        /// One worker thread plus the handle it is running or last ran; taskState, taskHandle and
        /// startTime are changed while holding a lock on the item itself.
        /// </summary>
        private class TaskItem
        {
           
            public TaskHandle taskHandle;//任务处理的句柄
            public Thread handler;//任务线程的句柄
            public AutoResetEvent mTaskEvent = new AutoResetEvent(false); //任务单个调用的时候 重新激活线程
            public TaskState taskState;

            /// <summary>
            /// Holds DateTime.MaxValue while idle, so DateTime.Now minus it is negative and the
            /// timeout check in CleanupPool never picks an idle worker.
            /// </summary>
            public DateTime startTime = DateTime.MaxValue;
        }
        #endregion

        #region 成员字段

        //等待处理的任务队列
        private Queue<TaskHandle> ReadyQueue;

        /// <summary>
        /// Every worker the scheduler may hand tasks to; guarded by criticalLock, and an item
        /// leaves it only through CleanupPool or DestroyPool.
        /// </summary>
        private List<TaskItem> Pool;

        //线程锁
        private readonly object syncLock = new object();
        /// <summary>
        /// Where locks nest they are taken as syncLock, then criticalLock, then an individual
        /// TaskItem, which is the order the scheduler and CancelUserTask use; syncLock guards
        /// ReadyQueue and the destroy flag.
        /// </summary>
        private readonly object criticalLock = new object();

        //任务调度
        private Thread taskScheduler = null;
        //任务调度使用的Event
        private AutoResetEvent mQueueEvent = new AutoResetEvent(false);

        /// <summary>
        /// Set once by DestroyPool and never cleared: the scheduler exits when it sees it, and
        /// QueueUserTask refuses new work from then on.
        /// </summary>
        private bool mWaitDestroyThreadPool = false;
        #endregion

        /// <summary>
        /// Zero or negative counts keep the defaults; for example ("IO", 100, 1) gives MAX 100 and
        /// MIN 1. The MIN workers and the scheduler thread are started before the constructor
        /// returns.
        /// </summary>
        public ThreadPool(string poolName = "", int maxThreadCount = 0, int minThreadCount = 0, ThreadPriority priority = ThreadPriority.Normal)
        {

            this.mPoolName = poolName;
            if (maxThreadCount > 0)
                MAX = maxThreadCount;

            if (minThreadCount > 0)
                MIN = minThreadCount;

            mThreadPriority = priority;

            InitializeThreadPool();
        }

        /// <summary>
        /// 初始化线程池
        /// </summary>
        private void InitializeThreadPool()
        {
            ReadyQueue = new Queue<TaskHandle>();
            Pool = new List<TaskItem>();

            // The MIN workers exist before the scheduler starts, so the first queued tasks can be
            // handed to one of them instead of creating a thread.
            InitPoolWithMinCapacity();

            // Captured by the scheduler lambda and only read or reset on the scheduler thread.
            DateTime LastCleanup = DateTime.Now;
            /*
            *******************************
            主线程调度
            首先选择空闲的线程来处理 
            如果没有 再新建一个线程
            *******************************
            */

            taskScheduler = new Thread(() =>
            {
                // The loop ends only when DestroyPool has set mWaitDestroyThreadPool; each pass
                // dispatches what it can, then either cleans up or blocks on mQueueEvent.
                while (true)
                {
                    lock (syncLock)
                    {
                        // DestroyPool clears the queue and sets this flag under the same syncLock,
                        // so a pass sees either both changes or neither.
                        if (mWaitDestroyThreadPool == true)
                        {
                            DordatorLog.LogError("thread pool " + mPoolName + "'s taskScheduler is aborted safely");
                            break;
                        }

                        #region 获取一个新的可用的 工作线程  并初始化该线程
                        //先查看是否有取消的任务
                        while (ReadyQueue.Count > 0 && ReadyQueue.Peek().task == null)
                        {
                            //清理该死去的任务
                            ReadyQueue.Dequeue();
                        }


                        //可能等待队列中的任务一起都会被放进 一个已经空闲的工作线程中，所以算出要该循环的次数
                        int count = ReadyQueue.Count;

                        // The count is fixed before the loop, so each queued handle is tried at
                        // most once per pass; the loop stops at the first handle that finds no
                        // worker, leaving it and those behind it for a later pass.
                        for (int i = 0; i < count; ++i)
                        {
                            //挑选ReadyQueue中的第一个task
                            TaskHandle handle = ReadyQueue.Peek();

                            bool taskScheduled = false;

                            // Pool is read and, through AddTaskToPool, extended under
                            // criticalLock; AddTaskToPool takes criticalLock again, which Monitor
                            // allows on the same thread.
                            lock (criticalLock)
                            {
                                foreach (TaskItem item in Pool)
                                {
                                    lock (item)
                                    {
                                        //优先选择空闲的线程执行该任务
                                        //查看是否存在线程已经完成了，若存在则进行线程切换  跳过创建部分
                                        if (item.taskState == TaskState.completed)
                                        {
                                            // Only a completed worker is reused; the handle is
                                            // swapped and the state reset before Set, so the woken
                                            // worker sees notstarted and runs the new task.
                                            item.taskHandle = handle;
                                            item.taskState = TaskState.notstarted;

                                            //激活线程去处理任务
                                            item.mTaskEvent.Set();

                                            taskScheduled = true;

                                            //指向下一个元素 因为 不需要创建新的线程因此可以直接退出循环
                                            ReadyQueue.Dequeue();

                                            break;
                                        }
                                    }
                                } //end foreach

                                //没有寻找到一个可用的线程  已经线程还未超出线程的最大值，尝试新创建一个线程
                                if (taskScheduled == false && Pool.Count < this.MAX)
                                {
                                    // Reached when no worker is completed and Pool.Count is below
                                    // MAX; Pool.Count still includes aborted workers that
                                    // CleanupPool has not removed yet. The new worker starts as
                                    // notstarted, so its thread runs this handle straight away.
                                    TaskItem item = new TaskItem()
                                    {
                                        taskState = TaskState.notstarted
                                    };

                                    item.taskHandle = handle;

                                    AddTaskToPool(item);

                                    taskScheduled = true;

                                    //注意将handle 从 ReadyQueue 去掉
                                    ReadyQueue.Dequeue();
                                }
                            }

                            // With no completed worker and Pool at MAX the pass ends, and the
                            // remaining handles wait at the head of ReadyQueue.
                            if (!taskScheduled)//没有任何可用的线程，则退出, 则继续检查等待队列
                            {
                                break;
                            }
                        }//end for
                        #endregion

                    }//end lock

                    //定时检查调度线程池的状态
                    if ((DateTime.Now - LastCleanup) > TimeSpan.FromMilliseconds(CLEANUP_INTERVAL))
                    {
                        // Runs after syncLock is released; CancelUserTask, called from
                        // CleanupPool, takes syncLock on its own.
                        CleanupPool();
                        LastCleanup = DateTime.Now;
                    }
                    else if (ReadyQueue.Count == 0)
                    {
                        // Reached only when the queue is empty; when handles remain undispatched
                        // the loop goes round again without blocking. The wait has no timeout, so
                        // the cleanup check is next made after QueueUserTask or DestroyPool sets
                        // mQueueEvent.
                        mQueueEvent.WaitOne();
                    }                    
                    
                }//end while(true)
            });



            // The scheduler always runs at AboveNormal; the priority passed to the constructor is
            // not applied here.
            taskScheduler.Priority = ThreadPriority.AboveNormal;
            taskScheduler.Start();
        }

        /// <summary>
        /// Each placeholder worker gets a do-nothing task, no callback and a fresh token ID, so its
        /// thread runs the task at once, marks itself completed and then waits to be reused.
        /// </summary>
        private void InitPoolWithMinCapacity()
        {
            for (int i = 0; i < MIN; ++i)
            {
                TaskItem item = new TaskItem()
                {
                    taskState = TaskState.notstarted
                };

                item.taskHandle = new TaskHandle()
                {
                    task = new UserTask((param) =>
                    {
                        return null;
                    })
                };


                item.taskHandle.callback = null;

                // A token is needed even here: the worker's log lines, CleanupPool and
                // CancelUserTask all read taskHandle.Token, and reading a member of a null token
                // throws.
                item.taskHandle.Token = new ClientHandle() { ID = Guid.NewGuid() };


                AddTaskToPool(item);
            }
        }

        /*
        *******************************
        新建线程并挂载到线程池中
        每个线程初始化时都会陷入等待状态
        线程池任务调度会自动调度
        *******************************
        */

        private void AddTaskToPool(TaskItem taskItem)
        {
            #region 初始化 Thread handle
            // Under the item lock the worker either exits on aborted or claims a notstarted task
            // by moving it to processing; it then runs the task outside the lock, records the
            // outcome, and blocks on mTaskEvent until the scheduler, CancelUserTask, CleanupPool
            // or DestroyPool sets it.
            taskItem.handler = new Thread(() =>
            {
                while (true)
                {
                    bool thread_handle = false;
                    lock (taskItem)
                    {
                        if (taskItem.taskState == TaskState.aborted)
                        {
                            DordatorLog.LogError(string.Format("thread id {0} , name {1}  is aborted safely. and current user task's  default name is {2} , costomize name is {3} in the thread pool {4}", taskItem.handler.ManagedThreadId, taskItem.handler.Name, taskItem.taskHandle.task.Method.Name, taskItem.taskHandle.Token.CustomizeTaskName, mPoolName));
                            break;
                        }
                        else if (taskItem.taskState == TaskState.notstarted)
                        {
                            // startTime is set only here, so CleanupPool's timeout is measured
                            // from when the worker picked the task up, not from when it was
                            // queued.
                            taskItem.taskState = TaskState.processing;
                            taskItem.startTime = DateTime.Now;
                            thread_handle = true;
                        }
                    } // end lock(task)

                    // When woken in the completed state with no new task assigned, the worker
                    // skips this block and simply waits again.
                    if (thread_handle == true)
                    {
                        object result = null;
                        TaskStatus taskResult = new TaskStatus();

                        try
                        {
                            DordatorLog.LogKeyInfo(string.Format("thread id {0} , name {1} start do the user task that default name is {2} and costomize name is {3} in the thread pool {4}", taskItem.handler.ManagedThreadId, taskItem.handler.Name, taskItem.taskHandle.task.Method.Name, taskItem.taskHandle.Token.CustomizeTaskName, mPoolName));
                            // The task runs without any lock held, so CancelUserTask can mark the
                            // item aborted meanwhile; the running call is not interrupted and
                            // returns normally.
                            result = taskItem.taskHandle.task(taskItem.taskHandle.param);
                            taskResult.Success = true;
                        }
                        catch (Exception exception)
                        {                          
                            // An exception from the task becomes a failed TaskStatus carrying that
                            // exception, and it is still delivered to the callback below.
                            taskResult.Success = false;
                            taskResult.InnerException = exception;

                            DordatorLog.LogError(string.Format("user task default name {0}, customize name {1},  have exception {2} in {3} threadpool with stackTrace {4} when do task", taskItem.taskHandle.task.Method.Name, taskItem.taskHandle.Token.CustomizeTaskName, exception.Message, mPoolName, exception.StackTrace ));
                            string info = exception.ToString();
                            info += "\n" + exception.Message;

                            UnityEngine.Util.SendPingbackWithLog(info, exception.StackTrace);

                            BringUpDebugCrash();
                        }

                        // Retaken so this check cannot interleave with CancelUserTask, which sets
                        // aborted and runs the cancel callback under the same item lock; if
                        // aborted came first, the result and the callback are dropped.
                        lock (taskItem)
                        {
                            //解决DM端日志上存在的回调当前线程出现异常 该异常是因为当前的线程已经被切回到线程池了 重新添加当前的判断 外面通过其他线程设置了taskState == TaskState.aborted时做了抛弃的处理
                            if (taskItem.taskHandle.callback != null && taskItem.taskState != TaskState.aborted)
                            {
                                try
                                {
                                    // Completed is set before the callback is registered, so the
                                    // scheduler may reuse this worker before the callback has run;
                                    // the callback keeps its own ParamToMainThread holding this
                                    // handle, not the item.
                                    taskItem.startTime = DateTime.MaxValue;
                                    taskItem.taskState = TaskState.completed;

                                    // The callback is not invoked here; it is registered on the
                                    // game-object service's EVENT_ON_UPDATE event together with
                                    // the token, status and result.
                                    VRServiceManager.GetGameObjectService().RegisterEventAction(ValleTra.GameObjectService.EventType.EVENT_ON_UPDATE,
                                    ((param) =>
                                    {
                                        ParamToMainThread pp = (ParamToMainThread)param;
                                        // The handle's callback is read again when the event
                                        // fires; a null one is logged and skipped instead of
                                        // called.
                                        if (pp.taskHandle.callback == null)
                                        {
                                            DordatorLog.LogError("callbackParam.taskHandle.callback is null ,there is exception need to deal");

                                            return;
                                        }
                                        pp.taskHandle.callback(pp.taskHandle.Token, pp.taskStatus, pp.obj);

                                    }), new ParamToMainThread(taskItem.taskHandle, taskResult, result), false);
                                }
                                catch (Exception exception)
                                {
                                    DordatorLog.LogError(string.Format("user task default name {0}, customize name {1},  have exception {2} in {3} threadpool with stackTrace {4} when transfer callback to main thread", taskItem.taskHandle.task.Method.Name, taskItem.taskHandle.Token.CustomizeTaskName, exception.Message, mPoolName, exception.StackTrace));
                                    string info = exception.ToString();
                                    info += "\n" + exception.Message;
                                    UnityEngine.Util.SendPingbackWithLog(info, exception.StackTrace);

                                    BringUpDebugCrash();
                                }
                            }
                            else if (taskItem.taskHandle.callback == null && taskItem.taskState != TaskState.aborted)
                            {
                                // With no callback, finishing is only a state change back to
                                // completed with the idle startTime.
                                taskItem.startTime = DateTime.MaxValue;
                                taskItem.taskState = TaskState.completed;
                            }
                        }//end lock(task)

                    }//end if(thread_handle == true)
                    // An AutoResetEvent keeps a Set that arrives while the worker is busy, so a
                    // cancel during the task makes this wait return at once; the loop then sees
                    // aborted and the thread ends.
                    taskItem.mTaskEvent.WaitOne();
                }//end while

            });
            #endregion

            taskItem.handler.Name = "ValleTra Thread Pool";
            taskItem.handler.Start();

            

            DordatorLog.LogKeyInfo(string.Format("thread id {0}, name {1} be created", taskItem.handler.ManagedThreadId, taskItem.handler.Name));

            // The thread is already running before it is added to Pool; a placeholder from
            // InitPoolWithMinCapacity may finish its no-op task first.
            lock (criticalLock)
            {
                Pool.Add(taskItem);
            }
        }

        /// <summary>
        /// 1. 简单任务执行时间超过 MAX_WAIT 的，取消该任务
        /// 2. 已被设置为 aborted 的线程，唤醒后降低优先级、设为后台线程，并从线程池中移除
        /// 3. 线程数量超过 MIN 时，将多余的空闲线程设置为 aborted 并移除
        /// 4. 线程数量不足 MIN 时，补充新的线程
        /// </summary>
        private void CleanupPool()  //清理线程池
        {
            // Called only from the scheduler thread. The timed-out workers are copied to a list
            // under criticalLock, and they are cancelled after that lock is released.
            List<TaskItem> result = null;

            lock (criticalLock)
            {
                // Example: a simple task picked up at t = 0 is selected by a cleanup at t = 16 000
                // ms, since 16 000 > 15 000; an idle worker has startTime MaxValue and is never
                // selected.
                result = (from ti in this.Pool
                          where ti.taskHandle.Token.IsSimpleTask && (DateTime.Now - ti.startTime) > TimeSpan.FromMilliseconds(MAX_WAIT)
                          select ti).ToList();
            }
            

            foreach (TaskItem ti in result)
            {                
                // CancelUserTask looks the token up again, so a worker that completed meanwhile,
                // or now holds a different task, is left alone.
                CancelUserTask(ti.taskHandle.Token );
            }

            lock (criticalLock)
            {
                // Includes workers aborted just above and those cancelled by clients; waking them
                // lets a waiting thread see aborted and exit, while one still inside its task
                // exits after the task returns.
                result = (from ti in this.Pool
                          where ti.taskState == TaskState.aborted
                          select ti).ToList();

                foreach (TaskItem ti in result)
                {
                    try
                    {
                        ti.mTaskEvent.Set();
                        ti.handler.Priority = ThreadPriority.Lowest;
                        ti.handler.IsBackground = true;                    
                    }
                    catch (Exception exception)
                    {
                        DordatorLog.LogError(string.Format("user task default name {0}, customize name {1},  have exception {2} in {3} threadpool with stackTrace {4} when CleanupPool", ti.taskHandle.task.Method.Name, ti.taskHandle.Token.CustomizeTaskName, exception.Message, mPoolName, exception.StackTrace));
                        string info = exception.ToString();
                        info += "\n" + exception.Message;
                        UnityEngine.Util.SendPingbackWithLog(info, exception.StackTrace);

                        BringUpDebugCrash();
                    }
                    // Removed from Pool even if the calls above threw, so the item stops counting
                    // toward MAX.
                    this.Pool.Remove(ti);
                }

                int number = this.Pool.Count;
                // Trims only completed workers. Example: Pool has 5 items, MIN is 2 and 3 are
                // completed; the loop retires all three and stops when number reaches 2. With only
                // one completed worker, Pool drops to 4 and stays there.
                if (number > MIN)
                {
                    result = (from ti in this.Pool
                              where ti.taskState == TaskState.completed
                              select ti).ToList();
                    foreach (TaskItem ti in result)
                    {
                        ti.handler.Priority = ThreadPriority.AboveNormal;
                        // The retired worker is signalled here, so its thread leaves WaitOne,
                        // sees aborted and exits after it is removed from Pool.
                        ti.taskState = TaskState.aborted;
                        ti.mTaskEvent.Set();

                        this.Pool.Remove(ti);
                        --number;
                        if (number == MIN)
                            break;
                    }
                }

                // Refills with placeholder workers, as InitPoolWithMinCapacity does, for example
                // after aborted workers were removed, so Pool holds at least MIN items when the
                // lock is released.
                while(this.Pool.Count < MIN)
                {
                    TaskItem item = new TaskItem()
                    {
                        taskState = TaskState.notstarted
                    };

                    item.taskHandle = new TaskHandle()
                    {
                        task = new UserTask((param) =>
                        {
                            return null;
                        })
                    };

                    item.taskHandle.Token = new ClientHandle() { ID = Guid.NewGuid() };

                    item.taskHandle.callback = null;
                    
                    AddTaskToPool(item);
                }
            }

        }



        /// <summary>
        /// 压线程池插入任务
        /// </summary>
        /// <param name="task">需要执行的任务，启动新的线程执行</param>
        /// <param name="callback">执行任务后向调度线程发出的回调</param>
        public ClientHandle QueueUserTask(UserTask task, Action<ClientHandle, TaskStatus,  object> callback, string taskName, object param = null)
        {
            // A null return means DestroyPool has run and the task was not queued.
            lock (syncLock)
            {
                if (mWaitDestroyThreadPool == true)
                {
                    DordatorLog.LogError("thread pool will be destroy, so canot received user task");
                    return null;
                }
            }

            // Every call gets a new Guid; that ID is what CancelUserTask matches on, both in
            // ReadyQueue and in Pool.
            TaskHandle handle = new TaskHandle()
            {
                task = task,
                Token = new ClientHandle() { ID = Guid.NewGuid(), CustomizeTaskName = taskName },
                callback = callback,
                param = param
            };

            lock (syncLock)
            {
                // Setting mQueueEvent wakes the scheduler if it blocked on an empty queue; the
                // task itself runs later on a worker.
                ReadyQueue.Enqueue(handle);

                //激活主线程去调度任务管理
                mQueueEvent.Set();
            }

            // The same ClientHandle object is stored in the handle, so setting IsSimpleTask on it
            // after return makes CleanupPool apply its timeout to this task.
            return handle.Token;
        }

        /// <summary>
        /// 取消线程池切换另外一个线程继续运行
        /// 1. 查询ReadyQueue里是否还未被处理 如果确实还未开始及获取到了 则直接销毁
        /// 2. 如果处理队列中已经没有在执行则从线程池中寻找任务对应的task 如果是则将Task设置为Aborted
        /// </summary>
        /// <param name="clientToken"></param>
        public void CancelUserTask(ClientHandle clientToken)
        {
            // A still-queued task is disarmed in place and left for the scheduler to drop; a task
            // already given to a worker that is not completed is marked aborted. A completed task
            // or an unknown ID produces no callback, and a null clientToken throws when its ID is
            // read.
            lock (syncLock)
            {
                // Cancel callbacks get Success false with a null InnerException, which tells them
                // apart from a task that threw.
                TaskStatus canceledState = new TaskStatus();
                canceledState.Success = false;

                // Cancelled handles have a null Token and are skipped by the Token != null test,
                // so a second cancel of the same queued task finds nothing here.
                TaskHandle handle = (from th in this.ReadyQueue where th.Token != null && th.Token.ID == clientToken.ID select th).FirstOrDefault();

                if (handle != null)
                {
                    // A null task makes the scheduler discard the handle once it reaches the head
                    // of ReadyQueue.
                    handle.task = null;
                    // The cancel callback receives the token before it is cleared, and a null
                    // callback is skipped. The callback runs on the calling thread, not on the
                    // update loop.
                    if (handle.callback != null)
                        handle.callback(handle.Token, canceledState, null);
                    handle.Token = null;
                    handle.callback = null;

                    return;
                }

                int number = ReadyQueue.Count;
               
                TaskItem item = null;

                lock (criticalLock)
                {
                    // Matches the handle a worker currently holds; once that worker has been given
                    // a newer task, an older token no longer finds it.
                    item = (from task in this.Pool where task.taskHandle.Token.ID == clientToken.ID select task).FirstOrDefault();
                }

                if (item != null)
                {
                    lock (item)
                    {
                        //已经被处理完的任务 不再变化
                        if (item.taskState != TaskState.completed)
                        {
                            // Both processing and notstarted become aborted: a worker that has not
                            // yet claimed its task exits without running it, and one mid-task
                            // finishes the call but skips its result callback.
                            item.taskState = TaskState.aborted;
                        }

                        if (item.taskState == TaskState.aborted)
                        {
                            try
                            {
                                // The thread keeps running until its task returns; as a background
                                // thread it does not keep the process alive.
                                item.handler.Priority = ThreadPriority.BelowNormal;
                                item.handler.IsBackground = true;

                                item.mTaskEvent.Set();

                                // The callback runs synchronously on the cancelling thread while
                                // syncLock and the item lock are held. A null callback is skipped.
                                if (item.taskHandle.callback != null)
                                    item.taskHandle.callback(item.taskHandle.Token, canceledState, null);
                                item.taskHandle.callback = null;
                            }
                            catch (Exception exception)
                            {
                                DordatorLog.LogError(string.Format("user task default name {0}, customize name {1},  have exception {2} in {3} threadpool with stackTrace {4} when CancelUserTask", item.taskHandle.task.Method.Name, item.taskHandle.Token.CustomizeTaskName, exception.Message, mPoolName, exception.StackTrace));
                                string info = exception.ToString();
                                info += "\n" + exception.Message;
                                UnityEngine.Util.SendPingbackWithLog(info, exception.StackTrace);

                                BringUpDebugCrash();
                            }
                        }
                    }//end lock(item)
                }//end if(item != null)
            }//end lock
        }//end CancelUserTask

        /// <summary>
        /// 该函数需要在主线程调度 调用
        /// </summary>
        public void DestroyPool()
        {
            // The queue is emptied and the flag set under syncLock, so QueueUserTask and the
            // scheduler both see it; then every worker is marked aborted and woken. Idle workers
            // exit at once, and busy ones finish their current task and exit without its callback.
            lock (syncLock)
            {
                int waitingCount = ReadyQueue.Count;
                ReadyQueue.Clear();
                DordatorLog.Log(System.String.Format("destroy {0} thread in waiting queue {1}", waitingCount, mPoolName));

                mWaitDestroyThreadPool = true;

                mQueueEvent.Set();
                // Background threads do not keep the process alive, so a scheduler or worker still
                // running cannot hold up shutdown.
                taskScheduler.IsBackground = true;
            }


            lock (criticalLock)
            {
                foreach (TaskItem task in Pool)
                {
                    lock (task)
                    {
                        task.handler.IsBackground = true;
                        task.taskState = TaskState.aborted;
                        task.mTaskEvent.Set();
                    }
                }

                DordatorLog.Log(String.Format("destroy {0} thread in pool {1}", this.Pool.Count, mPoolName));
                // The threads are not joined; Pool is cleared while busy workers may still be
                // running their last task.
                this.Pool.Clear();

            }

        }

        /// <summary>
        /// Carries one finished task's handle, status and result to the EVENT_ON_UPDATE action,
        /// which reads them back by casting its object parameter.
        /// </summary>
        private class ParamToMainThread
        {
            public TaskHandle taskHandle;
            public TaskStatus taskStatus;
            public object obj;

            public ParamToMainThread(TaskHandle taskHandle, TaskStatus taskStatus, object obj)
            {
                this.taskHandle = taskHandle;
                this.taskStatus = taskStatus;
                this.obj = obj;
            }
        }

        /// <summary>
        /// 用于检查LivePlatformLibrary和QiyiVR项目中的适配问题
        /// 引入DebugCrash模块
        /// LivePlatformLibrary.Base.ThreadPool.BringUpDebugCrash
        /// LivePlatformLibrary.Base.ThreadPool.DestroyApplication
        /// </summary>
        private void BringUpDebugCrash()
        {
            // ModelSwitch.EnableDebugCrash decides whether a failure reported here also ends the
            // application: when it is true, DebugApplicationQuit is registered for
            // EVENT_ON_UPDATE.
            if (ModelSwitch.EnableDebugCrash)
            {
                VRServiceManager.GetGameObjectService().RegisterEventAction(GameObjectService.EventType.EVENT_ON_UPDATE, DebugApplicationQuit, null, false);
            }
        }

        /// <summary>
        /// Ignores its argument, logs one error and calls Application.Quit.
        /// </summary>
        private void DebugApplicationQuit(object obj)
        {
            //记录要显示的错误日志内容
            DordatorLog.LogError("VRThreadPool.DebugApplicationQuit: error!");
            //直接关闭程序
            Application.Quit();
        }
    }

    /// <summary>
    /// 客户端托管线程池
    /// </summary>
    public class ClientHandle
    {
        /// <summary>
        /// Compared by value in CancelUserTask, so this ID alone identifies a task;
        /// CustomizeTaskName appears only in log lines.
        /// </summary>
        public Guid ID;
        public string CustomizeTaskName = "must set";

        /// <summary>
        /// Off by default; when set, CleanupPool cancels the task after more than MAX_WAIT of
        /// processing.
        /// </summary>
        public bool IsSimpleTask = false;
    }

    public class TaskStatus
    {
        /// <summary>
        /// True for a completed task; a task that threw or was cancelled gets false, with
        /// InnerException set only when it threw.
        /// </summary>
        public bool Success = true;
        public Exception InnerException = null;
    }
}
