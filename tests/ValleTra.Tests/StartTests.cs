using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;
using ValleTra;
using ValleTra.GlobalData;
using VRThreadPool;
using Xunit;

namespace ValleTra.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartInitializesServicesAndTheContentApiOnThePool()
        {
            App.Start();
            Assert.True(VRServiceManager.GetMessageService().IsInitialized);
            Assert.True(VRServiceManager.GetSystemInfoService().IsInitialized);
            // The dynamic config is asked for in the callback of the queued content-API start.
            App.RunUntil(() => DynamicConfig.status == DynamicConfigService.DynamicConfigStatus.OK);
            Assert.NotEmpty(VRServiceManager.GetTVApiService().ChnInfoVertical);
        }

        [Fact]
        public void MessagesReachTheirReceiversFromCodeAndFromTheNativeQueue()
        {
            App.Start();
            object got = null, gotNative = null;
            VRServiceManager.GetMessageService().RegisterMessageReceiver("test.bus", msg => got = msg);
            VRServiceManager.GetMessageService().RegisterMessageReceiver("test.native", msg => gotNative = msg);
            VRServiceManager.GetMessageService().SendMessage("test.bus", 42);
            Assert.Equal(42, got);
            App.PostNativeMessage("test.native", "from native");
            App.RunUntil(() => gotNative != null);
            Assert.Equal("from native", gotNative);
        }

        [Fact]
        public void TimersFireAfterTheirIntervalRepeatAndStopWhenRemoved()
        {
            App.Start();
            int once = 0, repeated = 0;
            var timerService = VRServiceManager.GetTimerService();
            timerService.RegisterTimer(new TimerOut(() => once++, 30));
            var interval = new TimerInterval(() => repeated++, 20);
            timerService.RegisterTimer(interval);
            App.RunUntil(() => repeated >= 3);
            // The three repeats take at least 60 ms, past the one-shot's 30 ms, so it has had time
            // to fire and must have fired exactly once.
            Assert.Equal(1, once);
            timerService.UnregisterTimer(interval);
            int stoppedAt = repeated;
            // A hundred milliseconds covers five of the 20 ms intervals, so a timer still
            // registered would raise repeated during these frames.
            var until = DateTime.Now.AddMilliseconds(100);
            while (DateTime.Now < until) Host.RunFrame();
            Assert.Equal(stoppedAt, repeated);
        }

        [Fact]
        public void QueuedTasksRunOffTheMainThreadAndCallBackOnItAndCancelledOnesFail()
        {
            App.Start();
            // taskThread starts equal to the main thread and callbackThread at -1, so the asserts
            // fail unless the task and its callback both ran and overwrote them.
            int mainThread = Thread.CurrentThread.ManagedThreadId, taskThread = mainThread, callbackThread = -1;
            int cancelledCallbacks = 0;
            bool cancelledSucceeded = true;
            var pools = VRServiceManager.GetThreadPoolManagerService();
            var gate = new ManualResetEventSlim();
            // The task blocks on the gate for up to 5 s, so the cancel arrives while it is still
            // queued or running; the gate is set later to let it finish.
            var cancelled = pools.QueueUserTask(ThreadPoolType.IO, p => { gate.Wait(5000); return null; }, (h, s, o) => { cancelledCallbacks++; cancelledSucceeded = s.Success; }, "test.cancelled");
            pools.CancelUserTask(ThreadPoolType.IO, cancelled);
            pools.QueueUserTask(ThreadPoolType.IO, p => { taskThread = Thread.CurrentThread.ManagedThreadId; return p; },
                (h, s, o) => callbackThread = Thread.CurrentThread.ManagedThreadId, "test.task");
            gate.Set();
            App.RunUntil(() => callbackThread != -1);
            // Extra frames give a second, wrongly delivered callback for the cancelled task time
            // to be counted.
            Host.RunFrames(3);
            Assert.NotEqual(mainThread, taskThread);
            Assert.Equal(mainThread, callbackThread);
            // A cancelled task is answered once, as failed, and never with its result.
            Assert.Equal(1, cancelledCallbacks);
            Assert.False(cancelledSucceeded);
        }

        [Fact]
        public void TheHostStartsTheProgramAndQuitEndsItsThreads()
        {
            var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Host.dll"))
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            // A fresh data folder, and a statistics address where nothing listens.
            start.Environment["VALLETRA_DATA_DIR"] = Path.Combine(Path.GetTempPath(), "valletra-host-" + Guid.NewGuid().ToString("N"));
            App.Listen("/statistic", out string url).Close();
            start.Environment[StatisticWorker.StatisticUrlEnvKey] = url;
            using (var host = Process.Start(start))
            {
                host.StandardInput.WriteLine("wait 1");
                host.StandardInput.WriteLine("quit");
                // Closing standard input after the commands means the host reads end of input
                // instead of waiting for more.
                host.StandardInput.Close();
                // Both pipes are drained asynchronously before waiting, so a full output or error
                // buffer cannot block the host and stall WaitForExit.
                var output = host.StandardOutput.ReadToEndAsync();
                var log = host.StandardError.ReadToEndAsync();
                // After the quit sequence the host ends the process, whatever threads remain.
                Assert.True(host.WaitForExit(30000), "the host did not end");
                Assert.Contains("VRServiceManager: services initialized", log.Result);
                Assert.Contains("StatisticService.OnApplicationQuit", log.Result);
            }
        }
    }
}
