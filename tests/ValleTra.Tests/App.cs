using System;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using UnityEngine;
using ValleTra;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ValleTra.Tests
{
    /// <summary>
    /// The program as the host starts it: the "Entry" object of the first scene, started once for
    /// the test run, with frames run on the test's thread.
    /// </summary>
    public static class App
    {
        private static Entry sEntry;

        public static Entry Start()
        {
            if (sEntry == null)
            {
                sEntry = new GameObject("Entry").AddComponent<Entry>();
                Host.RunFrames(2);
            }
            return sEntry;
        }

        public static void RunUntil(Func<bool> done, float timeoutSeconds = 30f)
        {
            Assert.True(Host.RunUntil(done, timeoutSeconds), "timed out");
        }

        /// <summary>
        /// An HttpListener started on a free port of 127.0.0.1 under path; url is its address.
        /// A port another run takes between the probe and the start is passed over.
        /// </summary>
        public static HttpListener Listen(string path, out string url)
        {
            while (true)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                url = "http://127.0.0.1:" + port + path;
                var listener = new HttpListener();
                listener.Prefixes.Add(url + "/");
                try
                {
                    listener.Start();
                    return listener;
                }
                catch (HttpListenerException)
                {
                    listener.Close();
                }
            }
        }

        /// <summary>
        /// The head turns to the target, as the host's look does, once the camera rig takes input,
        /// and the gaze ray is cast from there.
        /// </summary>
        public static void Look(GameObject target)
        {
            RunUntil(() => ScriptManager.GetInstance().CameraController != null && ScriptManager.GetInstance().CameraController.CheckInputCancel());
            Transform camera = ScriptManager.GetInstance().CameraController.CameraView.MainCamera.transform;
            Gvr.Internal.BaseVRDevice.GetDevice().HeadRotation = Quaternion.LookRotation(target.transform.position - camera.position);
            Host.RunFrames(2);
        }

        /// <summary>
        /// A click by gaze: the head turns to the target and Fire1 is pressed.
        /// </summary>
        public static void GazeClick(GameObject target)
        {
            Look(target);
            Input.SetButton("Fire1", true);
            Host.RunFrame();
            Input.SetButton("Fire1", false);
            Host.RunFrame();
        }

        private delegate void PostNativeMessageFn(string key, string value);

        /// <summary>
        /// Posts a message into the player library's native queue, as the native side does; the
        /// library is the one MessageService imports.
        /// </summary>
        public static void PostNativeMessage(string key, string value)
        {
            var import = (DllImportAttribute)typeof(MessageService).GetMethod("ReleaseStr").GetCustomAttributes(typeof(DllImportAttribute), false)[0];
            IntPtr library = NativeLibrary.Load(import.Value, typeof(MessageService).Assembly, null);
            Marshal.GetDelegateForFunctionPointer<PostNativeMessageFn>(NativeLibrary.GetExport(library, "PostNativeMessage"))(key, value);
        }
    }
}
