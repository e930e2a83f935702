/*
 * Runs an abstract download manager that tries to keep only the head of an ordered queue
 * downloading, while subclasses supply storage, the download backend and user tips. Work is split
 * over two background threads: one drains queued database actions and the other drains queued SDK
 * actions, while status callbacks and starts are posted through the game object service. Tasks
 * learn their progress from string messages keyed by task id. They update their shared info and
 * persist it on the database thread, and on completion or error they let the service start the
 * next queued task. The database thread loads saved tasks before running any queued action, and
 * network changes and a repeating free-space check pause or resume the queue head.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Threading;
using Wellalia;
using UnityEngine;

namespace ValleTra
{
	public abstract class CommonDownloadService : VRService
	{
		#region Inner Definition

		/// <summary>
		/// Status messages of type 0 carry the numeric value of this enum and are cast straight
		/// back, so the order sets the wire values: Idle is 0, Started 1, Paused 2, Complete 3,
		/// Error 4, Waiting 5, Checking 6.
		/// </summary>
		public enum DownloadTaskStatus
		{
			Idle,			// 创建未启动
			Started, 		// 已启动
			Paused, 		// 已暂停(创建后暂停认为是创建后未启动)
			Complete,		// 下载完成
			Error,			// 下载出错
			Waiting,		// 等待下载
			Checking,		// 下载校验
		}

		public delegate void OnStatusChanged(CommonDownloadService.DownloadTask task);

		public interface DownloadTask
		{
			CommonDownloadService.DownloadTaskInfo GetTaskInfo();
			void SetCallback(OnStatusChanged statusCallback);
			void Start();
			void Pause();
			void Stop();
			int GetSpeed();
		}
		
		/// <summary>
		/// Shared mutable state of one task, written by message handlers and the service and
		/// persisted through DBAdd, DBUpdate and DBRemove.
		/// </summary>
		public abstract class DownloadTaskInfo
		{
			public string fileName = string.Empty;
			public string filePath = string.Empty;

			/// <summary>
			/// Set from the total in progress messages, or read from the file on disk when a
			/// Complete status arrives while it is still 0.
			/// </summary>
			public ulong fileSize;
			public int speed;
			public long createTime;
			public CommonDownloadService.DownloadTaskStatus status;

			/// <summary>
			/// Fraction from 0 to 1: progress messages set current over total, so 300 of 1200 bytes
			/// gives 0.25, and entering Checking forces it to 1.
			/// </summary>
			public float percent;

			public abstract string GetKey();
			public abstract string GetShortKey();
			public abstract bool IsValide();
			public abstract string ToJson();
			public abstract void FromJson(string json);
		}

        protected enum TipsType
		{
			PausedBySpace,
			PausedByNetwork,
		}

		// Download task implement
		protected abstract class DownloadTaskImp : DownloadTask
		{
			/// <summary>
			/// The task info is not set here; the concrete subclass must fill mTaskInfo, since
			/// every status path reads it.
			/// </summary>
			public DownloadTaskImp(CommonDownloadService downloadService, int taskId, CommonDownloadService.OnStatusChanged statusCallback)
			{
				mDownloadService = downloadService;
				mTaskId = taskId;
				mStatusCallback = statusCallback;
			}

			public int TaskId
			{
				get
				{
					return mTaskId;
				}
			}

			/// <summary>
			/// Subscribes this task to its own message key so that status, error and progress
			/// messages reach OnInternalStatusChanged; RemoveTask calls Uninit to undo this.
			/// </summary>
			public void Init()
			{
				DordatorLog.Log("DownloadTaskImp.Init : " + mTaskId + ", " + GetMessageKey());
				VRServiceManager.GetMessageService().RegisterMessageReceiver(GetMessageKey(), OnInternalStatusChanged);
			}
			
			public void Uninit()
			{
				VRServiceManager.GetMessageService().UnregisterMessageReceiver(GetMessageKey(), OnInternalStatusChanged);
			}

			public CommonDownloadService.DownloadTaskInfo GetTaskInfo()
			{
				return mTaskInfo;
			}

			public void SetCallback(OnStatusChanged statusCallback)
			{
				mStatusCallback = statusCallback;
			}

			/// <summary>
			/// The callback is posted through the game object service rather than called directly,
			/// because this method runs on the message, SDK or database threads; the callback reads
			/// mStatusCallback when it runs, not when it is posted.
			/// </summary>
			public void NotifyStatusChanged()
			{
				VRServiceManager.GetGameObjectService().RegisterEventAction
				(
					0, (object p) => 
					{
						if (mStatusCallback != null)
						{
							mStatusCallback(this);
						}
					},
					null
				);
			}

			/// <summary>
			/// Messages are "type;payload". Type 0 is a numeric status, type 1 is error text and
			/// type 2 is "total:current" bytes. For example, "2:500" on a 1000-byte total would
			/// arrive as "2;1000:500" and set percent to 0.5. A message that does not split into
			/// exactly two parts changes nothing, but the SDK refresh and list print at the end
			/// still run.
			/// </summary>
			protected void OnInternalStatusChanged(object param)
			{
				string message = (string)param;
				string[] messageParts = message.Split(';');
				if (messageParts != null && messageParts.Length == 2)
				{
					// int.Parse throws FormatException on a non-numeric type, which leaves this
					// handler before any state changes.
					int messageType = int.Parse(messageParts[0]);
					bool restartTask = false;
					if (messageType == 0)
					{ 
						int newStatus = int.Parse(messageParts[1]);
						mTaskInfo.status = (DownloadTaskStatus)newStatus;
						lock (mDownloadService.mLockListTasks)
						{
							// A task still in the queue was paused internally, by Start or the
							// space or network checks, so it is shown as Waiting. A user Pause
							// removes the task from the queue first, which lets Paused stand.
							if (mDownloadService.mListTasksDownloading.Contains(this))
							{
								if (mTaskInfo.status == DownloadTaskStatus.Idle || mTaskInfo.status == DownloadTaskStatus.Paused)
								{
									mTaskInfo.status = DownloadTaskStatus.Waiting;
								}
							}
						}
						if (mTaskInfo.status == DownloadTaskStatus.Complete)
						{
							if (mTaskInfo.fileSize == 0)
							{
								FileInfo fileInfo = new FileInfo(mTaskInfo.filePath);
								if (fileInfo.Exists)
								{
									mTaskInfo.fileSize = (ulong)fileInfo.Length;
								}
							}
						}
						else if (mTaskInfo.status == DownloadTaskStatus.Checking)
						{
							mTaskInfo.speed = 0;
							mTaskInfo.percent = 1;
						}
						NotifyStatusChanged();

						// Persisting is queued to the database thread so that the caller never
						// blocks on storage.
						mDownloadService.InvokeDBAction
						(
							(object dbActionParam) => 
							{
								mDownloadService.DBUpdate(mTaskInfo);
							},
							null
						);

						DordatorLog.Log("DownloadTaskImp.OnInternalStatusChanged : type = 0 : " + mTaskInfo.filePath);
					}
					else if (messageType == 1)
					{
						string value = messageParts[1];
						// A "checking" failure is not treated as an error; the task is rebuilt
						// from scratch on the SDK thread further down.
						if ("checking".Equals(value))
						{
							DordatorLog.Log("DownloadTaskImp.OnInternalStatusChanged : checking error");
							restartTask = true;
						}
						else
						{
							// Any other error text, such as the "Start task failed" text from
							// InvokeStart, marks the task Error, and the check after this block
							// then removes it from the queue.
							mTaskInfo.status = DownloadTaskStatus.Error;
							NotifyStatusChanged();

							mDownloadService.InvokeDBAction
							(
								(object dbActionParam) => 
								{
									mDownloadService.DBUpdate(mTaskInfo);
								},
								null
							);
						}
					}
					else if (messageType == 2)
					{
						string[] values = messageParts[1].Split(':');
						if (values != null && values.Length == 2)
						{
							// ulong.Parse throws on a negative or non-numeric value, so a
							// malformed progress payload aborts the handler.
							ulong fileSize = ulong.Parse(values[0]);
							ulong currentSize = ulong.Parse(values[1]);
							mTaskInfo.percent = (float)currentSize / (float)fileSize;
							mTaskInfo.fileSize = fileSize;
							NotifyStatusChanged();

							mDownloadService.InvokeDBAction
							(
								(object dbActionParam) => 
								{
									mDownloadService.DBUpdate(mTaskInfo);
								},
								null
							);
						}
					}	

					if (restartTask)
					{
						// On the SDK thread the task is removed from the backend, its partial file
						// is deleted and it is added again, and it is started only if the re-add
						// succeeds; a failed re-add is marked Error by InvokeSDKAddTask.
						mDownloadService.InvokeSDKAction
						(
							(object sdkActionParam) => 
							{
								DownloadTaskImp task = (DownloadTaskImp)sdkActionParam;
								mDownloadService.SDKRemoveTask(task.TaskId);
								if (File.Exists(task.GetTaskInfo().filePath))
								{
									File.Delete(task.GetTaskInfo().filePath);
								}
								if (mDownloadService.InvokeSDKAddTask(task))
								{
									mDownloadService.SDKStartTask(task.TaskId);
								}
							}, 
							this
						);
					}
					else if (mTaskInfo.status == DownloadTaskStatus.Complete || mTaskInfo.status == DownloadTaskStatus.Error)
					{
						mDownloadService.RemoveAndStartNext(this);
					}
				}
				// Runs on every message, even an unparsed one, so that the backend can refresh
				// speed and other fields in mTaskInfo.
				mDownloadService.SDKUpdateTask(mTaskId, mTaskInfo);
				mDownloadService.PrintDownloadingList();
			}

			/// <summary>
			/// Moves this task to the head of the queue and demotes every other Started task to
			/// Waiting with an internal pause. For example, the queue [A Started, B Waiting, C
			/// Started] becomes [B, A, C] when B starts. A task not yet queued is inserted at the
			/// head in the same way.
			/// </summary>
			public void Start()
			{
				DordatorLog.Log("DownloadTask.Start : " + mTaskId);

				lock (mDownloadService.mLockListTasks)
				{
					Queue<DownloadTaskImp> queuePauseTasks = new Queue<DownloadTaskImp>();
					Queue<DownloadTaskImp> queueOtherTasks = new Queue<DownloadTaskImp>();
					foreach (DownloadTaskImp taskInQueue in mDownloadService.mListTasksDownloading)
					{
						if (taskInQueue != this)
						{
							if (taskInQueue.GetTaskInfo().status == DownloadTaskStatus.Started)
							{
								queuePauseTasks.Enqueue(taskInQueue);

								// Waiting is set before the pause so that the pause's Paused reply
								// is turned back into Waiting by OnInternalStatusChanged, because
								// the task stays in the queue.
								taskInQueue.GetTaskInfo().status = DownloadTaskStatus.Waiting;
								taskInQueue.InvokePause();
							}
							else
							{
								queueOtherTasks.Enqueue(taskInQueue);
							}
						}
					}

					mDownloadService.mListTasksDownloading.Clear();
					mDownloadService.mListTasksDownloading.Add(this);
					foreach (DownloadTaskImp taskInQueue in queuePauseTasks)
					{
						mDownloadService.mListTasksDownloading.Add(taskInQueue);
					}
					foreach (DownloadTaskImp taskInQueue in queueOtherTasks)
					{
						mDownloadService.mListTasksDownloading.Add(taskInQueue);
					}

					mDownloadService.SetupCheckSpaceTimer();
					// The actual start is posted through the game object service instead of
					// running inside the lock; InvokePause above only enqueues SDK work, so the
					// lock is never held across backend calls.
					VRServiceManager.GetGameObjectService().RegisterEventAction
					(
						0, (object param) => 
						{
							InvokeStart();
						},
						null
					);
				}

				mDownloadService.PrintDownloadingList();
			}

			/// <summary>
			/// This may return without doing anything: when there is no network, when on a carrier
			/// network with the 3G option off, or when the task is already Started. In each case
			/// the task keeps its queue position and waits for a network change or the space timer
			/// to call it again.
			/// </summary>
			public void InvokeStart()
			{
				if (Application.internetReachability == NetworkReachability.NotReachable)
				{
					return;
				}
				if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
				{
					if (!mDownloadService.Get3GOption())
					{
						return;
					}
				}
				if (mTaskInfo.status == DownloadTaskStatus.Started)
				{
					return;
				}

				// The result callback runs on the SDK thread. Success feeds "0;1", which is
				// Started, back through the message handler. Failure marks the task Error and
				// removes it from the queue.
				mDownloadService.StartTask(mTaskId, 
				(bool isSucceed) =>
				{
					if (!isSucceed)
					{
						OnInternalStatusChanged("1;Start task failed");
						mDownloadService.RemoveAndStartNext(this);
					}
					else
					{
						OnInternalStatusChanged("0;1");
					}
				});
			}

			/// <summary>
			/// A user pause drops the task from the queue before pausing it, so the SDK's answer reads
			/// as Paused and the next task can run. A pause caused internally goes through InvokePause
			/// alone and keeps its queue position.
			/// </summary>
			public void Pause()
			{
				mDownloadService.RemoveAndStartNext(this);
				InvokePause();
			}

			/// <summary>
			/// On success "0;2", which is Paused, is fed back, and the handler turns it into
			/// Waiting if the task is still queued. A failed pause is treated like an error and
			/// advances the queue.
			/// </summary>
			public void InvokePause()
			{
				mDownloadService.PauseTask(mTaskId, 
				(bool isSucceed) =>
				{
					if (!isSucceed)
					{
						OnInternalStatusChanged("1;Pause task failed");
						mDownloadService.RemoveAndStartNext(this);
					}
					else
					{
						OnInternalStatusChanged("0;2");
					}
				});
			}

			/// <summary>
			/// The stop is only enqueued on the SDK thread, while the queue removal happens at
			/// once, so the next task can be started before the backend has stopped this one.
			/// </summary>
			public void Stop()
			{
				InvokeStop();
				mDownloadService.RemoveAndStartNext(this);
			}

			public void InvokeStop()
			{
				// Only a failed stop changes state here, to Error; a successful stop sets no
				// status in this method.
				mDownloadService.StopTask(mTaskId,
				(bool isSucceed) =>
				{
					if (!isSucceed)
					{
						mTaskInfo.status = DownloadTaskStatus.Error;
						NotifyStatusChanged();
						mDownloadService.RemoveAndStartNext(this);
					}
				});
			}

			/// <summary>
			/// Calls the backend synchronously on the caller's thread so that speed is refreshed
			/// before it is read.
			/// </summary>
			public int GetSpeed()
			{
				mDownloadService.SDKUpdateTask(mTaskId, mTaskInfo);
				return mTaskInfo.speed;
			}

			/// <summary>
			/// The key embeds the task id, so for task 7 it is "DownTask_7_OnStatusChanged"; ids
			/// from GenerateTaskId keep keys apart.
			/// </summary>
			protected string GetMessageKey()
			{
				return "DownTask_" + mTaskId + "_OnStatusChanged";
			}

			protected CommonDownloadService mDownloadService;
			protected int mTaskId;
			protected CommonDownloadService.DownloadTaskInfo mTaskInfo;
            protected OnStatusChanged mStatusCallback;
		}

		#endregion

		#region VRService

		/// <summary>
		/// Both worker threads are started only when the subclass reports itself enabled. The
		/// Thread objects are created once per instance, so a second Start on them would throw
		/// ThreadStateException. Without the threads, queued database and SDK actions are never
		/// run.
		/// </summary>
		public override int Initialize(object param)
		{
			mIsInitialized = true;

			mCheckSpaceTimer = new CheckSpaceTimer(OnCheckSpaceTimer);
			if (IsEnable())
			{
				mDBThread.Start(this);
				mSDKThread.Start(this);
				VRServiceManager.GetMessageService().RegisterMessageReceiver("SystemInfoService_MessageKeyNetwork", OnNetworkChanged);
			}

			VRServiceManager.GetGameObjectService().RegisterEventAction
			(
				3, (object _param) => 
				{
					Uninitialize();
				}
			);

			return 0;
		}

		/// <summary>
		/// Clearing the flag before signalling both events lets each worker wake from WaitOne,
		/// finish its current batch, see the flag and leave its loop.
		/// </summary>
		public override int Uninitialize()
		{
			mIsInitialized = false;

			VRServiceManager.GetMessageService().UnregisterMessageReceiver("SystemInfoService_MessageKeyNetwork", OnNetworkChanged);
			mDBThreadEvent.Set();
			mSDKThreadEvent.Set();

			return 0;
		}

		#endregion

		#region Public API
		
		/// <summary>
		/// Start, pause and stop all take the same route: the id and callback travel as a tuple to
		/// the SDK thread, the SDK result is passed to the callback, and so the callback runs on
		/// the SDK thread.
		/// </summary>
		protected void StartTask(int taskId, Action<bool> callback)
		{
			DordatorLog.Log("DownloadService.StartTask : " + taskId);

			InvokeSDKAction(
			(object param) => 
			{
				WellaliaTuple<int, Action<bool>> taskParam = (WellaliaTuple<int, Action<bool>>)param;
				taskParam.Item2(SDKStartTask(taskParam.Item1));
			}, 
			Wellalia.WellaliaTuple.Create(taskId, callback));
		}

		protected void PauseTask(int taskId, Action<bool> callback)
		{
			DordatorLog.Log("DownloadService.PauseTask : " + taskId);

			InvokeSDKAction(
			(object param) => 
			{
				WellaliaTuple<int, Action<bool>> taskParam = (WellaliaTuple<int, Action<bool>>)param;
				DordatorLog.Log("DownloadService.PauseTask : invoke sdk action : " + taskParam.Item1);
				taskParam.Item2(SDKPauseTask(taskParam.Item1));
			}, 
			Wellalia.WellaliaTuple.Create(taskId, callback));
		}

		protected void StopTask(int taskId, Action<bool> callback)
		{
			InvokeSDKAction(
			(object param) => 
			{
				WellaliaTuple<int, Action<bool>> taskParam = (WellaliaTuple<int, Action<bool>>)param;
				taskParam.Item2(SDKStopTask(taskParam.Item1));
			}, 
			Wellalia.WellaliaTuple.Create(taskId, callback));
		}

		/// <summary>
		/// Runs on the database thread, so the snapshot is taken only after the saved tasks are
		/// loaded and after earlier queued database actions have run; the callback also runs there.
		/// </summary>
		public void GetTasks(Action<CommonDownloadService.DownloadTask[], object> callback, object userData)
		{
			InvokeDBAction(
			(object param) => 
			{ 
				DownloadTask[] tasks = null;

				lock (mLockListTasks)
				{
					tasks = mListTasks.ToArray();
				}

				callback(tasks, userData);
			}, 
			null);
		}

		/// <summary>
		/// Runs on the database thread. If a matching task already exists, it is restarted and
		/// returned instead of a duplicate being created, and the callback runs while the list lock
		/// is still held. Otherwise a Waiting task is created, registered, stored, added to the
		/// backend and appended to the queue.
		/// </summary>
		protected void AddTask(object taskParams, OnStatusChanged statusCallback, Action<CommonDownloadService.DownloadTask, object> callback, object userData)
		{
			DordatorLog.Log("CommonDownloadService.AddTask : " + taskParams);

			InvokeDBAction(
				(object param) => 
				{
					DordatorLog.Log("CommonDownloadService.AddTask AAA : " + taskParams);

					DownloadTaskImp newTask = null;
					lock (mLockListTasks)
					{
						foreach (DownloadTaskImp taskInQueue in mListTasks)
						{
							if (AddTask_IsDownloadTaskExist(taskParams, taskInQueue.GetTaskInfo()))
							{
								DordatorLog.Log("CommonDownloadService.AddTask BBB : " + taskInQueue.GetTaskInfo().fileName);

								taskInQueue.Start();
								callback(taskInQueue, userData);
								return;
							}
						}

						DordatorLog.Log("CommonDownloadService.AddTask CCC : " + taskParams);

						newTask = AddTask_CreateDownloadTask(taskParams);
						newTask.GetTaskInfo().status = DownloadTaskStatus.Waiting;
						newTask.SetCallback(statusCallback);
						// Init must come before the backend add, so that status messages for this
						// id already have a receiver when the SDK starts sending them.
						newTask.Init();

						mListTasks.Add(newTask);
					}

					DordatorLog.Log("CommonDownloadService.AddTask DDD : " + taskParams);

					// Enqueued from within the database thread, so it runs in the next drained
					// batch, after the current action returns.
					InvokeDBAction
					(
						(object dbActionParam) => 
						{
							DordatorLog.Log("CommonDownloadService.AddTask EEE : " + taskParams);

							DBAdd((DownloadTaskInfo)dbActionParam);
						}, 
						newTask.GetTaskInfo()
					);

					DordatorLog.Log("CommonDownloadService.AddTask FFF : " + taskParams);

					// The backend add is queued on the SDK thread before InvokeStart is posted
					// below, so any start request the head issues for this task reaches the SDK
					// queue after the add.
					InvokeSDKAction
					(
						(object sdkActionParam) => 
						{
							DordatorLog.Log("CommonDownloadService.AddTask GGG : " + taskParams);

							InvokeSDKAddTask(newTask);
						}, 
						null
					);

					DordatorLog.Log("CommonDownloadService.AddTask HHH : " + taskParams);

					lock (mLockListTasks)
					{
						mListTasksDownloading.Add(newTask);
						SetupCheckSpaceTimer();

						DordatorLog.Log("CommonDownloadService.AddTask III : " + taskParams);

						// The head is started, not necessarily the new task; a new task appended
						// behind a running one just waits its turn.
						VRServiceManager.GetGameObjectService().RegisterEventAction
						(
							0, (object _param) => 
							{
								DordatorLog.Log("CommonDownloadService.AddTask JJJ : " + taskParams);

								((DownloadTaskImp)_param).InvokeStart();
							}, 
							mListTasksDownloading[0]
						);
					}

					DordatorLog.Log("CommonDownloadService.AddTask KKK : " + taskParams);

					callback(newTask, userData);

					DordatorLog.Log("CommonDownloadService.AddTask LLL : " + taskParams);
				}, 
				null);
		}

		/// <summary>
		/// Marks the task Error and notifies listeners when the backend rejects it; callers use the
		/// result to decide whether to start the task.
		/// </summary>
		protected bool InvokeSDKAddTask(DownloadTaskImp task)
		{
			if (!SDKAddTask(task.TaskId, task))
			{
				task.GetTaskInfo().status = DownloadTaskStatus.Error;
				task.NotifyStatusChanged();
				return false;
			}
			return true;
		}

		/// <summary>
		/// Post-increment under a lock, so ids start at 0 and each call returns a distinct value
		/// even across threads.
		/// </summary>
		protected int GenerateTaskId()
		{
			lock (mLockTaskIdCounter)
			{
				return mTaskIdCounter++;
			}
		}
		
		/// <summary>
		/// Runs on the database thread. A null task returns early, and a task that is not a
		/// DownloadTaskImp makes the cast throw there. The task leaves both lists, storage and the
		/// message service, and its file is deleted.
		/// </summary>
		public void RemoveTask(CommonDownloadService.DownloadTask task)
		{
			InvokeDBAction
			(
				(object param) => 
				{
					DownloadTaskImp taskImp = (DownloadTaskImp)param;
					if (taskImp == null)
					{
						return;
					}

					lock (mLockListTasks)
					{
						if (mListTasks.Contains(taskImp))
						{
							mListTasks.Remove(taskImp);
						}
						if (mListTasksDownloading.Contains(taskImp))
						{
							mListTasksDownloading.Remove(taskImp);
						}

						// Only removing the running task promotes the new head; removing a waiting
						// task leaves the current download alone.
						if (taskImp.GetTaskInfo().status == DownloadTaskStatus.Started)
						{
							if (mListTasksDownloading.Count > 0)
							{
								mListTasksDownloading[0].Start();
							}
						}

						SetupCheckSpaceTimer();
					}

					taskImp.Uninit();
					
					InvokeDBAction(
					(object dbActionParam) => 
					{
						DownloadTaskInfo taskInfo = ((DownloadTaskImp)dbActionParam).GetTaskInfo();
						DBRemove(taskInfo);
					}, 
					taskImp);
						
					// remove file
					if (taskImp.GetTaskInfo().status == DownloadTaskStatus.Complete || taskImp.GetTaskInfo().status == DownloadTaskStatus.Error)
					{
						if (File.Exists(taskImp.GetTaskInfo().filePath))
						{
							File.Delete(taskImp.GetTaskInfo().filePath);
						}
					}
					else
					{
						InvokeSDKAction
						(
							(object sdkActionParam) => 
							{
								DownloadTaskImp sdkTask = (DownloadTaskImp)sdkActionParam;
								SDKRemoveTask(sdkTask.TaskId);
								if (File.Exists(sdkTask.GetTaskInfo().filePath))
								{
									File.Delete(sdkTask.GetTaskInfo().filePath);
								}
							}, 
							taskImp
						);
					}
				},
				task);
		}
		
		public void RemoveTasks(CommonDownloadService.DownloadTask[] tasks)
		{
			if (tasks != null)
			{
				foreach (DownloadTask task in tasks)
				{
					RemoveTask(task);
				}
			}
		}

		/// <summary>
		/// Stored as 1 or 0 under a subclass key; Get3GOption reads a missing key as 0, so
		/// carrier-network downloading is off until enabled.
		/// </summary>
		public void Update3GOption(bool is3GDownload)
		{
			PlayerPrefs.SetInt(GetDonwload3GOptionKey(), is3GDownload ? 1 : 0);
		}

		protected bool Get3GOption()
		{
			return (PlayerPrefs.GetInt(GetDonwload3GOptionKey(), 0) == 0) ? false : true;
		}

		/// <summary>
		/// Safe to call for a task that is not queued. Start on the new head locks the same object
		/// again, which works because C# monitors are reentrant on one thread, and the timer is
		/// stopped once the queue is empty.
		/// </summary>
		protected void RemoveAndStartNext(DownloadTaskImp task)
		{
			lock (mLockListTasks)
			{
				if (mListTasksDownloading.Contains(task))
				{
					mListTasksDownloading.Remove(task);
				}
				if (mListTasksDownloading.Count > 0)
				{
					mListTasksDownloading[0].Start();
				}
				SetupCheckSpaceTimer();
			}
		}

		/// <summary>
		/// Logs the queue in order as "id-status:" pairs, for example "3-Started:5-Waiting:", with
		/// the head first.
		/// </summary>
		protected void PrintDownloadingList()
		{
			lock (mLockListTasks)
			{
				StringBuilder sb = new StringBuilder("DownloadService.PrintDownloadingList : ");
				foreach (DownloadTaskImp taskInfo in mListTasksDownloading)
				{
					sb.Append(taskInfo.TaskId).Append("-").Append(taskInfo.GetTaskInfo().status).Append(":");
				}
				DordatorLog.Log(sb.ToString());
			}
		}
		
		#endregion
		
		#region DownloadService Funcs
	
		protected abstract bool IsEnable();
		protected abstract bool AddTask_IsDownloadTaskExist(object taskParam, DownloadTaskInfo taskInfo);
		protected abstract DownloadTaskImp AddTask_CreateDownloadTask(object taskParam);
		protected abstract string GetDonwload3GOptionKey();
		protected abstract bool DBInit();
		protected abstract void DBUninit();
		protected abstract bool DBAdd(DownloadTaskInfo taskInfo);
		protected abstract bool DBRemove(DownloadTaskInfo taskInfo);
		protected abstract bool DBUpdate(DownloadTaskInfo taskInfo);
		protected abstract bool SDKAddTask(int taskId, DownloadTask task);
		protected abstract void SDKRemoveTask(int taskId);
		protected abstract bool SDKStartTask(int taskId);
		protected abstract bool SDKPauseTask(int taskId);
		protected abstract bool SDKStopTask(int taskId);
		protected abstract bool SDKUpdateTask(int taskId, DownloadTaskInfo taskInfo);
		protected abstract long GetMinSpace();
		protected abstract string GetTips(TipsType tipsType);

		/// <summary>
		/// Every known task, loaded from storage or added; mListTasksDownloading is the ordered run
		/// queue whose index 0 is the task meant to download. Both are guarded by mLockListTasks.
		/// </summary>
		protected List<DownloadTaskImp> mListTasks = new List<DownloadTaskImp>();
		protected List<DownloadTaskImp> mListTasksDownloading = new List<DownloadTaskImp>();
		protected object mLockListTasks = new object();
		protected object mLockTaskIdCounter = new object();

		protected int mTaskIdCounter = 0;

		/// <summary>
		/// Pending database actions with their arguments. Producers enqueue under
		/// mLockDBActionQueue and signal mDBThreadEvent, and the database thread swaps the whole
		/// queue out in one step.
		/// </summary>
		protected Queue<Wellalia.WellaliaTuple<Action<object>, object>> mDBActionQueue = new Queue<Wellalia.WellaliaTuple<Action<object>, object>>();
		protected object mLockDBActionQueue = new object();
		protected bool mIsDBInited;
		private Thread mDBThread = new Thread(CommonDownloadService.DBThreadFunc);
		private AutoResetEvent mDBThreadEvent = new AutoResetEvent(false);

		protected Queue<Wellalia.WellaliaTuple<Action<object>, object>> mSDKActionQueue = new Queue<Wellalia.WellaliaTuple<Action<object>, object>>();
		protected object mLockSDKActionQueue = new object();
		protected bool mIsSDKInited;
		private Thread mSDKThread = new Thread(CommonDownloadService.SDKThreadFunc);
		private AutoResetEvent mSDKThreadEvent = new AutoResetEvent(false);

		/// <summary>
		/// An AutoResetEvent folds several Set calls into one wake-up, but the worker drains the
		/// entire queue on each wake, so no action is skipped and actions run in enqueue order.
		/// </summary>
		private void InvokeDBAction(Action<object> dbAction, object param)
		{
			lock (mLockDBActionQueue)
			{
				mDBActionQueue.Enqueue(WellaliaTuple.Create(dbAction, param));
				mDBThreadEvent.Set();
			}
		}

		private void InvokeSDKAction(Action<object> sdkAction, object param)
		{
			lock (mLockSDKActionQueue)
			{
				mSDKActionQueue.Enqueue(WellaliaTuple.Create(sdkAction, param));
				mSDKThreadEvent.Set();
			}
		}

		//@thread DBThread
		private static void DBThreadFunc(object threadFuncParam)
		{
			// The thread is attached to the Java VM so that the subclass storage calls can reach
			// Android code, and it detaches on every exit path.
			AndroidJNI.AttachCurrentThread();
			CommonDownloadService downloadService = (CommonDownloadService)threadFuncParam;

			DordatorLog.Log("DownloadSerivce.DBThreadFunc : start");

			// init local data
			while (true)
			{
				DordatorLog.Log("DownloadSerivce.DBThreadFunc : db init : " + downloadService.mIsInitialized);

				if (!downloadService.mIsInitialized)
				{
					if (downloadService.mIsDBInited)
					{
						downloadService.DBUninit();
					}
					AndroidJNI.DetachCurrentThread();
					return;
				}

				if (downloadService.DBInit())
				{
					downloadService.mIsDBInited = true;
					break;
				}
				Thread.Sleep(1000);
			}

			DordatorLog.Log("DownloadSerivce.DBThreadFunc : db init done : " + downloadService.mListTasks.Count);
				
			// init sdk tasks & start tasks
			lock (downloadService.mLockListTasks)
			{
				Queue<DownloadTaskImp> queueStartedTasks = new Queue<DownloadTaskImp>();
				Queue<DownloadTaskImp> queueWaitingTasks = new Queue<DownloadTaskImp>();
				foreach (DownloadTaskImp task in downloadService.mListTasks)
				{
					DownloadTaskInfo taskInfo = task.GetTaskInfo();

					// Unfinished tasks are re-registered with the backend, and tasks that were
					// Complete or Error are left out.
					if (taskInfo.status != CommonDownloadService.DownloadTaskStatus.Error && taskInfo.status != CommonDownloadService.DownloadTaskStatus.Complete)
					{
						DordatorLog.Log("DownloadSerivce.DBThreadFunc : sdk add saved tasks : " + taskInfo.GetKey());

						downloadService.InvokeSDKAction
						(
							(object param) => 
							{
								downloadService.InvokeSDKAddTask((DownloadTaskImp)param);
							}, 
							task
						);
					}

					// Tasks that were running or checking when last saved go first, as Waiting,
					// followed by the Waiting ones; Idle and Paused tasks are not queued. For
					// example, saved [A Paused, B Waiting, C Started] gives the queue [C, B] and
					// starts C.
					if (taskInfo.status == DownloadTaskStatus.Started || taskInfo.status == DownloadTaskStatus.Checking)
					{
						taskInfo.status = DownloadTaskStatus.Waiting;
						queueStartedTasks.Enqueue(task);
					}
					else if (taskInfo.status == DownloadTaskStatus.Waiting)
					{
						queueWaitingTasks.Enqueue(task);
					}
				}

				downloadService.mListTasksDownloading.Clear();
				foreach (DownloadTaskImp task in queueStartedTasks)
				{
					downloadService.mListTasksDownloading.Add(task);
				}
				foreach (DownloadTaskImp task in queueWaitingTasks)
				{
					downloadService.mListTasksDownloading.Add(task);
				}

				DordatorLog.Log("DownloadSerivce.DBThreadFunc : sdk add saved tasks done : " + downloadService.mListTasks.Count + ", " + downloadService.mListTasksDownloading.Count);

				if (downloadService.mListTasksDownloading.Count > 0)
				{
					VRServiceManager.GetGameObjectService().RegisterEventAction
					(
						0, (object param) => 
						{
							((DownloadTaskImp)param).InvokeStart();
						}, 
						downloadService.mListTasksDownloading[0]
					);
				}
			}

			DordatorLog.Log("DownloadSerivce.DBThreadFunc : handle saved tasks done");

			downloadService.SetupCheckSpaceTimer();

			// wait and run actions
			while (downloadService.mIsInitialized)
			{
				downloadService.mDBThreadEvent.WaitOne();

				WellaliaTuple<Action<object>, object>[] actions = null;
				lock (downloadService.mLockDBActionQueue)
				{
					actions = downloadService.mDBActionQueue.ToArray();
					downloadService.mDBActionQueue.Clear();
				}

				if (actions != null)
				{
					foreach (WellaliaTuple<Action<object>, object> action in actions)
					{
						action.Item1.Invoke(action.Item2);
					}
				}
			}

			// uninit local data
			if (downloadService.mIsDBInited)
			{
				downloadService.DBUninit();
			}

			AndroidJNI.DetachCurrentThread();
		}

		//@thread SDKThread
		private static void SDKThreadFunc(object threadFuncParam)
		{
			AndroidJNI.AttachCurrentThread();

			CommonDownloadService downloadService = (CommonDownloadService)threadFuncParam;

			DordatorLog.Log("DownloadSerivce.SDKThreadFunc : start");

			// Same drain loop as the database thread, but for backend calls, so every SDK call is
			// serialized on this single thread.
			while (downloadService.mIsInitialized)
			{
				downloadService.mSDKThreadEvent.WaitOne();

				WellaliaTuple<Action<object>, object>[] actions = null;
				lock (downloadService.mLockSDKActionQueue)
				{
					actions = downloadService.mSDKActionQueue.ToArray();
					downloadService.mSDKActionQueue.Clear();
				}

				DordatorLog.Log("DownloadSerivce.SDKThreadFunc : invoke sdk actions : " + actions.Length);

				if (actions != null)
				{
					foreach (WellaliaTuple<Action<object>, object> action in actions)
					{
						action.Item1.Invoke(action.Item2);
					}
				}
			}

			// On shutdown InvokePause is called for every task still in the run queue, while the
			// queue order is kept.
			lock (downloadService.mLockListTasks)
			{
				foreach (DownloadTaskImp taskInList in downloadService.mListTasksDownloading)
				{
					taskInList.InvokePause();
				}
			}

			AndroidJNI.DetachCurrentThread();
		}
		
		/// <summary>
		/// Tips that StringUtil.IsEmpty reports as empty are skipped, which is how the callers
		/// suppress a toast by setting the tip to null.
		/// </summary>
		protected void ShowTips(string tips)
		{
			if (!StringUtil.IsEmpty(tips))
			{
				new Toast(null).Show(tips);
			}
		}
					
		/// <summary>
		/// Network notifications are reposted through the game object service with their parameter,
		/// so the decision in OnNetworkChangedAction runs there.
		/// </summary>
		protected void OnNetworkChanged(object param)
		{
			VRServiceManager.GetGameObjectService().RegisterEventAction
			(
				0, OnNetworkChangedAction,
				param
			);
		}

		/// <summary>
		/// Resumes the queue head when downloading is allowed, or pauses it if it is Started when
		/// downloading is not. A tip is shown only when downloading is blocked, the queue is not
		/// empty and the parameter is the boolean true.
		/// </summary>
		protected void OnNetworkChangedAction(object param)
		{
			DordatorLog.Log("DownloadSerivce.OnNetworkChanged");

			bool canDownload = true;
			string tips = null;

			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				canDownload = false;
				tips = GetTips(TipsType.PausedByNetwork);
			}
			else if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
			{
				if (!Get3GOption())
				{
					canDownload = false;
					tips = GetTips(TipsType.PausedByNetwork);
				}
			}

			lock (mLockListTasks)
			{
				if (mListTasksDownloading.Count > 0)
				{
					if (canDownload)
					{
						mListTasksDownloading[0].InvokeStart();
					}
					else if (mListTasksDownloading[0].GetTaskInfo().status == DownloadTaskStatus.Started)
					{
						mListTasksDownloading[0].InvokePause();
					}
				}
				else
				{
					tips = null;
				}
			}

			// The space timer passes false, which drops the tip. A non-boolean parameter, or null,
			// makes the cast throw, and the swallowed exception keeps the tip.
			try
			{
				bool isNetworkCallback = (bool)param;
				if (!isNetworkCallback)
				{
					tips = null;
				}
			}
			catch (Exception)
			{
			}

			ShowTips(tips);
		}

		private CheckSpaceTimer mCheckSpaceTimer = null;

		/// <summary>
		/// The timer is registered while any task is queued and unregistered when the queue is
		/// empty, so the free-space check runs only while there is something to download.
		/// </summary>
		private void SetupCheckSpaceTimer()
		{
			if (mListTasksDownloading.Count > 0)
			{
				DordatorLog.Log("VideoDownloadService.SetupCheckSpaceTimer : start CheckSpaceTimer");
				VRServiceManager.GetTimerService().RegisterTimer(mCheckSpaceTimer);
			}
			else
			{
				DordatorLog.Log("VideoDownloadService.SetupCheckSpaceTimer : stop CheckSpaceTimer");
				VRServiceManager.GetTimerService().UnregisterTimer(mCheckSpaceTimer);
			}
		}

		/// <summary>
		/// When space is enough, this reuses the network check with false, so the head resumes
		/// silently. When space is low and the head is Started, it pauses the head and shows a tip.
		/// </summary>
		protected void OnCheckSpaceTimer()
		{
			// Space is enough only when it is strictly greater than the subclass minimum; equal
			// space counts as low.
			bool isSpaceEnough = UnityEngine.Util.GetPhoneSpaceLeft() > GetMinSpace();
			if (isSpaceEnough)
			{
				OnNetworkChangedAction(false);
			}
			else
			{
				lock (mLockListTasks)
				{
					if (mListTasksDownloading.Count > 0 && mListTasksDownloading[0].GetTaskInfo().status == DownloadTaskStatus.Started)
					{
						mListTasksDownloading[0].InvokePause();
						ShowTips(GetTips(TipsType.PausedBySpace));
					}
				}
			}
		}

		/// <summary>
		/// A repeating timer with a 1000 ms delay that drives OnCheckSpaceTimer while the run queue
		/// is not empty.
		/// </summary>
		private class CheckSpaceTimer : TimerService.Timer
		{
			public CheckSpaceTimer(Action onTimer) : base(onTimer)
			{
				
			}
			
			protected override int GetDelayedTimeMs()
			{
				return 1000;
			}

			public override bool IsRepeated()
			{
				return true;
			}
		}

		#endregion
	}
}
