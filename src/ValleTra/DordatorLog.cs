/*
 * Static logger that filters messages against a level threshold, formats them with a prefix and
 * tag, forwards them to QyLog with a numeric level, and can queue them for a file. Initialize must
 * run first from a MonoBehaviour: it sets the threshold, starts a once-per-second coroutine that
 * drains the queue into a file, and configures QyLog. Each public overload family reduces an
 * object or array to a string and calls the private Log with a fixed tag and level. Queued lines
 * come only from messages at DebugInfo or above, and only while file writing is on.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;

namespace ValleTra{
	public class DordatorLog{
		/// <summary>
		/// Ordered from most to least verbose; a message passes when the threshold is at or below
		/// its level, so Update lets every message through, EnableAll drops only Update messages,
		/// and DisableAll drops all of them.
		/// </summary>
		public enum LogLevel{
			Update,
			EnableAll,
			Debug,
			DebugInfo,
			KeyInfo,
			Warning,
			Error,
			Exception,
			DisableAll,
		}

		/// <summary>
		/// Full-screen text overlay for an exception message and its stack; Show creates one
		/// instance on first use, and later calls only replace its text.
		/// </summary>
		private class ExceptionScreen : MonoBehaviour {  
			private static ExceptionScreen instance;  

			private string msg = string.Empty;  

			public static void Show(string condition, string stackTrace) {  
				if (instance == null){
					var go = new GameObject("exception screen");
					instance = go.AddComponent<ExceptionScreen>();
				}
				instance.msg = condition + "\n\n" + stackTrace;
			}  

			void OnGUI() {  
				// Skin settings are shared by all GUI drawing, so the old style and size are
				// restored afterwards; the size scales with the screen, e.g. 1080 / 30 = 36.
				var previousStyle = GUI.skin.textArea.fontStyle;  
				var previousSize = GUI.skin.textArea.fontSize;  
				GUI.skin.textArea.fontStyle = FontStyle.Bold;  
				GUI.skin.textArea.fontSize = Screen.height / 30;  
				GUI.TextArea(new Rect(0, 0, Screen.width, Screen.height), msg);  
				GUI.skin.textArea.fontStyle = previousStyle;  
				GUI.skin.textArea.fontSize = previousSize;  
			}  
		} 

		private static DordatorLog.LogLevel mLogLevel = DordatorLog.LogLevel.EnableAll;

		public static DordatorLog.LogLevel CurLogLevel
		{
			get{ return mLogLevel; }
		}
		/// <summary>
		/// Messages at this level or above also get the captured stack trace appended.
		/// </summary>
		private static DordatorLog.LogLevel mStackTraceLevel = DordatorLog.LogLevel.Warning;
		private static string mPrefix = "IQIYIVR ->";

		const string mFileName = "iValleTra.log";
		/// <summary>
		/// Gates both the enqueueing in Log2File and the coroutine's writes.
		/// </summary>
		private static bool mWrite2File = false;
		/// <summary>
		/// Shared between Log2File and the coroutine; Log2File enqueues under a lock on this queue.
		/// </summary>
		private static Queue mLogs2File = new Queue();

		public static void Initialize(MonoBehaviour obj){
			if (Debug.isDebugBuild){
				mLogLevel = DordatorLog.LogLevel.EnableAll;
				Debug.LogError("## is debug build ##");
			}
			else
			{
				// Release builds read the threshold from player prefs, defaulting to KeyInfo.
				mLogLevel = (DordatorLog.LogLevel)PlayerPrefs.GetInt("pref_backdoor_log_level",(int)DordatorLog.LogLevel.KeyInfo);
			}
			obj.StartCoroutine(StartWriteLogs2File());
			// QyLog gets 4 when the threshold is KeyInfo or stricter, otherwise 2.
			int qllog = mLogLevel >= DordatorLog.LogLevel.KeyInfo ? 4 : 2 ;
			Debug.LogError("###--->IsReleasePackage :"+true+" loglevel:"+mLogLevel);
			QyLog.Initialize(qllog, 1);
			// Unity exception logs are rerouted through LogError only in the editors.
			if(UnityEngine.Application.platform == RuntimePlatform.WindowsEditor || UnityEngine.Application.platform == RuntimePlatform.OSXEditor){
				Application.logMessageReceived += OnLogReceived;
			}
		}

		static void OnLogReceived(string condition, string stackTrace, LogType type)
		{
			if (type == LogType.Exception) {
				LogError("---> Unity Fatal Exception Error Exception Window show condition:"+ condition + " stackTrace:" + stackTrace);
			}
		}

		/// <summary>
		/// Every second, if writing is on and the queue is non-empty, opens the file and writes
		/// queued entries one per line until the queue empties or a write throws IOException.
		/// </summary>
		static IEnumerator StartWriteLogs2File()
		{
			while (true){
				yield return new WaitForSeconds(1f);

				if (mWrite2File){ 
					if (mLogs2File.Count > 0){
						FileInfo t = new FileInfo(mFileName);
						if(!t.Exists){
							t.Create();
						}
						using(FileStream fs = t.OpenWrite()){
							StreamWriter sw = new StreamWriter(fs);			
							// Seeking to the end makes each batch append instead of overwriting
							// from the start.
							sw.BaseStream.Seek(0,SeekOrigin.End);
							while(mLogs2File.Count > 0){
								try{
									sw.Write( mLogs2File.Dequeue() + "\n");
								}
								catch(IOException e){
									DordatorLog.LogError(e.Message+":"+e.ToString());
									break;
								}
							}
							sw.Flush();
							sw.Close();
						}
					}
				}
			}
		}

		/// <summary>
		/// Update maps to QyLog level 2; the other families map Debug and DebugInfo to 3, KeyInfo
		/// to 4, Warning to 5, and Error and Exception to 6.
		/// </summary>
		public static void LogUpdate(string msg){
			Log("Update",msg,DordatorLog.LogLevel.Update,2);
		}
		
		/// <summary>
		/// Generic overloads silently drop a null object; params overloads skip a null array and
		/// otherwise join it through StringUtil.
		/// </summary>
		public static void LogUpdate<T>(T obj){
			if (obj != null) {
				DordatorLog.LogUpdate (obj.ToString ());
			}
		}
		
		public static void LogUpdate(params object[] msg){
			if (msg != null) {
				DordatorLog.LogUpdate (StringUtil.JonitWithNull(msg));
			}
		}


		public static void Log(string msg){
            Log("Debug", msg, DordatorLog.LogLevel.Debug, 3);
        }

		public static void Log<T>(T obj){
			if (obj != null) {
				DordatorLog.Log (obj.ToString ());
			}
		}

		public static void Log(params object[] msg){
			if (msg != null) {
				DordatorLog.Log (StringUtil.JonitWithNull(msg));
			}
		}

		public static void LogDebugInfo(string msg){
            Log("DebugInfo", msg, DordatorLog.LogLevel.DebugInfo, 3);
        }

		public static void LogDebugInfo<T>(T obj){
			if (obj != null) {
				DordatorLog.LogDebugInfo (obj.ToString ());
			}
		}

		public static void LogDebugInfo(params object[] msg){
			if (msg != null) {
				DordatorLog.LogDebugInfo (StringUtil.JonitWithNull(msg));
			}
		}

		/// <summary>
		/// Calls to this method are removed at compile time unless the PERFORMANCE symbol is
		/// defined; it logs at DebugInfo under its own tag.
		/// </summary>
		[System.Diagnostics.Conditional("PERFORMANCE")]
		public static void LogPerformanceInfo(string msg){
            Log("---performance---", msg, DordatorLog.LogLevel.DebugInfo, 3);
        }

		public static void LogKeyInfo(string msg){
            Log("KeyInfo", msg, DordatorLog.LogLevel.KeyInfo, 4);
        }

		public static void LogKeyInfo<T>(T obj){
			if (obj != null) {
				DordatorLog.LogKeyInfo (obj.ToString ());
			}
		}

		public static void LogKeyInfo(params object[] msg){
			if (msg != null) {
				DordatorLog.LogKeyInfo (StringUtil.JonitWithNull(msg));
			}
		}

		public static void LogWarning(string msg){
            Log("Warning", msg, DordatorLog.LogLevel.Warning, 5);
        }

		public static void LogWarning<T>(T obj){
			if (obj != null) {
				DordatorLog.LogWarning (obj.ToString ());
			}
		}

		public static void LogWarning(params object[] msg){
			if (msg != null) {
				DordatorLog.LogWarning (StringUtil.JonitWithNull(msg));
			}
		}


		public static void LogError(string msg){
            Log("Error", msg, DordatorLog.LogLevel.Error, 6);
        }

		public static void LogError<T>(T obj){
			if (obj != null) {
				DordatorLog.LogError (obj.ToString ());
			}
		}

		public static void LogError(params object[] msg){
			if (msg != null) {
				DordatorLog.LogError (StringUtil.JonitWithNull(msg));
			}
		}

		public static void LogException(string msg){
            Log("Exception", msg, DordatorLog.LogLevel.Exception, 6);
        }
		
		public static void LogException<T>(T obj){
			if (obj != null) {
				DordatorLog.LogException (obj.ToString ());
			}
		}
		
		public static void LogException(params object[] msg){
			if (msg != null) {
				DordatorLog.LogException (StringUtil.JonitWithNull(msg));
			}
		}
		
		private static void Log(string tag, string msg, DordatorLog.LogLevel logLevel, int qlLogLevel)
        {
            if (mLogLevel <= logLevel)
            {
                // Builds "<prefix> Tag:message", e.g. "<prefix> Warning:disk full".
                StringBuilder builder = new StringBuilder(mPrefix);
                builder.AppendFormat(" {0}:{1}", tag, msg);

                if (mStackTraceLevel <= logLevel)
                {
                    string stackTrace = StackTraceUtility.ExtractStackTrace();
                    // Starts at the second newline, dropping the first two lines of the captured
                    // trace and appending the rest.
                    int lineStart = stackTrace.IndexOf('\n', stackTrace.IndexOf('\n') + 1);
                    builder.Append(stackTrace, lineStart, stackTrace.Length - lineStart);
                }

                string err = builder.ToString();
				QyLog.qlLog ("DordatorLog",qlLogLevel,err);
				// Only DebugInfo and higher reach the file queue.
				if(logLevel >= DordatorLog.LogLevel.DebugInfo){
					Log2File (err);
				}
            }
        }   

		private static void Log2File(string msg){
			if (mWrite2File) {
				lock(mLogs2File){
					// Each entry is stamped with wall-clock time and milliseconds since startup,
					// e.g. 1.5 s becomes "1500ms".
					mLogs2File.Enqueue(DateTime.Now.ToString()+" : "+ (int)(Time.realtimeSinceStartup*1000) + "ms : "+ msg);
				}
			}
		}
	}
}
