/*
 * Routes named messages to registered callbacks, and pumps messages from a native library on a
 * background thread into that same dispatch. Initialize starts the thread and hooks app quit to
 * Uninitialize. The thread repeatedly calls HandleNativeMessage, copies both strings to managed
 * memory, dispatches them by key through SendMessage, then passes both pointers to ReleaseStr. The
 * receiver dictionary is shared between that thread and any other caller, so every read and write
 * of it goes through lockDictReceiver. Callbacks triggered by native messages therefore run on the
 * background thread, not on the thread that registered them.
 */
using ValleTra;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using UnityEngine;

/// <summary>
/// 消息服务：按消息名称把消息分发给注册的接收者，并在异步线程中处理Native消息。
/// </summary>
public class MessageService : VRService
{
    // Members

    // 用来方便查找Receiver的字典，key是Message的名字，value是Receiver的集合
    private Dictionary<string, HashSet<MessageReceiver>> dictReceiver;
    /// <summary>
    /// Single lock guarding dictReceiver and every HashSet inside it; the sets are never returned
    /// to callers, only copied.
    /// </summary>
    private object lockDictReceiver;

    // 处理Native消息的异步线程
    private Thread nativeThread;

    // 异步线程处理消息的标志符
    private volatile bool isHandlingNativeMessage;

    // Constructors

    private MessageService()
    {
        this.dictReceiver = new Dictionary<string, HashSet<MessageReceiver>>();
        this.lockDictReceiver = new object();
    }

    // Methods

    /*
     * 工厂方法，创建服务的实例。
     */
    public static MessageService Create()
    {
        return new MessageService();
    }

    // Methods - Overrides

    public override int Initialize(object param)
    {
        DordatorLog.LogError("MessageService.Initialize");

        // 开始异步线程处理Native消息
        this.nativeThread = new Thread(new ParameterizedThreadStart(this.ThreadFunc));
        this.nativeThread.Start();

        // 应用退出时调用
        VRServiceManager.GetGameObjectService().RegisterEventAction((int)GameObjectService.EventType.VRAPP_QUIT, p =>
        {
            this.Uninitialize();
        }, null, false);

        this.mIsInitialized = true;
        return VRErrorCode.QErrorNone;
    }

    public override int Uninitialize()
    {
        // 停止异步线程
        this.isHandlingNativeMessage = false;
        // The loop only re-reads the flag after a HandleNativeMessage call returns, so clearing it
        // takes effect at the next iteration boundary; the native stop call follows it.
        StopHandlingNativeMessage();

        this.mIsInitialized = false;
        return VRErrorCode.QErrorNone;
    }

    /// <summary>
    /// 发送消息
    /// </summary>
    /// <param name="key">消息的名称</param>
    /// <param name="msg">传输的内容</param>
    public void SendMessage(string key, object msg)
    {
        MessageReceiver[] receivers = null;

        // Copying the set to an array under the lock lets receivers register or unregister, even
        // for this key, while they are being invoked. It avoids changing a set that is being
        // enumerated and avoids holding the lock during callbacks.
        lock (this.lockDictReceiver)
        {
            if (this.dictReceiver.ContainsKey(key))
            {
                // 建立一份receivers的拷贝，在锁外调用receivers
                receivers = this.dictReceiver[key].ToArray();
            }
        }

        if (null != receivers)
        {
            // 调用所有相关Receivers来处理这个消息
            foreach (var receiver in receivers)
            {
                // Each receiver is isolated: an exception is logged as a warning and the remaining
                // receivers still get the message.
                try {

                    receiver.Invoke(msg);

                }catch (Exception e)
                {
                    DordatorLog.LogWarning("MessageService.SendMessage : " + e + ", " + e.StackTrace);
                }
            }
        }
    }

    /// <summary>
    /// 注册消息的接收者
    /// </summary>
    /// <param name="key"></param>
    /// <param name="receiver"></param>
    /// <returns></returns>
    public bool RegisterMessageReceiver(string key, MessageReceiver receiver)
    {
        if (null == key || null == receiver)
        {
            return false;
        }

        lock (this.lockDictReceiver)
        {
            HashSet<MessageReceiver> receivers = null;
            if (this.dictReceiver.ContainsKey(key))
            {
                receivers = this.dictReceiver[key];
            }
            else
            {
                receivers = new HashSet<MessageReceiver>();
                this.dictReceiver.Add(key, receivers);
            }

            // HashSet keeps each receiver once, so registering an equal delegate for the same key
            // again changes nothing yet still returns true.
            receivers.Add(receiver);
        }

        return true;
    }

    /// <summary>
    /// 注销消息的接收者
    /// </summary>
    public bool UnregisterMessageReceiver(string key, MessageReceiver receiver)
    {
        if (null == key || null == receiver)
        {
            return false;
        }

        lock (this.lockDictReceiver)
        {
            // Returns true whether or not the key or receiver was present; a set emptied here
            // stays in the dictionary under its key.
            if (this.dictReceiver.ContainsKey(key))
            {
                var dictVal = this.dictReceiver[key];
                if (dictVal.Contains(receiver))
                {
                    dictVal.Remove(receiver);
                }
            }
        }

        return true;
    }

    /// <summary>
    /// 注销指定消息名称的所有接收者
    /// </summary>
    public bool UnregisterMessageReceiverByKey(string key)
    {
        // Unlike registration, an empty key is rejected here, so receivers registered under ""
        // cannot be cleared in bulk by this method.
        if (key == null || key.Equals(string.Empty))
        {
            return false;
        }

        lock (this.lockDictReceiver)
        {
            if (this.dictReceiver.ContainsKey(key))
            {
                this.dictReceiver.Remove(key);
            }
        }

        return true;
    }

    private void ThreadFunc(object taskParamsObj)
    {
        this.isHandlingNativeMessage = true;

        while (this.isHandlingNativeMessage)
        {
            NativeMessage message = new NativeMessage();
            HandleNativeMessage(out message);

            // Both strings are copied to managed memory before the pointers are passed to
            // ReleaseStr below. A null or empty key skips dispatch, but both pointers are still
            // released.
            var key = this.GetString(message.key);
            var content = this.GetString(message.message);            
            if (key != String.Empty)
            {
                SendMessage(key, content);
            }

            ReleaseStr(message.key);
            ReleaseStr(message.message);

        }
    }

    private string GetString(IntPtr ptr)
    {
        // A null pointer maps to an empty string, which ThreadFunc treats as no message to
        // dispatch.
        if (IntPtr.Zero == ptr)
        {
            return string.Empty;
        }

        return Marshal.PtrToStringAnsi(ptr);
    }

    // 此定义用于C++调用处理
    private delegate void CallbackNativeMessage(string key, string message);

    public delegate void MessageReceiver(object msg);

    /// <summary>
    /// Sequential layout keeps the two pointers in declared order, so the native side can fill the
    /// struct in place through the out parameter.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct NativeMessage
    {
        public IntPtr key;
        public IntPtr message;
    };

    #region Native Method Declarations [Platform-Dependent Library]

    [DllImport("qiyiplayer")]
    private static extern void HandleNativeMessage(out NativeMessage nativeMessage);

    [DllImport("qiyiplayer")]
    private static extern void StopHandlingNativeMessage();

    [DllImport("qiyiplayer")]
    public static extern void ReleaseStr(IntPtr str);

    #endregion
}
